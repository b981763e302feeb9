/*
 * Runs as a Visual Studio item template wizard. RunStarted saves the automation object and custom
 * parameters. When the item has been generated, ProjectItemFinishedGenerating checks the registry
 * for an Access InstallRoot key. If one is found, it fills a seven-slot context array and runs
 * NewItemAccessWizard modally over the IDE main window; otherwise it shows a message. In both
 * cases the template's own item is then deleted from the project.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using DataDynamics.ActiveReports.ItemWizard;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using Microsoft.Win32;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Wizard
{
    /// <summary>
    /// Item template wizard that runs the Access import wizard for the new
    /// project item and removes the placeholder item afterwards.
    /// </summary>
    [TemplateWizardDisallowUserTemplatesSecurity(true)]
    public class AccessWizard : IWizard
    {
        /// <summary>
        /// Slot order matters to the wizard: kind, project name, item, directory, item name, empty
        /// string and false.
        /// </summary>
        private object[] contextParams = new object[7];
        private object automationObject;
        private object[] customParams;
		public AccessWizard()
		{
		}
		public void BeforeOpeningFile( ProjectItem projectItem )
		{
		}

		public void ProjectFinishedGenerating( Project project )
		{
		}
		public void ProjectItemFinishedGenerating( ProjectItem projectItem )
		{
            if (this.AccessInstalled())
            {
                wizardResult retval = wizardResult.wizardResultSuccess;
                NewItemAccessWizard wizard = new NewItemAccessWizard();
                contextParams[0] = Constants.vsWizardAddItem;
                contextParams[1] = projectItem.ContainingProject.Name;
                contextParams[2] = projectItem;
                string fileName = projectItem.get_FileNames(0);
                // Cutting at the last backslash leaves the item's folder, so "C:\Proj\Report1.rpx"
                // becomes "C:\Proj".
                fileName = fileName.Remove(fileName.LastIndexOf("\\"));
                contextParams[3] = fileName;
                contextParams[4] = projectItem.Name;
                contextParams[5] = string.Empty;
                contextParams[6] = false;
                // The values saved in RunStarted are used here, so that call has to come first.
                wizard.Execute(automationObject, ((_DTE)projectItem.DTE).MainWindow.HWnd, ref contextParams, ref customParams, ref retval);
            }
            else
            {
                MessageBox.Show(Resources.AccessNotInstalledMessage, Resources.AccessNotInstalledCaption);
            }

            // The generated item is removed in both branches, whether or not the wizard ran.
            projectItem.Delete();
		}

        private bool AccessInstalled()
        {
            RegistryKey hklmKey = Registry.LocalMachine;

            // Probes versions 8.0 through 12.0; for example, i = 8 opens
            // "SOFTWARE\Microsoft\Office\8.0\Access\InstallRoot". The first key found closes the
            // search with true.
            for (int i = 8; i < 13; i++)
            {
                RegistryKey subKey = hklmKey.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + i.ToString() + ".0\\Access\\InstallRoot");
                if (subKey != null)
                {
                    subKey.Close();
                    return true;
                }
            }


            return false;
        }

		/// <summary>
		/// The automation object and custom parameters are kept for ProjectItemFinishedGenerating;
		/// the replacements and run kind are ignored.
		/// </summary>
		public void RunStarted( object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams )
		{
            this.automationObject = automationObject;
            this.customParams = customParams;
        }

		public void RunFinished( )
		{
		}
		public bool ShouldAddProjectItem( string filePath )
		{
			return true;
		}
	}
}
