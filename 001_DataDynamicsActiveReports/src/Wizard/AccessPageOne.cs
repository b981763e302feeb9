/*
 * Lets the user pick an Access database and tick which of its reports to import, as one page of
 * the Access wizard. Picking a file fills a checked list with "(Select All)" at index 0, followed
 * by the database's report names. The ItemCheck handler turns the host wizard's Next button on or
 * off as ticks change, and BeforeNext passes the ticked names and the chosen file to the wizard.
 * The page reaches the wizard through Parent.Parent, so it must sit two levels inside a
 * NewItemAccessWizard.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using EnvDTE;
using Microsoft.Win32;
using VSLangProj;
using DataDynamics.ActiveReports.Wizard.AccessWrapper;

namespace DataDynamics.ActiveReports.Wizard {
	[ToolboxItem(false)]
	public class AccessPageOne : System.Windows.Forms.UserControl, IWizardPage {
		private System.Windows.Forms.TextBox txtAccessDatabaseLocation;
		private System.Windows.Forms.Button btnShowDialog;
		private System.Windows.Forms.OpenFileDialog dlgOpenDatabase;
		private System.Windows.Forms.CheckedListBox clbReportsToExport;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AccessPageOne() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region IWizardPage Members
		public string HeadingLabel {
			get { return Resources.AccessPageOneHeading; }
		}

		public string DescriptionLabel {
			get { return Resources.AccessPageOneDescription; }
		}

		public Image Icon {
			get { return Resources.ImportAccessReport.ToBitmap(); }
		}

		public void ShowHelp() {
		}

		public void Initialize(WizardLibrary wizardLibrary) {

		}

		/// <summary>
		/// Runs when the page first loads; the cast throws unless the page's grandparent is the
		/// NewItemAccessWizard. The handler attached here does nothing.
		/// </summary>
		private void AccessPageOne_Load(object sender, System.EventArgs e) {
			((NewItemAccessWizard)this.Parent.Parent).NextButton.Click += new EventHandler(NextButton_Click);
		}

		#endregion

		#region Windows Form Designer generated code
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AccessPageOne));
			this.txtAccessDatabaseLocation = new System.Windows.Forms.TextBox();
			this.btnShowDialog = new System.Windows.Forms.Button();
			this.dlgOpenDatabase = new System.Windows.Forms.OpenFileDialog();
			this.clbReportsToExport = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// txtAccessDatabaseLocation
			// 
			this.txtAccessDatabaseLocation.AccessibleDescription = resources.GetString("txtAccessDatabaseLocation.AccessibleDescription");
			this.txtAccessDatabaseLocation.AccessibleName = resources.GetString("txtAccessDatabaseLocation.AccessibleName");
			this.txtAccessDatabaseLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtAccessDatabaseLocation.Anchor")));
			this.txtAccessDatabaseLocation.AutoSize = ((bool)(resources.GetObject("txtAccessDatabaseLocation.AutoSize")));
			this.txtAccessDatabaseLocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtAccessDatabaseLocation.BackgroundImage")));
			this.txtAccessDatabaseLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtAccessDatabaseLocation.Dock")));
			this.txtAccessDatabaseLocation.Enabled = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Enabled")));
			this.txtAccessDatabaseLocation.Font = ((System.Drawing.Font)(resources.GetObject("txtAccessDatabaseLocation.Font")));
			this.txtAccessDatabaseLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtAccessDatabaseLocation.ImeMode")));
			this.txtAccessDatabaseLocation.Location = ((System.Drawing.Point)(resources.GetObject("txtAccessDatabaseLocation.Location")));
			this.txtAccessDatabaseLocation.MaxLength = ((int)(resources.GetObject("txtAccessDatabaseLocation.MaxLength")));
			this.txtAccessDatabaseLocation.Multiline = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Multiline")));
			this.txtAccessDatabaseLocation.Name = "txtAccessDatabaseLocation";
			this.txtAccessDatabaseLocation.PasswordChar = ((char)(resources.GetObject("txtAccessDatabaseLocation.PasswordChar")));
			this.txtAccessDatabaseLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtAccessDatabaseLocation.RightToLeft")));
			this.txtAccessDatabaseLocation.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtAccessDatabaseLocation.ScrollBars")));
			this.txtAccessDatabaseLocation.Size = ((System.Drawing.Size)(resources.GetObject("txtAccessDatabaseLocation.Size")));
			this.txtAccessDatabaseLocation.TabIndex = ((int)(resources.GetObject("txtAccessDatabaseLocation.TabIndex")));
			this.txtAccessDatabaseLocation.Text = resources.GetString("txtAccessDatabaseLocation.Text");
			this.txtAccessDatabaseLocation.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtAccessDatabaseLocation.TextAlign")));
			this.txtAccessDatabaseLocation.Visible = ((bool)(resources.GetObject("txtAccessDatabaseLocation.Visible")));
			this.txtAccessDatabaseLocation.WordWrap = ((bool)(resources.GetObject("txtAccessDatabaseLocation.WordWrap")));
			// 
			// btnShowDialog
			// 
			this.btnShowDialog.AccessibleDescription = resources.GetString("btnShowDialog.AccessibleDescription");
			this.btnShowDialog.AccessibleName = resources.GetString("btnShowDialog.AccessibleName");
			this.btnShowDialog.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnShowDialog.Anchor")));
			this.btnShowDialog.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnShowDialog.BackgroundImage")));
			this.btnShowDialog.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnShowDialog.Dock")));
			this.btnShowDialog.Enabled = ((bool)(resources.GetObject("btnShowDialog.Enabled")));
			this.btnShowDialog.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnShowDialog.FlatStyle")));
			this.btnShowDialog.Font = ((System.Drawing.Font)(resources.GetObject("btnShowDialog.Font")));
			this.btnShowDialog.Image = ((System.Drawing.Image)(resources.GetObject("btnShowDialog.Image")));
			this.btnShowDialog.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnShowDialog.ImageAlign")));
			this.btnShowDialog.ImageIndex = ((int)(resources.GetObject("btnShowDialog.ImageIndex")));
			this.btnShowDialog.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnShowDialog.ImeMode")));
			this.btnShowDialog.Location = ((System.Drawing.Point)(resources.GetObject("btnShowDialog.Location")));
			this.btnShowDialog.Name = "btnShowDialog";
			this.btnShowDialog.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnShowDialog.RightToLeft")));
			this.btnShowDialog.Size = ((System.Drawing.Size)(resources.GetObject("btnShowDialog.Size")));
			this.btnShowDialog.TabIndex = ((int)(resources.GetObject("btnShowDialog.TabIndex")));
			this.btnShowDialog.Text = resources.GetString("btnShowDialog.Text");
			this.btnShowDialog.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnShowDialog.TextAlign")));
			this.btnShowDialog.Visible = ((bool)(resources.GetObject("btnShowDialog.Visible")));
			this.btnShowDialog.Click += new System.EventHandler(this.btnShowDialog_Click);
			// 
			// dlgOpenDatabase
			// 
			this.dlgOpenDatabase.DefaultExt = "mdb";
			this.dlgOpenDatabase.Filter = resources.GetString("dlgOpenDatabase.Filter");
			this.dlgOpenDatabase.Title = resources.GetString("dlgOpenDatabase.Title");
			this.dlgOpenDatabase.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgOpenDatabase_FileOk);
			// 
			// clbReportsToExport
			// 
			this.clbReportsToExport.AccessibleDescription = resources.GetString("clbReportsToExport.AccessibleDescription");
			this.clbReportsToExport.AccessibleName = resources.GetString("clbReportsToExport.AccessibleName");
			this.clbReportsToExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("clbReportsToExport.Anchor")));
			this.clbReportsToExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("clbReportsToExport.BackgroundImage")));
			this.clbReportsToExport.CheckOnClick = true;
			this.clbReportsToExport.ColumnWidth = ((int)(resources.GetObject("clbReportsToExport.ColumnWidth")));
			this.clbReportsToExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("clbReportsToExport.Dock")));
			this.clbReportsToExport.Enabled = ((bool)(resources.GetObject("clbReportsToExport.Enabled")));
			this.clbReportsToExport.Font = ((System.Drawing.Font)(resources.GetObject("clbReportsToExport.Font")));
			this.clbReportsToExport.HorizontalExtent = ((int)(resources.GetObject("clbReportsToExport.HorizontalExtent")));
			this.clbReportsToExport.HorizontalScrollbar = ((bool)(resources.GetObject("clbReportsToExport.HorizontalScrollbar")));
			this.clbReportsToExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("clbReportsToExport.ImeMode")));
			this.clbReportsToExport.IntegralHeight = ((bool)(resources.GetObject("clbReportsToExport.IntegralHeight")));
			this.clbReportsToExport.Location = ((System.Drawing.Point)(resources.GetObject("clbReportsToExport.Location")));
			this.clbReportsToExport.Name = "clbReportsToExport";
			this.clbReportsToExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("clbReportsToExport.RightToLeft")));
			this.clbReportsToExport.ScrollAlwaysVisible = ((bool)(resources.GetObject("clbReportsToExport.ScrollAlwaysVisible")));
			this.clbReportsToExport.Size = ((System.Drawing.Size)(resources.GetObject("clbReportsToExport.Size")));
			this.clbReportsToExport.TabIndex = ((int)(resources.GetObject("clbReportsToExport.TabIndex")));
			this.clbReportsToExport.Visible = ((bool)(resources.GetObject("clbReportsToExport.Visible")));
			this.clbReportsToExport.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbReportsToExport_ItemCheck);
			// 
			// AccessPageOne
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.clbReportsToExport);
			this.Controls.Add(this.btnShowDialog);
			this.Controls.Add(this.txtAccessDatabaseLocation);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "AccessPageOne";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.AccessPageOne_Load);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Each new file replaces the whole list, and "(Select All)" is put back at index 0, which
		/// the ItemCheck and BeforeNext logic rely on. Nothing is ticked then, so Next waits for a
		/// new tick.
		/// </summary>
		private void btnShowDialog_Click(object sender, System.EventArgs e) {
			dlgOpenDatabase.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if(dlgOpenDatabase.ShowDialog() == DialogResult.OK) {
				clbReportsToExport.Items.Clear();
				((NewItemAccessWizard)this.Parent.Parent).NextButton.Enabled = false;
				clbReportsToExport.Items.Add("(Select All)", false);
				clbReportsToExport.Items.AddRange(GetReportsInDatabase(dlgOpenDatabase.FileName));
			}
		}

		/// <summary>
		/// The database stays open only while the report names are read; the using block disposes
		/// the Access application before the names are returned.
		/// </summary>
		public string[] GetReportsInDatabase(string databaseLocation) {
			string[] reports = null;
			using(AccessApplication app = AccessApplication.OpenDatabase(new FileInfo(databaseLocation))) {
				reports = app.GetReportList();
			}
			return reports;
		}

		/// <summary>
		/// FileOk fires before ShowDialog returns, so the text box holds the path before the list
		/// is refilled; BeforeNext later reads the database path from this text box, not from the
		/// dialog.
		/// </summary>
		private void dlgOpenDatabase_FileOk(object sender, System.ComponentModel.CancelEventArgs e) {
			txtAccessDatabaseLocation.Text = dlgOpenDatabase.FileName;
		}

		/// <summary>
		/// ItemCheck fires before the item's state changes, so the clicked item is judged by
		/// e.NewValue and every other item by its current state.
		/// </summary>
		private void clbReportsToExport_ItemCheck(object sender, ItemCheckEventArgs e) {
			// Once a checkbox is clicked then allow the user to click next.
			((NewItemAccessWizard)this.Parent.Parent).NextButton.Enabled = true;

			CheckedListBox list = sender as CheckedListBox;

			// Ticking or clearing "(Select All)" sets every report item from index 1 on to match,
			// and each SetItemChecked call raises this handler again for that item.
			if(e.Index == list.FindStringExact("(Select All)")) {
				if(e.NewValue == CheckState.Checked) {
					for(int i = 1; i < list.Items.Count; i++) {
						list.SetItemChecked(i, true);
					}
				}
				else {
				    for(int i = 1; i < list.Items.Count; i++) {
						list.SetItemChecked(i, false);
					}
				}
			}

			// Check if all values were unchecked.
			bool allUnchecked = true;
			// Example with "(Select All)", A and B where only A is ticked: unticking A finds index
			// 0 unticked, index 1 is the clicked item with NewValue Unchecked, and index 2
			// unticked, so allUnchecked stays true and Next is disabled.
			for(int i = 0; i < list.Items.Count; i++) {
				if(e.Index != i && list.GetItemCheckState(i) == CheckState.Checked) {
					allUnchecked = false;
					break;
				}
				else if(e.Index == i) {
					if(e.NewValue == CheckState.Checked) {
						allUnchecked = false;
						break;
					}
				}
			}

			if(allUnchecked) {
				((NewItemAccessWizard)this.Parent.Parent).NextButton.Enabled = false;
			}
		}

		private void NextButton_Click(object sender, EventArgs e) {
		}

		public void PerformWork1(WizardLibrary wizardLibrary){
		}
		
		
		public void PerformWork2(WizardLibrary wizardLibrary){
			
		}

		public void BeforeNext(WizardLibrary wizardLibrary) {
			string[] reportsToWrite = null;
			// CheckedItems keeps list order, so a ticked "(Select All)" is always first and is
			// dropped. Example: "(Select All)", A and B ticked gives a count of 3, an array of 2
			// and {A, B}.
			if(clbReportsToExport.CheckedItems[0].ToString() == "(Select All)") {
				reportsToWrite = new string[clbReportsToExport.CheckedItems.Count - 1];
				for(int i = 1; i < clbReportsToExport.CheckedItems.Count; i++) {
					reportsToWrite[i-1] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}
			else {
				reportsToWrite = new string[clbReportsToExport.CheckedItems.Count];
				for(int i = 0; i < clbReportsToExport.CheckedItems.Count; i++) {
					reportsToWrite[i] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}

		    ((NewItemAccessWizard)wizardLibrary).SelectedReports = reportsToWrite;
			((NewItemAccessWizard)wizardLibrary).DatabaseFile = new FileInfo(txtAccessDatabaseLocation.Text);
		}
	}
}
