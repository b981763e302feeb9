/*
 * Finds a saved license key for a type by searching companion assemblies that sit beside the
 * modules loaded in the current process. GetSavedLicenseKey walks a nested enumerator whose Reset
 * rebuilds, on a shared singleton, the list of such files that exist. Each Current loads one file,
 * and the first non-null key wins. Reset must run before MoveNext because only it builds the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.IO;

namespace DataDynamics.Licensing
{
	public sealed class SavedLicenseKeyProvider
	{
		/// <summary>
		/// Appended to a module's full file name, so app.exe is probed as
		/// app.exe.DataDynamics.Licenses.dll in its directory.
		/// </summary>
		public const string ResultDllSuffix = ".DataDynamics.Licenses.dll";

		#region ctor

		private SavedLicenseKeyProvider()
		{
		}

		#endregion

		public static string GetSavedLicenseKey(LicenseContext context,Type type)
		{
			IEnumerator<Assembly> assemblies = AssembliesCollection.GetEnumerator();
			// Needed: builds the file list and sets the index to -1.
			assemblies.Reset();

			string key = null;
			while(assemblies.MoveNext())
			{
				Assembly a = assemblies.Current;
				key = context.GetSavedLicenseKey(type,a);
				if (key != null) break;
			}
			// Null when no file exists or none holds a key.
			return key;
		}

		sealed class AssembliesCollection
		{
			#region instance

			/// <summary>
			/// Shared by all enumerators; each Reset replaces its list.
			/// </summary>
			static AssembliesCollection _instance;

			AssembliesCollection()
			{
			}

			static AssembliesCollection Instance 
			{
				get
				{
					if (_instance == null) _instance = new AssembliesCollection();
					return _instance;
				}
			}

			#endregion

			List<string> _keyFiles;


			void Reset()
			{
				ProcessModuleCollection modules = Process.GetCurrentProcess().Modules;
				_keyFiles = new List<string>();
				foreach(ProcessModule module in modules)
				{
					string name = Path.GetFileName(module.FileName) + ResultDllSuffix;
					string path = Path.Combine(Path.GetDirectoryName(module.FileName),name);
					if (File.Exists(path)) _keyFiles.Add(path);
				}
			}

			public static IEnumerator<Assembly> GetEnumerator()
			{
				return new LicenseAssemblyEnumerator();
			}

			#region class LicenseAssemblyEnumerator

			sealed class LicenseAssemblyEnumerator : IEnumerator<Assembly>
			{
				int _index;

				#region IEnumerator Members

				public void Dispose()
				{
				}

				public void Reset()
				{
					_index = -1;
					Instance.Reset();
				}

				public Assembly Current
				{
					get 
					{
						// Loads the assembly on every read.
						return Assembly.LoadFrom(Instance._keyFiles[_index]);
					}
				}

				object IEnumerator.Current
				{
					get 
					{
						// Returns the path string, not an Assembly.
						return Instance._keyFiles[_index];
					}
				}

				public bool MoveNext()
				{
					_index++;
					return Instance._keyFiles.Count > _index;
				}

				#endregion
			}

			#endregion
		}
	}
}
