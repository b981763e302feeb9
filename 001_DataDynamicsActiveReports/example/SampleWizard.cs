using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;

namespace Example
{
	/// <summary>
	/// A wizard of its own on WizardLibrary, run as a project wizard: its page asks whether to keep
	/// the template's optional part, and Finish makes the project from Template/ and fills it in.
	/// </summary>
	public sealed class SampleWizard : WizardLibrary
	{
		public override void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref EnvDTE.wizardResult retval)
		{
			Title = "Sample project";
			AddPage(new SamplePage());
			base.Execute(Application, hwndOwner, ref ContextParams, ref CustomParams, ref retval);
		}
	}

	sealed class SamplePage : UserControl, IWizardPage
	{
		readonly CheckBox keepOptional = new CheckBox { Name = "keepOptional", Text = "Keep the optional part", AutoSize = true, Location = new Point(16, 16) };

		public SamplePage()
		{
			Controls.Add(keepOptional);
		}

		public string HeadingLabel
		{
			get { return "Sample project"; }
		}

		public string DescriptionLabel
		{
			get { return "Makes a project from the template"; }
		}

		public Image Icon
		{
			get { return null; }
		}

		/// <summary>
		/// The only page is also the last, so it can finish.
		/// </summary>
		public void Initialize(WizardLibrary wizardLibrary)
		{
			wizardLibrary.FinishButton.Enabled = true;
		}

		public void ShowHelp()
		{
			MessageBox.Show("Tick the box to keep the template's optional part.", HeadingLabel);
		}

		public void BeforeNext(WizardLibrary wizardLibrary)
		{
		}

		public void PerformWork1(WizardLibrary wizardLibrary)
		{
		}

		public void PerformWork2(WizardLibrary wizardLibrary)
		{
			EnvDTE.Project project = wizardLibrary.CreateProject(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template"));
			EnvDTE.ProjectItem program = project.ProjectItems.Item("Program.cs");
			wizardLibrary.MakeReplacements(program, "$projectname$", wizardLibrary.newProjectName);
			if (!keepOptional.Checked)
				wizardLibrary.DeleteBetweenTokens(program, "#region Optional", "#endregion");
			program.Save("");
		}
	}
}
