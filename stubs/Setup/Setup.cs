// Stand-in for the installers of Microsoft Access and of the report engine: it registers the
// stand-ins of stubs/Access and stubs/ReportEngine where their installers would, in the registry
// keys that the wizards read (under Mono, Mono's own registry; LocalMachine needs root).
//   Setup      registers both
//   Setup /u   removes Access's registration again, as uninstalling Access would
using System;
using System.IO;
using Microsoft.Win32;

namespace SetupStandIn
{
	public static class Setup
	{
		const string AccessKey = @"SOFTWARE\Microsoft\Office\12.0\Access";
		const string EngineKey = @"SOFTWARE\GrapeCity\ActiveReports 6";

		public static int Main(string[] args)
		{
			if (args.Length == 1 && args[0] == "/u")
			{
				Registry.LocalMachine.DeleteSubKeyTree(AccessKey, false);
				Console.WriteLine("Access is no longer registered.");
				return 0;
			}
			Register(AccessKey + @"\InstallRoot", "Path", typeof(Access.Application));
			Register(EngineKey, "InstallPath", typeof(DataDynamics.ActiveReports.ActiveReport));
			return 0;
		}

		static void Register(string keyName, string valueName, Type type)
		{
			// Where the assembly was loaded from, even when it runs from a shadow copy
			string folder = Path.GetDirectoryName(new Uri(type.Assembly.CodeBase).LocalPath);
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
			{
				key.SetValue(valueName, folder);
			}
			Console.WriteLine(@"HKEY_LOCAL_MACHINE\{0}: {1} = {2}", keyName, valueName, folder);
		}
	}
}
