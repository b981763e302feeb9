namespace DataDynamics.Licensing
{
	/// <summary>
	/// Serial number verificaion code
	/// </summary>
	public enum VerificationCode
	{
		/// <summary>
		/// Specified serial has correct format
		/// </summary>
		Valid,

		/// <summary>
		/// Signature is invalid
		/// </summary>
		InvalidSignature,

		/// <summary>
		/// Specified serial has incorrect format
		/// </summary>
		InvalidSerial,

		/// <summary>
		/// Specified serial has been issued not for the same machine
		/// </summary>
		InvalidMachine,

		/// <summary>
		/// Specified license does not correspond the license type
		/// </summary>
		TypeMismatch
	}
}
