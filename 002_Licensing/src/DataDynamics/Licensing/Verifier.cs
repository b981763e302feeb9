using System.Text.RegularExpressions;

namespace DataDynamics.Licensing
{
	/// <summary>
	/// Checks the format of serial numbers
	/// </summary>
	public static class Verifier
	{
		/// <summary>
		/// Verifies that the serial has the format of the pattern
		/// </summary>
		/// <param name="serial">Serial to check</param>
		/// <param name="pattern">Regular expression the serial must match</param>
		/// <returns>Valid when the serial matches, InvalidSerial otherwise</returns>
		public static VerificationCode VerifySerial(string serial, string pattern)
		{
			if (serial == null || !Regex.IsMatch(serial, pattern))
				return VerificationCode.InvalidSerial;

			return VerificationCode.Valid;
		}
	}
}
