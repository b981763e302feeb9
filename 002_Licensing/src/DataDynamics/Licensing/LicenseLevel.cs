namespace DataDynamics.Licensing
{
	/// <summary>
	/// Safe license level.
	/// </summary>
	public enum LicenseLevel
	{
		/// <summary>
		/// Unlicensed
		/// </summary>
		NotLicensed=0,

		/// <summary>
		/// Fully licensed
		/// </summary>
		Licensed=1
	}
}
