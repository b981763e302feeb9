using System;
using System.Collections.Generic;
using System.IO;
using DataDynamics.ActiveReports.Wizard;
using Microsoft.VisualStudio.TemplateWizard;
using VisualStudioStandIn;

namespace Example
{
	/// <summary>
	/// Does Visual Studio's part for the library's item templates: makes a project of the kind
	/// and language given in a folder, adds the template's items to it and calls the template's
	/// wizard as Visual Studio does, on the Visual Studio stand-in.
	/// </summary>
	public static class Program
	{
		static readonly Dictionary<string, Func<IWizard>> Wizards = new Dictionary<string, Func<IWizard>>
		{
			{ "access", () => new AccessWizard() },
			{ "webaccess", () => new WebAccessWizard() },
			{ "newitem", () => new NewItemWizard() },
		};

		// Project kind, code-model language, file extension
		static readonly Dictionary<string, string[]> Kinds = new Dictionary<string, string[]>
		{
			{ "cs", new[] { VSLangProj.PrjKind.prjKindCSharpProject, EnvDTE.CodeModelLanguageConstants.vsCMLanguageCSharp, ".cs" } },
			{ "vb", new[] { VSLangProj.PrjKind.prjKindVBProject, EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB, ".vb" } },
			{ "web", new[] { "{E24C65DC-7377-472B-9ABA-BC803B73C61A}", EnvDTE.CodeModelLanguageConstants.vsCMLanguageCSharp, ".cs" } },
			{ "webvb", new[] { "{E24C65DC-7377-472B-9ABA-BC803B73C61A}", EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB, ".vb" } },
		};

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length == 2 && args[0] == "sample")
				return RunSample(args[1]);
			if (args.Length != 3 || !Wizards.ContainsKey(args[0]) || !Kinds.ContainsKey(args[1]))
			{
				Console.WriteLine("Usage: Example access|webaccess|newitem cs|vb|web|webvb projectfolder");
				Console.WriteLine("    or Example sample projectfolder");
				return 1;
			}
			string[] kind = Kinds[args[1]];
			var visualStudio = new VisualStudio();
			Project project = visualStudio.NewProject(args[2], Path.GetFileName(Path.GetFullPath(args[2])), kind[0], kind[1]);

			AddItem(visualStudio, project, Wizards[args[0]](), args[0] == "newitem"
				? new[] { "Report1" + kind[2], "Report1.Designer" + kind[2] }
				: new[] { "ImportAccessReport" + kind[2] });

			Console.WriteLine("Project {0} in {1}", project.Name, project.Folder);
			foreach (string item in project.ItemFiles)
				Console.WriteLine("  item      {0}", Path.GetFileName(item));
			foreach (string reference in project.References)
				Console.WriteLine("  reference {0}", reference);
			return 0;
		}

		/// <summary>
		/// Runs the sample wizard as Visual Studio runs a project wizard: a new project in the
		/// folder, in a new solution beside it.
		/// </summary>
		static int RunSample(string folder)
		{
			var visualStudio = new VisualStudio();
			string location = Path.GetFullPath(folder);
			string name = Path.GetFileName(location);
			object[] context = { EnvDTE.Constants.vsWizardNewProject, name, VisualStudio.WindowsPath(location),
				AppDomain.CurrentDomain.BaseDirectory, true, name, false };
			object[] custom = new object[0];
			EnvDTE.wizardResult result = EnvDTE.wizardResult.wizardResultCancel;
			new SampleWizard().Execute(visualStudio.Dte, visualStudio.MainWindow.HWnd, ref context, ref custom, ref result);
			Console.WriteLine("The wizard ended with {0}", result);
			return 0;
		}

		/// <summary>
		/// Adds an item template's files to the project as Visual Studio does, calling its wizard.
		/// </summary>
		internal static void AddItem(VisualStudio visualStudio, Project project, IWizard wizard, string[] templateFiles)
		{
			var replacements = new Dictionary<string, string>
			{
				{ "$rootnamespace$", project.Name.Replace(" ", "") },
				{ "$safeitemname$", Path.GetFileNameWithoutExtension(templateFiles[0]) },
			};
			wizard.RunStarted(visualStudio.Dte, replacements, WizardRunKind.AsNewItem, new object[0]);
			foreach (string name in templateFiles)
			{
				string file = Path.Combine(project.Folder, name);
				if (!wizard.ShouldAddProjectItem(file))
					continue;
				File.WriteAllText(file, "");
				wizard.ProjectItemFinishedGenerating(project.ProjectItems.AddFromFile(file));
			}
			wizard.RunFinished();
			visualStudio.SaveAll();
		}
	}
}
