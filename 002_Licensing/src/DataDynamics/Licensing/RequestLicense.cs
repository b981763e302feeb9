namespace DataDynamics.Licensing
{
	/// <summary>
	/// License types
	/// </summary>
	public enum LicenseType
	{
		/// <summary>
		/// Developer license
		/// </summary>
		DeveloperLicense = 0, 
		
		/// <summary>
		/// Web license
		/// </summary>
		WebLicense = 1
	}

	/// <summary>
	/// Licensing errors
	/// </summary>
	public enum LicensingError
	{
		/// <summary>
		/// No error occured
		/// </summary>
		None,

		/// <summary>
		/// License is not found
		/// </summary>
		LicenseIsNotPresent, 
		
		/// <summary>
		/// Generic error value
		/// </summary>
		GenericError, 

		/// <summary>
		/// Some security related problems
		/// </summary>
		SecurityError, 
		
		/// <summary>
		/// Invalid signature found in a license
		/// </summary>
		InvalidSignature
	}
}
