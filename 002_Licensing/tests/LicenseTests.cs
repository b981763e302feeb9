/*
 * Tests three things: that LicenseManager.Install refuses licenses whose signature does not verify
 * and writes nothing to the registry; that SavedLicenseKeyProvider reads a key from the assembly
 * named after a loaded module plus ResultDllSuffix; and how UserData packs and checks its fields.
 * The key test writes a real assembly to disk with Reflection.Emit, with the key in its
 * description. KeyAssemblyContext then hands that description back as the saved key.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace DataDynamics.Licensing.Tests
{
	public sealed class LicenseTests
	{
		[Fact]
		public void InstallRefusesALicenseWhoseSignatureDoesNotVerify()
		{
			// Registry value name that the refused installs would have used; it is checked after
			// the loop.
			const string name = "LicenseTests";
			string data = Convert.ToBase64String(Encoding.UTF8.GetBytes("licensed to user"));
			// The list covers a license with no dot-separated second part, one with a made-up
			// second part, text that isn't Base64, and null.
			string altered = data + "." + Convert.ToBase64String(new byte[64]);
			foreach (string license in new[] { data, altered, "not a license", null })
			{
				Assert.Equal(LicensingError.InvalidSignature, LicenseManager.Install(license, name, LicenseManager.UserType.CurrentUser));
				Assert.Equal(LicensingError.InvalidSignature, LicenseManager.Install(license, name, LicenseManager.UserType.AllUsers));
			}
			// A refused install must leave no value in either hive; a missing key also passes,
			// since nothing created it.
			foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
			{
				using (RegistryKey key = root.OpenSubKey(LicenseManager.LicensesKey))
				{
					Assert.True(key == null || key.GetValue(name) == null);
				}
			}
		}

		[Fact]
		public void TheSavedKeyComesFromTheKeyAssemblyBesideAModule()
		{
			// A fresh folder, so no key assembly from an earlier run can be found there.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			// The current directory is process-wide, so it is put back in finally even when an
			// assertion fails.
			string current = Environment.CurrentDirectory;
			// Mono names the module of a loaded assembly "[In Memory] <name>", with no folder, so
			// its key assembly is looked for in the current directory
			Environment.CurrentDirectory = folder;
			try
			{
				// Before the key assembly exists the provider gives null.
				Assert.Null(SavedLicenseKeyProvider.GetSavedLicenseKey(new KeyAssemblyContext(), typeof(LicenseTests)));

				// The file name of the loaded module of this test assembly; First throws when no
				// module matches.
				string module = Process.GetCurrentProcess().Modules.Cast<ProcessModule>()
					.Select(m => m.FileName).First(f => f.Contains(GetType().Assembly.GetName().Name));
				// Where the module name carries a full path, Path.Combine below returns keyFile
				// unchanged, so the file lands beside the module. For "[In Memory] name",
				// GetDirectoryName gives an empty folder, so the file lands in the temporary
				// current directory.
				string keyFile = Path.Combine(Path.GetDirectoryName(module), Path.GetFileName(module) + SavedLicenseKeyProvider.ResultDllSuffix);
				WriteKeyAssembly(folder, Path.Combine(folder, keyFile), "the saved key");

				Assert.Equal("the saved key", SavedLicenseKeyProvider.GetSavedLicenseKey(new KeyAssemblyContext(), typeof(LicenseTests)));
			}
			finally
			{
				Environment.CurrentDirectory = current;
			}
		}

		[Fact]
		public void UserDataPacksAndUnpacks()
		{
			var data = new UserData("user", "user@example.com", "AB12-CD34-EF56-GH78", MachineInformation.MachineID);
			// The four fields joined by ';', in constructor order, with the machine ID last; the
			// packed string builds an equal UserData.
			Assert.Equal("user;user@example.com;AB12-CD34-EF56-GH78;" + MachineInformation.MachineID, data.Pack());
			Assert.Equal(data, new UserData(data.Pack()));
			Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(Environment.MachineName)), MachineInformation.MachineID);
		}

		[Fact]
		public void UserDataRejectsEmptyAndDelimitedValues()
		{
			// An empty or null field is refused with ArgumentNullException naming that field.
			Assert.Equal("name", Assert.Throws<ArgumentNullException>(() => new UserData("", "e", "s", "")).ParamName);
			Assert.Equal("email", Assert.Throws<ArgumentNullException>(() => new UserData("n", null, "s", "")).ParamName);
			Assert.Equal("serial", Assert.Throws<ArgumentNullException>(() => new UserData("n", "e", "", "")).ParamName);
			Assert.Equal("admixture", Assert.Throws<ArgumentNullException>(() => new UserData("n", "e", "s", null)).ParamName);
			// A ';' inside a field would split the packed form, so it is refused with
			// ArgumentException.
			Assert.Equal("email", Assert.Throws<ArgumentException>(() => new UserData("n", "e;x", "s", "")).ParamName);
			Assert.Equal("admixture", Assert.Throws<ArgumentException>(() => new UserData("n", "e", "s", "a;b")).ParamName);
			// Three fields where four are needed.
			Assert.Equal("packed", Assert.Throws<ArgumentException>(() => new UserData("n;e;s")).ParamName);
		}

		/// <summary>
		/// Writes an assembly whose AssemblyDescriptionAttribute holds key, first into folder and
		/// then moved to path; the GUID in its name keeps repeated runs in one domain from
		/// clashing.
		/// </summary>
		static void WriteKeyAssembly(string folder, string path, string key)
		{
			var name = new AssemblyName("KeyAssembly" + Guid.NewGuid().ToString("N"));
			AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
			builder.SetCustomAttribute(new CustomAttributeBuilder(
				typeof(AssemblyDescriptionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { key }));
			// The module file has the name given to Save, so the manifest goes into that single
			// file.
			builder.DefineDynamicModule(name.Name, name.Name + ".dll");
			builder.Save(name.Name + ".dll");
			File.Move(Path.Combine(folder, name.Name + ".dll"), path);
		}

		/// <summary>
		/// A caller's license context that keeps its keys in the description of the key assembly
		/// </summary>
		sealed class KeyAssemblyContext : LicenseContext
		{
			/// <summary>
			/// Null when the assembly has no description.
			/// </summary>
			public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
			{
				var description = (AssemblyDescriptionAttribute) Attribute.GetCustomAttribute(resourceAssembly, typeof(AssemblyDescriptionAttribute));
				return description == null ? null : description.Description;
			}
		}
	}
}
