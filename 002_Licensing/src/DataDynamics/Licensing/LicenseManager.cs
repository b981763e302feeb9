using System;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace DataDynamics.Licensing
{
	/// <summary>
	/// Installs and removes licenses. A license is its text in Base64, a '.', and the Base64
	/// RSA signature (PKCS#1 v1.5, SHA-1) of the text's UTF-8 bytes, made with the key whose
	/// public half is CommonInfo.PublicKey.
	/// </summary>
	public static class LicenseManager
	{
		/// <summary>
		/// Whom an installed license is for
		/// </summary>
		public enum UserType
		{
			CurrentUser,
			AllUsers
		}

		/// <summary>
		/// Registry key, under HKEY_CURRENT_USER or HKEY_LOCAL_MACHINE, whose values hold the
		/// installed licenses by application short name
		/// </summary>
		public const string LicensesKey = @"Software\Licensing";

		/// <summary>
		/// Verifies the license's signature and stores it under the application's short name
		/// </summary>
		public static LicensingError Install(string license, string applicationShortName, UserType userType)
		{
			if (!IsSigned(license))
				return LicensingError.InvalidSignature;

			try
			{
				using (RegistryKey key = Root(userType).CreateSubKey(LicensesKey))
				{
					key.SetValue(applicationShortName, license);
				}
				return LicensingError.None;
			}
			catch (Exception ex)
			{
				return ex is SecurityException || ex is UnauthorizedAccessException
					? LicensingError.SecurityError
					: LicensingError.GenericError;
			}
		}

		/// <summary>
		/// Removes the license of the application for the current user and for all users
		/// </summary>
		public static LicensingError UnInstall(string applicationShortName)
		{
			LicensingError result = LicensingError.LicenseIsNotPresent;
			foreach (UserType userType in new UserType[] { UserType.CurrentUser, UserType.AllUsers })
			{
				try
				{
					using (RegistryKey key = Root(userType).OpenSubKey(LicensesKey, true))
					{
						if (key != null && key.GetValue(applicationShortName) != null)
						{
							key.DeleteValue(applicationShortName);
							result = LicensingError.None;
						}
					}
				}
				catch (Exception ex)
				{
					result = ex is SecurityException || ex is UnauthorizedAccessException
						? LicensingError.SecurityError
						: LicensingError.GenericError;
				}
			}
			return result;
		}

		static RegistryKey Root(UserType userType)
		{
			return userType == UserType.AllUsers ? Registry.LocalMachine : Registry.CurrentUser;
		}

		static bool IsSigned(string license)
		{
			string[] parts = (license ?? string.Empty).Split('.');
			if (parts.Length != 2)
				return false;

			try
			{
				byte[] data = Convert.FromBase64String(parts[0]);
				using (var rsa = new RSACryptoServiceProvider())
				{
					rsa.FromXmlString(CommonInfo.PublicKey);
					return rsa.VerifyData(data, "SHA1", Convert.FromBase64String(parts[1]));
				}
			}
			catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
			{
				return false;
			}
		}
	}
}
