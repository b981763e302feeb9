using System.Configuration;

namespace DataDynamics.Licensing.Properties
{
	/// <summary>
	/// The program's settings, read from its configuration file
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		static readonly Settings defaultInstance = (Settings) Synchronized(new Settings());

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		/// <summary>
		/// Address of the license web service
		/// </summary>
		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://localhost:8731/LicenseService.asmx")]
		public string LicenseServiceUrl
		{
			get
			{
				return (string) this["LicenseServiceUrl"];
			}
		}
	}
}
