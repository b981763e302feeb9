// Stand-in for Visual Studio's template-wizard interface assembly
// (Microsoft.VisualStudio.TemplateWizard), which no registry serves: the members that the
// wizards of 001 use.
using System;
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
	/// <summary>
	/// A wizard that Visual Studio calls while it adds the items of a template.
	/// </summary>
	public interface IWizard
	{
		void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);

		bool ShouldAddProjectItem(string filePath);

		void ProjectFinishedGenerating(Project project);

		void ProjectItemFinishedGenerating(ProjectItem projectItem);

		void BeforeOpeningFile(ProjectItem projectItem);

		void RunFinished();
	}

	public enum WizardRunKind
	{
		AsNewItem = 2
	}

	/// <summary>
	/// Marks a wizard that Visual Studio runs only from templates it trusts.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TemplateWizardDisallowUserTemplatesSecurityAttribute : Attribute
	{
		public TemplateWizardDisallowUserTemplatesSecurityAttribute(bool value)
		{
			Value = value;
		}

		public bool Value { get; private set; }
	}
}
