// Stand-in for Visual Studio, the host that loads the wizard library: its automation objects
// (EnvDTE, VSLangProj, VsWebSite) with only the members that the wizards call, working on real
// folders and files. Interfaces are served through ComProxy. Paths are handed out in Windows
// form, with backslashes, as Visual Studio gives them (Mono takes them with MONO_IOMAP=all).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VisualStudioStandIn
{
	/// <summary>
	/// The development environment (DTE): its main window, the open documents and the solution.
	/// </summary>
	public sealed class VisualStudio
	{
		readonly List<TextBuffer> openDocuments = new List<TextBuffer>();

		public VisualStudio()
		{
			Dte = ComProxy.For<EnvDTE._DTE>(this);
			MainWindow = ComProxy.For<EnvDTE.Window>(new Window(null, null));
			ItemOperations = ComProxy.For<EnvDTE.ItemOperations>(new Operations(this));
			Solution = ComProxy.For<EnvDTE.Solution>(new Solution(this));
		}

		/// <summary>
		/// What Visual Studio hands to a wizard as its automation object.
		/// </summary>
		public EnvDTE.DTE Dte { get; private set; }

		public EnvDTE.Window MainWindow { get; private set; }

		public EnvDTE.ItemOperations ItemOperations { get; private set; }

		public EnvDTE.Solution Solution { get; private set; }

		internal List<TextBuffer> OpenDocuments
		{
			get { return openDocuments; }
		}

		/// <summary>
		/// Saves every document that has changes, as File > Save All does.
		/// </summary>
		public void SaveAll()
		{
			foreach (TextBuffer document in openDocuments.Where(d => d.Dirty))
				document.Save();
		}

		/// <summary>
		/// Starts a project of the kind (EnvDTE project kind GUID) and code-model language in the
		/// folder, with no items.
		/// </summary>
		public Project NewProject(string folder, string name, string kind, string language)
		{
			Directory.CreateDirectory(folder);
			return new Project(this, Path.GetFullPath(folder), name, kind, language);
		}

		/// <summary>
		/// The path as Visual Studio gives it, with backslashes.
		/// </summary>
		public static string WindowsPath(string path)
		{
			return path.Replace(Path.DirectorySeparatorChar, '\\');
		}

		/// <summary>
		/// A path that Visual Studio was given, on this machine.
		/// </summary>
		internal static string LocalPath(string path)
		{
			return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
		}
	}

	sealed class Operations
	{
		readonly VisualStudio visualStudio;

		internal Operations(VisualStudio visualStudio)
		{
			this.visualStudio = visualStudio;
		}

		/// <summary>
		/// Nobody is here to answer the prompt: the unsaved documents are saved, as answering Yes
		/// does.
		/// </summary>
		public EnvDTE.vsPromptResult PromptToSave
		{
			get
			{
				visualStudio.SaveAll();
				return EnvDTE.vsPromptResult.vsPromptResultYes;
			}
		}
	}

	/// <summary>
	/// The solution: a file that lists its projects, a line "name = folder" each.
	/// </summary>
	sealed class Solution
	{
		readonly VisualStudio visualStudio;
		string file;
		readonly List<string> projects = new List<string>();

		internal Solution(VisualStudio visualStudio)
		{
			this.visualStudio = visualStudio;
		}

		public void Create(string Destination, string Name)
		{
			Directory.CreateDirectory(VisualStudio.LocalPath(Destination));
			file = Path.Combine(VisualStudio.LocalPath(Destination), Name + ".sln");
			projects.Clear();
			Save();
		}

		/// <summary>
		/// Copies the template (a project folder, or a project file) into the destination folder
		/// as the named project; exclusive closes the solution's other projects first.
		/// </summary>
		public EnvDTE.Project AddFromTemplate(string FileName, string Destination, string ProjectName, bool Exclusive)
		{
			string template = VisualStudio.LocalPath(FileName);
			string folder = VisualStudio.LocalPath(Destination);
			Directory.CreateDirectory(folder);
			var files = new List<string>();
			if (Directory.Exists(template))
			{
				foreach (string source in Directory.GetFiles(template, "*", SearchOption.AllDirectories))
				{
					string target = Path.Combine(folder, source.Substring(template.Length + 1));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(source, target, true);
					files.Add(target);
				}
			}
			else
			{
				string target = Path.Combine(folder, ProjectName + Path.GetExtension(template));
				File.Copy(template, target, true);
				files.Add(target);
			}

			bool vb = files.Any(f => f.EndsWith(".vbproj", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".vb", StringComparison.OrdinalIgnoreCase));
			Project project = visualStudio.NewProject(folder, ProjectName,
				vb ? VSLangProj.PrjKind.prjKindVBProject : VSLangProj.PrjKind.prjKindCSharpProject,
				vb ? EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB : EnvDTE.CodeModelLanguageConstants.vsCMLanguageCSharp);
			foreach (string item in files)
				project.ProjectItems.AddFromFile(item);

			if (Exclusive)
				projects.Clear();
			projects.Add(ProjectName + " = " + folder);
			if (file != null)
				Save();
			return project.Proxy;
		}

		void Save()
		{
			File.WriteAllLines(file, projects);
		}
	}
}
