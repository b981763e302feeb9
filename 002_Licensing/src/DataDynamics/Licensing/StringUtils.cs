using System;
using System.Text;

namespace DataDynamics.Licensing
{
	/// <summary>
	/// String helpers
	/// </summary>
	public static class StringUtils
	{
		/// <summary>
		/// Returns the Base64 form of the UTF-8 bytes of a string
		/// </summary>
		public static string ToBase64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}
	}
}
