using System;

namespace DataDynamics.Licensing
{
	/// <summary>
	/// Utility class that provides access to the machine ID
	/// </summary>
	public static class MachineInformation
	{
		/// <summary>
		/// Machine ID string, the Base64 form of the machine name
		/// </summary>
		public static string MachineID
		{
			get
			{
				string rawLocalMachineID = LocalMachineName;

				// Null means the machine name could not be read; UserData then rejects it as a
				// null admixture.
				if (rawLocalMachineID == null)
					return null;

				return StringUtils.ToBase64(rawLocalMachineID);
			}
		}

		static string LocalMachineName
		{
			get
			{
				// Any failure reading the machine name is reduced to null instead of propagating.
				try
				{
					return Environment.MachineName;
				}
				catch (Exception)
				{
					return null; //running process is not allowed to access machine information
				}
			}
		}
	}
}
