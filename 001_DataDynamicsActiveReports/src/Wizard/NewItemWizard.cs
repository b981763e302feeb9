using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using EnvDTE;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using Microsoft.VisualStudio.TemplateWizard;


namespace DataDynamics.ActiveReports.Wizard
{
	#region Section Index

	/// <summary>
	/// Identifies a position within the control collection of a structured report.
	/// </summary>
	/// <remarks>
	/// SectionIndex is a representation of the Controls property of the StructuredReport
	/// class.  Report section are stored sequentially in the Controls collection.
	/// Thus, we can identify a position using a simple integer.
	///
	/// Once a control has been added to a report, the control's index is
	/// permenantly fixed.  Groups automatically add a header and footer, so
	/// this allows us to track the index of the new header and footer.
	/// </remarks>
	[StructLayout( LayoutKind.Auto )]
	internal struct SectionIndex
	{
		/// <summary>
		/// Wraps the position of a section in the report's Controls collection. Indexes 0 to 4 are
		/// fixed sections, and from 5 up they come in header/footer pairs, one pair per group.
		/// </summary>
		internal SectionIndex( int ordinalIndex )
		{
			_ordinalIndex = ordinalIndex;
		}

		internal int OrdinalIndex
		{
			get { return _ordinalIndex; }
		}

		public int GroupLevel
		{
			get
			{
				// Group pairs start at 5, so indexes 5 and 6 give level 0, 7 and 8 give level 1,
				// and so on. Any fixed section gives -1.
				if ( _ordinalIndex > 4 )
					return (_ordinalIndex - 5) / 2;
				return -1;
			}
		}

		public bool Equals( SectionIndex other )
		{
			return this == other;
		}

		#region Operators

		public static bool operator == ( SectionIndex section1, SectionIndex section2 )
		{
			return section1.OrdinalIndex == section2.OrdinalIndex;
		}

		public static bool operator != ( SectionIndex section1, SectionIndex section2 )
		{
			return section1.OrdinalIndex != section2.OrdinalIndex;
		}

		public override int GetHashCode()
		{
			// Equality compares only the ordinal, so the ordinal alone is a consistent hash.
			return _ordinalIndex;
		}

		public override bool Equals( Object obj )
		{
			return (obj is SectionIndex) && this == (SectionIndex) obj;
		}

		#endregion

		// all group sections have index >= 5, from there we can modulo the index
		// to detect if the section is a footer or a header.
		public bool IsGroupHeader
		{
			// Index 5 gives (5-4)%2 = 1, a header, and index 6 gives 0, a footer. For indexes 0 to
			// 4 the C# remainder is 0 or negative (for example (3-4)%2 = -1), so fixed sections
			// never count as headers.
			get { return ((_ordinalIndex - 4) % 2 == 1); }
		}

		/// <summary>
		/// Detail section, always exists.
		/// </summary>
		public static readonly SectionIndex Detail = new SectionIndex( 0 );
		public static readonly SectionIndex ReportHeader = new SectionIndex( 1 );
		public static readonly SectionIndex ReportFooter = new SectionIndex( 2 );
		public static readonly SectionIndex PageHeader = new SectionIndex( 3 );
		public static readonly SectionIndex PageFooter = new SectionIndex( 4 );

		/// <summary>
		/// When a group is added, its 2 sections are always added as this index.
		/// </summary>
		public static readonly SectionIndex GroupHeader1 = new SectionIndex( 5 );

		#region private and internal members

		/// <summary>
		/// When a group header/footer pair is added to a report, they are always added
		/// at the end of the Controls collection.  We take advantage of this fact and
		/// store the integer location in the Controls collection.
		///
		/// See the static defaults for common ordinal index values.
		/// </summary>
		private int _ordinalIndex;

		public SectionIndex NextGroupHeaderFooter
		{
			// This steps by 2 because each group adds a header and a footer together. From 5
			// (first header) it goes to 7 (next header), and from 6 it goes to 8.
			get { return new SectionIndex( _ordinalIndex + 2 ); }
		}

		public SectionIndex NextSection
		{
			get { return new SectionIndex( _ordinalIndex + 1 ); }
		}
		#endregion
	}

	#endregion
}
// This wizard is used when starting a standard ActiveReports project.
namespace DataDynamics.ActiveReports.Wizard
{
	#region NewItemWizard Class

	/// <summary>
	/// This attribute is applied to the template wizard that adds a new report item.
	/// </summary>
	[TemplateWizardDisallowUserTemplatesSecurity( true )]
	public class NewItemWizard : IWizard
	{
		#region IWizard Methods

		//required Wizard functions
		public void BeforeOpeningFile(EnvDTE.ProjectItem projectItem)
		{
		}

		public void ProjectFinishedGenerating(EnvDTE.Project project)
		{
		}

		public void ProjectItemFinishedGenerating(EnvDTE.ProjectItem projectItem)
		{
		}

		public void RunFinished()
		{
		}

		/// <summary>
		/// This wizard takes no input from the template and changes no replacements.
		/// </summary>
		public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
		{
		}

		/// <summary>
		/// Every item in the template is added.
		/// </summary>
		public bool ShouldAddProjectItem(string filePath)
		{
			return true;
		}

		#endregion IWizard Methods
	}

	#endregion
}
// This wizard is used when importing a report from a Microsoft Access database.
// It displays two pages, one allowing the user to search for a MDB database and the 
// second to select the reports that will be exported from the Access database and 
// imported into the ASP.Net project.
namespace DataDynamics.ActiveReports.Wizard
{
	#region NewWebItemAccessWizard Class

	using System;
	using System.Windows.Forms;
	using EnvDTE;
	using System.Runtime.InteropServices;
	using DataDynamics.ActiveReports.ItemWizard;
	using System.IO;

	/// <summary>
	/// Wizard object to handle the ASP.Net Import from Access.  This wizard is driven by the 
	/// ItemWizard global wizard library.
	/// </summary>
	[ProgId( "ActiveReport.Wizard.NewWebItemAccess.VS2005" ), Guid( "DDF6B15D-66BE-4980-87AF-F2435DB97606" )]
	public class NewWebItemAccessWizard : WizardLibrary
	{
		#region private
		private string[] selectedReports;
		private FileInfo databaseFile;
		#endregion

		// Constructor that disables the Next button on the first page.
		public NewWebItemAccessWizard()
		{
			// Next stays disabled until a report is checked on the first page.
			NextButton.Enabled = false;
		}

		//the entry point to the wizard where your initialization and page looping code goes
		public override void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			// The pages are added in order: the database and report selection page first, then the
			// second page.
			Title = Resources.AccessTitle;

			// Add the two pages that this wizard provides.
			AddPage( new AccessWebPageOne() );
			AddPage( new AccessWebPageTwo() );

			// Execute the base wizard library, which controls the flow of pages and the button availability.
			base.Execute( Application, hwndOwner, ref ContextParams, ref CustomParams, ref retval );
		}

		#region wizard properties
		/// <summary>
		/// Array of report names selected for import.
		/// </summary>
		public string[] SelectedReports
		{
			get { return selectedReports; }
			set
			{
				// This is a reference comparison, so only assigning the same array instance is
				// skipped.
				if (value == selectedReports)
					return;

				selectedReports = value;
			}
		}

		/// <summary>
		/// Reference to the database that should be opened for import.
		/// </summary>
		public FileInfo DatabaseFile
		{
			get { return databaseFile; }
			set
			{
				// This is a reference comparison on FileInfo, so a new FileInfo for the same path
				// still replaces the old one.
				if (value == databaseFile)
					return;

				databaseFile = value;
			}
		}
		#endregion
	}
    #endregion
}
// This wizard is used when importing a report from a Microsoft Access database.
// It is the entry point into the Wizard, determines if Access is installed and instantiates the WizardLibrary if it is.
namespace DataDynamics.ActiveReports.Wizard
{
    #region WebAccessWizard Class

    [TemplateWizardDisallowUserTemplatesSecurity(true)]
    public class WebAccessWizard : IWizard
    {
        private object automationObject;
        private object[] customParams;
        private object[] contextParams = new object[8];
        #region IWizard Methods

        //required Wizard functions
        public void BeforeOpeningFile(EnvDTE.ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(EnvDTE.Project project)
        {
        }

        public void ProjectItemFinishedGenerating(EnvDTE.ProjectItem projectItem )
        {
            // Determine if any version of Microsoft Access is installed and exit if it is not.
            if (AccessInstalled())
            {
                // The result starts as cancel, so the result stays cancel unless the wizard
                // library sets another one.
                wizardResult result = wizardResult.wizardResultCancel;
                NewWebItemAccessWizard wizard = new NewWebItemAccessWizard();

                // Set up the context parameters.
                contextParams[0] = Constants.vsWizardAddItem;
                // contextParams has exactly 8 slots, and every slot is set before Execute.
                contextParams[1] = projectItem.ContainingProject.Name;
                contextParams[2] = projectItem;

                // Take off the filename of the placeholder item in Solution Explorer.
                string outputLocation = projectItem.get_FileNames(0);
                // This cuts off everything from the last backslash, leaving the folder that holds
                // the placeholder item.
                outputLocation = outputLocation.Remove(outputLocation.LastIndexOf("\\"));
                contextParams[3] = outputLocation;
                contextParams[4] = projectItem.Name;
                contextParams[5] = "";
                contextParams[6] = false;
                contextParams[7] = 3;       // Our version-less ID used to instantiate the correct add-in.

                // contextParams and customParams are passed by ref, so the wizard library may
                // change them. automationObject and customParams were stored by RunStarted, which
                // runs before this method.
                wizard.Execute(automationObject, projectItem.DTE.MainWindow.HWnd, ref contextParams, ref customParams, ref result);
            }
            else
            {
                // With no Access found, only the message is shown, and the placeholder is still
                // deleted below.
                MessageBox.Show(Resources.AccessNotInstalledMessage, Resources.AccessNotInstalledCaption);
            }

            // Delete the placeholder item that was added, it's no longer needed.
            projectItem.Delete();
        }

        private bool AccessInstalled()
        {
            Microsoft.Win32.RegistryKey lmKey = Microsoft.Win32.Registry.LocalMachine;

            // This probes the registry keys "8.0" through "12.0" and stops at the first
            // InstallRoot key found. If none of them exists, Access counts as not installed.
            for (int i = 8; i < 13; i++)
            {
                Microsoft.Win32.RegistryKey accessKey = lmKey.OpenSubKey(@"SOFTWARE\Microsoft\Office\" + i.ToString() + ".0" + @"\Access\InstallRoot");
                if (accessKey != null)
                {
                    // The key is only needed to prove it exists, so it is closed straight away.
                    accessKey.Close();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These are kept because the placeholder item only exists later, in
        /// ProjectItemFinishedGenerating.
        /// </summary>
        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            this.automationObject = automationObject;
            this.customParams = customParams;
        }

        public void RunFinished()
        {
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
        #endregion IWizard Methods
    }

    #endregion
}
// This is the ASP.Net version of the inital AccessPageOne wizard pane.
namespace DataDynamics.ActiveReports.Wizard
{
	#region AccessWebPageOne Class

	using System;
	using System.Drawing;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DataDynamics.ActiveReports.ItemWizard;
	using DataDynamics.ActiveReports.Wizard.AccessWrapper;

	/// <summary>
	/// This wizard page allows the user to do two things.  Select the database location 
	/// that the import wizard is looking for, and also to select the reports that 
	/// are available to be import into the project.
	/// 
	/// The wizard page binds to the Microsoft Access database and determines the 
	/// report names available to import.  This is for the ASP.Net version, it inherits from 
	/// UserControl so that it can be imbedded within another panel.
	/// </summary>
	[ToolboxItem( false )]
	public class AccessWebPageOne : System.Windows.Forms.UserControl, IWizardPage
	{

		// private data members
		private System.Windows.Forms.TextBox txtAccessDatabaseLocation;
		private System.Windows.Forms.Button btnShowDialog;
		private System.Windows.Forms.OpenFileDialog dlgOpenDatabase;
		private System.Windows.Forms.CheckedListBox clbReportsToExport;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public AccessWebPageOne()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows.Forms.UserControl required members
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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

		#region IWizardPage implementation

		#region IWizardPage required methods.
		public void PerformWork1(WizardLibrary wizardLibrary)
		{
		}

		public void PerformWork2(WizardLibrary wizardLibrary)
		{
		}

		public void BeforeNext( WizardLibrary wizardLibrary )
		{
			// Retrieve the selected report names.
			string[] reportNames = null;

			// If the first item in the collection is (Select All) then the user wants to select all reports.
			if ( clbReportsToExport.CheckedItems[0].ToString() == "(Select All)" )
			{
				// Skip the first item, because it's the Select All entry.
				reportNames = new string[ clbReportsToExport.CheckedItems.Count - 1 ];
				// This is offset by one so that reportNames holds only real report names, with no
				// "(Select All)" entry.
				for ( int i = 1; i < clbReportsToExport.CheckedItems.Count; i++ )
				{
					reportNames[i - 1] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}
			else
			{
				reportNames = new string[ clbReportsToExport.CheckedItems.Count ];
				for (int i = 0; i < clbReportsToExport.CheckedItems.Count; i++)
				{
					reportNames[i] = clbReportsToExport.CheckedItems[i].ToString();
				}
			}

			// Now set the properties on the WizardLibrary so that the next step has this info.
			(wizardLibrary as NewWebItemAccessWizard).SelectedReports = reportNames;
			(wizardLibrary as NewWebItemAccessWizard).DatabaseFile = new FileInfo( txtAccessDatabaseLocation.Text );
		}

		public string HeadingLabel
		{
            get { return Resources.AccessPageOneHeading; }
		}

		public string DescriptionLabel
		{
            get { return Resources.AccessPageOneDescription; }
		}

		public Image Icon
		{
			get { return Resources.ImportAccessReport.ToBitmap(); }
		}

		public void ShowHelp()
		{
		}

		public void Initialize(WizardLibrary wizardLibrary)
		{
		}
		#endregion

		#endregion

		/// <summary>
		/// The page is expected to sit two parent levels below the NewWebItemAccessWizard that
		/// hosts it. If it is hosted elsewhere, the cast yields null and this line throws.
		/// </summary>
		private void AccessPageOne_Load( object sender, System.EventArgs e )
		{
			(((this.Parent.Parent) as NewWebItemAccessWizard).NextButton).Click += new EventHandler( this.NextButton_Click );
		}

		private void btnShowDialog_Click( object sender, System.EventArgs e )
		{
			// The open dialog starts in the user's Personal (My Documents) folder each time it is
			// shown.
			dlgOpenDatabase.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if ( dlgOpenDatabase.ShowDialog() == DialogResult.OK )
			{
				// Clearing the list drops the reports of any previously chosen database, and their
				// ticks with them, so Next waits for a new tick. "(Select All)" is then re-added at
				// index 0, where the other handlers expect it.
				clbReportsToExport.Items.Clear();
				(((this.Parent.Parent) as NewWebItemAccessWizard).NextButton).Enabled = false;
				clbReportsToExport.Items.Add( "(Select All)", false );
                clbReportsToExport.Items.AddRange(GetReportsInDatabase(dlgOpenDatabase.FileName));
			}
		}

        public string[] GetReportsInDatabase(string databaseLocation)
        {
            string[] reportList = null;

            // The using block disposes the Access application once the report names are read, even
            // if GetReportList throws.
            using ( AccessApplication app = AccessApplication.OpenDatabase( new FileInfo( databaseLocation ) ) )
            {
                reportList = app.GetReportList();
            }

            return reportList;
        }

		private void dlgOpenDatabase_FileOk( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// FileOk runs before ShowDialog returns, so the text box already holds the path when
			// the list is filled.
			txtAccessDatabaseLocation.Text = dlgOpenDatabase.FileName;
		}

		// Performs selection and deselection on all the check list box items that show up 
		// if the user selects the "(Select All)" option.
		private void clbReportsToExport_ItemCheck( object sender, System.Windows.Forms.ItemCheckEventArgs e )
		{
			(((this.Parent.Parent) as NewWebItemAccessWizard).NextButton).Enabled = true;
			CheckedListBox list = sender as CheckedListBox;
			// FindStringExact returns -1 when the entry is missing, and then no ItemCheck index
			// matches it.
			if ( e.Index == list.FindStringExact( "(Select All)" ) )
			{
				if ( e.NewValue == CheckState.Checked )
				{
					// This starts at 1 to skip "(Select All)", which is always item 0. Each
					// SetItemChecked call raises ItemCheck again for that item.
					for ( int i = 1; i < list.Items.Count; i++ )
					{
						list.SetItemChecked( i, true );
					}
				}
				else
				{
					for ( int i = 1; i < list.Items.Count; i++ )
					{
						list.SetItemChecked( i, false );
					}
				}
			}

			bool allUnchecked = true;
            for (int i = 0; i < list.Items.Count; i++)
            {
                // The toggled item's current state is still the old one, so use the value it is
                // about to take.
                if (e.Index == i)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        allUnchecked = false;
                        break;
                    }
                }
                else
                {
                    if (list.GetItemCheckState(i) == CheckState.Checked)
                    {
                        allUnchecked = false;
                        break;
                    }
                }
            }

			if ( allUnchecked == true )
			{
				(((this.Parent.Parent) as NewWebItemAccessWizard).NextButton).Enabled = false;
			}
		}

		private void NextButton_Click(object sender, System.EventArgs e)
		{
		}


	}
	#endregion
}
