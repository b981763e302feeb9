/*
 * Converts the Access reports chosen on the previous page into report items in the current Visual
 * Studio project. For each selected name, PerformWork2 adds the ActiveReports assembly references
 * and fills the C# or VB code and designer templates with the project namespace and item name. It
 * writes both files to the item location, adds them to the project, opens the designer and lets
 * ReportGenerator rebuild the Access report on the designer host. Progress goes to a read-only
 * text box. A failing report is recorded and the loop moves on, and the collected failures are
 * written to an errors.log that is added to the project.
 */
using System;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using System.ComponentModel;
using Microsoft.Win32;
using EnvDTE;
using VSLangProj;
using DataDynamics.ActiveReports.Wizard.AccessWrapper;
using System.IO;

namespace DataDynamics.ActiveReports.Wizard {
	[ToolboxItem(false)]
	public class AccessPageTwo : System.Windows.Forms.UserControl, IWizardPage {
		private System.Windows.Forms.TextBox txtExportResults;
		/// <summary>
		/// Set on the first PerformWork2 call, so later calls skip the whole import.
		/// </summary>
		private bool reportsProcessed = false;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AccessPageTwo() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		#region IWizardPage Members
		public string HeadingLabel {
			get { return Resources.AccessPageTwoHeading; }
		}

		public string DescriptionLabel {
			get { return Resources.AccessPageTwoDescription; }
		}

		public System.Drawing.Image Icon {
			get { return Resources.ImportAccessReport.ToBitmap(); }
		}

		public void ShowHelp() {
		}

		public void Initialize(WizardLibrary wizardLibrary) {
		}
		
		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent() {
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
			this.VisibleChanged += new System.EventHandler(AccessPageTwo_VisibleChanged);
			this.ResumeLayout(false);
		}

		#endregion

		private static void AccessPageTwo_VisibleChanged(object sender, System.EventArgs e) {
			
		}

		public void PerformWork1(WizardLibrary wizardLibrary){
		}
		
		
		public void PerformWork2(WizardLibrary wizardLibrary) {
			string failedReports = string.Empty;
			EnvDTE.Project project = null;
			if(!reportsProcessed) {
				reportsProcessed = true;
				NewItemAccessWizard wizard = (NewItemAccessWizard)wizardLibrary;
				// The selected names come from the wizardLibrary argument, but the database file
				// comes from the page's grandparent; both are cast to NewItemAccessWizard.
				FileInfo accessFile = ((NewItemAccessWizard)this.Parent.Parent).DatabaseFile;
				using(AccessApplication app = AccessApplication.OpenDatabase(accessFile)) {
					foreach(string report in wizard.SelectedReports) {
						try {
							txtExportResults.Text = string.Format("{0}Starting Work on {1}\r\n", txtExportResults.Text, report);
							txtExportResults.Invalidate();

							// newItemName is shared wizard state and is overwritten for each
							// report; spaces are removed, so "Sales Summary" becomes
							// "SalesSummary".
							wizardLibrary.newItemName = report.Replace(" ", "");

							project = wizardLibrary.projectItem.ContainingProject;
							// These return statements leave the whole method, not just this
							// report, so any remaining reports and the errors.log step are
							// skipped.
							if(project == null) {
								return;
							}
							VSProject proj = project.Object as VSProject;
							if(proj == null) {
								return;
							}

							//set up references
							RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\GrapeCity\\ActiveReports 6");
							if(key == null) {
								return;
							}
							string installDir = key.GetValue("InstallPath") as string;
							key.Close();
							if(installDir == null) {
								return;
							}

							string reference = "";
							string[] references = {@"\ActiveReports6.dll",
													@"\ActiveReports.Viewer6.dll"
												  };
							foreach(string r in references) {
								reference = installDir + r;
								// Adding a reference the project already has throws. The exception
								// is swallowed, so each later report in the loop can try to add
								// the same two references again without stopping.
								try {
									proj.References.Add(reference);
								}
								catch(Exception) {
									//Duplicate (will fail)
								}
							}


							// GetFileNameWithoutExtension drops the text from the last dot on, so
							// a report named "Sales.Q1" yields the item and file name "Sales".
							string safeReportName = System.IO.Path.GetFileNameWithoutExtension(wizardLibrary.newItemName);

							string rootNamespace = project.Properties.Item("DefaultNamespace").Value as string;

							string code = String.Empty;
							string designer = String.Empty;
							string codeName = String.Empty;
							string designerName = String.Empty;

							// For a project language other than C# or VB, the file names stay
							// empty, the FileStream below throws, and the report is recorded as
							// failed.
							switch(project.CodeModel.Language) {
							case EnvDTE.CodeModelLanguageConstants.vsCMLanguageCSharp:
								code = Resources.NewReport_cs;
								designer = Resources.NewReport_Designer_cs;
								code = code.Trim();
								designer = designer.Trim();
								codeName = String.Format(@"{0}\{1}.cs", wizardLibrary.newItemLocation, safeReportName);
								designerName = String.Format(@"{0}\{1}.Designer.cs", wizardLibrary.newItemLocation, safeReportName);
								break;
							case EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB:
								code = Resources.NewReport_vb;
								designer = Resources.NewReport_Designer_vb;
								code = code.Trim();
								designer = designer.Trim();
								codeName = String.Format(@"{0}\{1}.vb",  wizardLibrary.newItemLocation, safeReportName);
								designerName = String.Format(@"{0}\{1}.Designer.vb",  wizardLibrary.newItemLocation, safeReportName);
								break;
							}


							code = code.Replace("$rootnamespace$", rootNamespace);
							designer = designer.Replace("$rootnamespace$", rootNamespace);
							code = code.Replace("$safeitemname$", safeReportName);
							designer = designer.Replace("$safeitemname$", safeReportName);

							// FileMode.Create overwrites any existing code or designer file of the
							// same name in the item location.
							using(FileStream fs = new FileStream(codeName, FileMode.Create, FileAccess.Write, FileShare.None)) {
								using(FileStream fs1 = new FileStream(designerName, FileMode.Create, FileAccess.Write, FileShare.None)) {
									using(StreamWriter sw = new StreamWriter(fs)) {
										using(StreamWriter sw1 = new StreamWriter(fs1)) {
											sw.Write(code);
											sw1.Write(designer);
										}
									}
								}
							}

							EnvDTE.ProjectItem item = project.ProjectItems.AddFromFile(codeName);
							EnvDTE.ProjectItem item1 = project.ProjectItems.AddFromFile(designerName);
							if(item == null) {
								return;
							}
							// The code file is opened in text view and closed with its changes
							// saved, then reopened in designer view, whose window object supplies
							// the IDesignerHost that ReportGenerator fills with controls.
							Window oWindow = item.Open(Constants.vsViewKindTextView);
							if(oWindow == null) {
								return;
							}
							TextDocument document = oWindow.Document.Object("TextDocument") as TextDocument;
							if(document == null) {
								return;
							}
							oWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

							oWindow = item.Open(Constants.vsViewKindDesigner);
							oWindow.Activate();
							System.ComponentModel.Design.IDesignerHost host = oWindow.Object as System.ComponentModel.Design.IDesignerHost;
							if(host == null) {
								return;
							}
							txtExportResults.Text += "Report " + report + " created adding controls...\r\n";
							txtExportResults.Invalidate();

							// The finally block closes the Access report even when conversion
							// throws; the exception still reaches the per-report catch below.
							using(AccessReport accessReport = app.OpenReport(report)) {
								try {
									ReportGenerator generator = new ReportGenerator(host, accessFile, accessReport);
									generator.ConvertReport();
								}
								finally {
									app.CloseReport(report);
								}
							}
							oWindow.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);

							txtExportResults.Text += "Report " + report + " converted.\r\n";
							txtExportResults.Invalidate();

							item = null;
						}
						catch(Exception x) {
							failedReports = failedReports + "Report " + report + 
								" failed:\r\n" + x.Message + "\r\n" + x.StackTrace + "\r\n";
						}
					}
				}
				// The log is written only when some report failed, and it is added to whichever
				// project was last assigned in the loop.
				if(failedReports != "") {
					//Create the log since there were failures.
					FileStream fs2 = new FileStream(wizardLibrary.newItemLocation + "\\errors.log", FileMode.Create);
					StreamWriter sw3 = new StreamWriter(fs2);
					sw3.Write(failedReports);
					sw3.Flush();
					fs2.Close();
					project.ProjectItems.AddFromFile(wizardLibrary.newItemLocation + "\\errors.log");
				}
			}
		}

		public void BeforeNext(WizardLibrary wizardLibrary) {
		}
	}
}
