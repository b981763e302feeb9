
namespace DataDynamics.Licensing
{
	/// <summary>
	/// Information about the product the license is requested for
	/// </summary>
	internal static class ProductInfo
	{
		/// <summary>
		/// The name the installed license is stored under
		/// </summary>
		public const string ApplicationShortName = "DeveloperLicense";

		/// <summary>
		/// Regular expression a serial must match as a whole: four groups of four letters or
		/// digits, e.g. AB12-CD34-EF56-GH78
		/// </summary>
		public const string SerialPattern = @"^[A-Z0-9]{4}(-[A-Z0-9]{4}){3}$";
	}
}
