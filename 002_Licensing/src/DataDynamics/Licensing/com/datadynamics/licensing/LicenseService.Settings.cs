/*
 * Gives the web-service proxy LicenseService a constructor that takes its address from the
 * program's settings, and gives both completed-event argument classes constructors that keep the
 * raw results array beside the base class's error, cancellation flag and user state.
 */
namespace DataDynamics.Licensing.com.datadynamics.licensing
{
	using System;

	public partial class LicenseService
	{
		/// <remarks/>
		public LicenseService()
		{
			// The address is read each time a proxy is made, so a value written into
			// Settings.Default beforehand, as the tests do, is used by the next proxy.
			this.Url = global::DataDynamics.Licensing.Properties.Settings.Default.LicenseServiceUrl;
		}
	}

	public partial class GetDeveloperLicenseCompletedEventArgs
	{
		private object[] results;

		internal GetDeveloperLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
			base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}

	public partial class GetWebServerLicenseCompletedEventArgs
	{
		private object[] results;

		internal GetWebServerLicenseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
			base(exception, cancelled, userState)
		{
			this.results = results;
		}
	}
}
