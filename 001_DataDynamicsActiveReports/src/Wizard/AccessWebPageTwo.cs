/*
 * A wizard page that turns each report selected from a database into a new report item in the
 * current project, writing its progress into a read-only text box. PerformWork2 does all the work:
 * it takes the database file from the wizard two parents up and the report names from the
 * wizardLibrary argument, which must be that same wizard type. For each report it adds assembly
 * references, writes a code file from a language template, opens it in the designer and hands the
 * designer host to ReportGenerator. Failures for single reports are collected and written to
 * errors.log, which is then added to the project, while the other interface members do nothing or
 * return resources.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using DataDynamics.ActiveReports.Wizard.AccessWrapper;
using Microsoft.Win32;
using System.IO;

using EnvDTE;
using System.Diagnostics;
using VSLangProj;
using System.ComponentModel.Design;
using VsWebSite;

namespace DataDynamics.ActiveReports.Wizard
{
    /// <summary>
    /// Wizard page that converts the selected Access reports and shows the progress.
    /// </summary>
    [ToolboxItem(false)]
	public class AccessWebPageTwo : System.Windows.Forms.UserControl, IWizardPage
	{
		/// <summary>
		/// Progress log for PerformWork2: each report appends lines here, so earlier reports stay
		/// visible.
		/// </summary>
		private System.Windows.Forms.TextBox txtExportResults;

		/// <summary>
		/// Makes conversion run at most once per page instance, even if the wizard calls
		/// PerformWork2 again.
		/// </summary>
		private bool reportsProcessed = false;

		private System.ComponentModel.Container components = null;

		public AccessWebPageTwo()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageTwo));
			this.txtExportResults = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtExportResults
			// 
			this.txtExportResults.AccessibleDescription = resources.GetString("txtExportResults.AccessibleDescription");
			this.txtExportResults.AccessibleName = resources.GetString("txtExportResults.AccessibleName");
			this.txtExportResults.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtExportResults.Anchor")));
			this.txtExportResults.AutoSize = ((bool)(resources.GetObject("txtExportResults.AutoSize")));
			this.txtExportResults.BackColor = System.Drawing.Color.White;
			this.txtExportResults.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtExportResults.BackgroundImage")));
			this.txtExportResults.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtExportResults.Dock")));
			this.txtExportResults.Enabled = ((bool)(resources.GetObject("txtExportResults.Enabled")));
			this.txtExportResults.Font = ((System.Drawing.Font)(resources.GetObject("txtExportResults.Font")));
			this.txtExportResults.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtExportResults.ImeMode")));
			this.txtExportResults.Location = ((System.Drawing.Point)(resources.GetObject("txtExportResults.Location")));
			this.txtExportResults.MaxLength = ((int)(resources.GetObject("txtExportResults.MaxLength")));
			this.txtExportResults.Multiline = ((bool)(resources.GetObject("txtExportResults.Multiline")));
			this.txtExportResults.Name = "txtExportResults";
			this.txtExportResults.PasswordChar = ((char)(resources.GetObject("txtExportResults.PasswordChar")));
			this.txtExportResults.ReadOnly = true;
			this.txtExportResults.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtExportResults.RightToLeft")));
			this.txtExportResults.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtExportResults.ScrollBars")));
			this.txtExportResults.Size = ((System.Drawing.Size)(resources.GetObject("txtExportResults.Size")));
			this.txtExportResults.TabIndex = ((int)(resources.GetObject("txtExportResults.TabIndex")));
			this.txtExportResults.Text = resources.GetString("txtExportResults.Text");
			this.txtExportResults.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtExportResults.TextAlign")));
			this.txtExportResults.Visible = ((bool)(resources.GetObject("txtExportResults.Visible")));
			this.txtExportResults.WordWrap = ((bool)(resources.GetObject("txtExportResults.WordWrap")));
			// 
			// AccessPageTwo
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.txtExportResults);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AccessPageTwo";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.VisibleChanged += new System.EventHandler(this.AccessPageTwo_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion

		#region IWizardPage Members

		/// <summary>
		/// Use this method to do work that is reversible.
		/// </summary>
		/// <param name="wizardLibrary"></param>
		public void PerformWork1(WizardLibrary wizardLibrary)
		{
		}

		/// <summary>
		/// Use this method to do work that is not reversible. Here the selected reports are converted
		/// and added to the project.
		/// </summary>
		/// <param name="wizardLibrary"></param>
		public void PerformWork2(WizardLibrary wizardLibrary)
		{
            String AccessDBErrors = "";
            Project project = null;
            if (!reportsProcessed)
            {
                // Set before any work starts, so a throw from opening the database or from a cast
                // below does not cause a second attempt on a later call.
                reportsProcessed = true;

                // The cast expects the page to sit two levels below a NewWebItemAccessWizard; any
                // other hosting throws here, outside the per-report try.
                FileInfo databaseFile = ((NewWebItemAccessWizard)this.Parent.Parent).DatabaseFile;
                // One database session serves every selected report and is disposed after the loop
                // ends.
                using (AccessApplication app = AccessApplication.OpenDatabase(databaseFile))
                {
                    foreach (string reportName in (wizardLibrary as NewWebItemAccessWizard).SelectedReports)
                    {
                        try
                        {
                            txtExportResults.Text += "Starting Work on " + reportName + "...\r\n";
                            txtExportResults.Invalidate();
                            // Spaces are removed to form the item name, for example "Sales By
                            // Month" becomes "SalesByMonth".
                            wizardLibrary.newItemName = reportName.Replace(" ", "");
                            string fileName;
                            string codeFilePath;

                            project = wizardLibrary.projectItem.ContainingProject;
                            // This and the later early returns leave PerformWork2 completely, so
                            // the remaining reports are skipped and no errors.log is written.
                            if (project == null)
                                return;
                            // Anything after the last dot is dropped as an extension, so
                            // "Q1.Sales" yields "Q1".
                            fileName = Path.GetFileNameWithoutExtension(wizardLibrary.newItemName);

                            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GrapeCity\ActiveReports 6");
                            if (key == null)
                                return;
                            // The file names below begin with a backslash, so a value of "C:\Dir"
                            // gives "C:\Dir\ActiveReports6.dll".
                            string installDir = key.GetValue("InstallPath") as string;
                            key.Close();
                            if (installDir == null)
                                return;

                            string[] fileNames = { @"\ActiveReports6.dll",@"\ActiveReports.Viewer6.dll" };

                            // The kind is upper-cased before it is compared with the fixed GUID. A
                            // match adds references through VSWebSite, and anything else goes
                            // through VSProject.
                            if (project.Kind.ToUpper().CompareTo("{E24C65DC-7377-472B-9ABA-BC803B73C61A}") == 0)
                            {
                                VSWebSite website = project.Object as VSWebSite;
                                if (website == null)
                                    return;
                                // Errors from adding a reference are swallowed, so the next one is
                                // still added and conversion goes ahead when a reference already
                                // exists or cannot be added.
                                foreach (string file in fileNames)
                                    try
                                    {
                                        website.References.AddFromFile(installDir + file);
                                    }
                                    catch (Exception)
                                    {
                                    }
                            }
                            else
                            {
                                VSProject vsp = project.Object as VSProject;
                                if (vsp == null)
                                    return;
                                // As in the other branch, reference failures are ignored so both
                                // additions are tried.
                                foreach (string file in fileNames)
                                    try
                                    {
                                        vsp.References.Add(installDir + file);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                string nameSpace = project.Properties.Item("DefaultNamespace").Value as string;
                            }

                            string codeFile = String.Empty;
                            codeFilePath = String.Empty;
                            ProjectItem newReport = null;

                            // The code language chooses both the template and the extension. For
                            // any other language the path stays empty, so the FileStream below
                            // throws and the report is recorded as failed.
                            switch (project.CodeModel.Language)
                            {
                                case CodeModelLanguageConstants.vsCMLanguageCSharp:
                                    codeFile = Resources.NewReportWeb_cs;
                                    codeFile = codeFile.Trim();
                                    codeFilePath = String.Format(@"{0}\{1}.cs", wizardLibrary.newItemLocation, fileName);
                                    break;
                                case CodeModelLanguageConstants.vsCMLanguageVB:
                                    codeFile = Resources.NewReportWeb_vb;
                                    codeFile = codeFile.Trim();
                                    codeFilePath = String.Format(@"{0}\{1}.vb", wizardLibrary.newItemLocation, fileName);
                                    break;
                                default:
                                    break;
                            }
                            // The template's $safeitemname$ placeholder becomes the file name, for
                            // example SalesByMonth.
                            codeFile = codeFile.Replace("$safeitemname$", fileName);

                            // FileMode.Create overwrites an existing file with the same name in
                            // the item location.
                            FileStream fs = new FileStream(codeFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
                            StreamWriter sw = new StreamWriter(fs);
                            sw.Write(codeFile);
                            sw.Flush();
                            fs.Close();
                            newReport = project.ProjectItems.AddFromFile(codeFilePath);
                            if (newReport == null)
                                return;
                            // The new item is opened in the text view and closed with saving, then
                            // reopened in the designer view.
                            Window window = newReport.Open(EnvDTE.Constants.vsViewKindTextView);
                            if (window == null)
                                return;
                            TextDocument document = window.Document.Object("TextDocument") as TextDocument;
                            if (document == null)
                                return;
                            
                            window.Close(vsSaveChanges.vsSaveChangesYes);
                            
                            window = newReport.Open(EnvDTE.Constants.vsViewKindDesigner);
                            window.Activate();
                            // ReportGenerator adds the converted controls through this host, so a
                            // designer window that is not an IDesignerHost ends the whole run.
                            IDesignerHost host = window.Object as IDesignerHost;
                            if (host == null)
                                return;
                            txtExportResults.Text += "Report " + reportName + " created adding controls...\r\n";
                            txtExportResults.Invalidate();

                            // CloseReport runs in finally, so the report is closed in the database
                            // even when ConvertReport throws, and it is then disposed.
                            using (AccessReport report = app.OpenReport(reportName))
                            {
                                try
                                {
                                    ReportGenerator rg = new ReportGenerator(host, databaseFile, report);
                                    rg.ConvertReport();
                                }
                                finally
                                {
                                    app.CloseReport(reportName);
                                }
                            }
                            // Saving the designer window keeps the controls that ReportGenerator
                            // added.
                            window.Close(vsSaveChanges.vsSaveChangesYes);
                            newReport = null;

                            txtExportResults.Text += "Report " + reportName + " converted.\r\n";
                            txtExportResults.Invalidate();
                        }
                        catch (Exception ex)
                        {
                            // The entry keeps the message and the stack trace, and the loop
                            // carries on with the next report.
                            AccessDBErrors = AccessDBErrors + "Report " + reportName + " failed:\r\n" + ex.Message + "\r\n" + ex.StackTrace + "\r\n";
                        }
                    }
                }

                // The project added to is the one last assigned in the loop.
                if (AccessDBErrors != "")
                {
                    // Any errors.log left by an earlier run is overwritten.
                    FileStream fs = new FileStream(wizardLibrary.newItemLocation + "\\errors.log", FileMode.Create);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.Write(AccessDBErrors);
                    sw.Flush();
                    fs.Close();
                    project.ProjectItems.AddFromFile(wizardLibrary.newItemLocation + "\\errors.log");
                }
            }
        }

		/// <summary>
		/// This method gets run before the user is taken to the next panel. Use this method to do any work necessary
		/// before the next panel is loaded.
		/// </summary>
		/// <param name="wizardLibrary"></param>
		public void BeforeNext(WizardLibrary wizardLibrary)
		{
		}

		/// <summary>
		/// Label that appears at the top of the wizard, and identifies the current panel.
		/// </summary>
		public string HeadingLabel
		{
			get
			{
				return Resources.AccessPageTwoHeading;
			}
		}

		/// <summary>
		/// Label that appears at the top of the wizard, and describes the current panel.
		/// </summary>
		public string DescriptionLabel
		{
			get
			{
				return Resources.AccessPageTwoDescription;
			}
		}

		/// <summary>
		/// The icon to set in the upper right corner of the wizard on this panel.
		/// </summary>
		public System.Drawing.Image Icon
		{
			get
			{
				// A new bitmap is made from the icon on each read.
				return Resources.ImportAccessReport.ToBitmap();
			}
		}

		/// <summary>
		/// Use this method to display application help.
		/// </summary>
		public void ShowHelp()
		{
		}

		public void Initialize(WizardLibrary wizardLibrary)
		{
		}
		#endregion

		/// <summary>
		/// Hooked to VisibleChanged in InitializeComponent; it has no body.
		/// </summary>
		private void AccessPageTwo_VisibleChanged(object sender, System.EventArgs e)
		{
		}
	}
}
