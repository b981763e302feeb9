/*
 * A Visual Studio wizard dialog that hosts a series of pages. Visual Studio calls Execute through
 * IDTWizard, which stores the project or item context in public fields and then either shows the
 * dialog or, when running silently, goes straight to the finish step. Subclasses add IWizardPage
 * controls with AddPage or InsertPage; each page sits in hostPanel and stays hidden until the Next
 * and Back handlers make it the current page. Finish runs PerformWork1 on every page, then
 * PerformWork2 on every page, and records the outcome in wizardResult, which Execute returns as
 * retval.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using EnvDTE;

namespace DataDynamics.ActiveReports.ItemWizard
{
	/// <summary>
	/// Abstract, so a concrete subclass supplies the title and pages. The same form is both the
	/// modal dialog and the IDTWizard object Visual Studio calls.
	/// </summary>
	public abstract class WizardLibrary : System.Windows.Forms.Form ,IDTWizard
	{
        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// Execute sets this from ContextParams[0]. The fields from newProjectName to
        /// newSolutionName are filled only in the new-project case.
        /// </summary>
        public string wizardType;
        public string newProjectName;
        public string newProjectLocation;
        public string visualStudioInstallDirectory;
        public bool exclusiveProject;
        public string newSolutionName;
        /// <summary>
        /// Filled in both the project and item cases. When true, Execute skips the dialog and runs
        /// the finish step directly.
        /// </summary>
        public bool runSilent;
        

        /// <summary>
        /// The fields from projectName to productInstallDirectory are filled only in the add-item
        /// case.
        /// </summary>
        public string projectName;
        public ProjectItem projectItem;
        public string newItemLocation;
        public string newItemName;
        public string productInstallDirectory;
        
        /// <summary>
        /// Cast from the Application argument of Execute. CreateProject relies on its Solution.
        /// </summary>
        public DTE application;
        public object[] CustomArguments;

        
        /// <summary>
        /// Created empty in the constructor and not read by this class. Pages can use it to pass
        /// values to one another through the form.
        /// </summary>
        public ListDictionary customData;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label captionLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox iconPictureBox;

        /// <summary>
        /// The value Execute hands back. It starts as success and is overwritten by Finish, by
        /// Cancel, and by Back on the first page.
        /// </summary>
        private wizardResult wizardResult;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel hostPanel;
        private string wizardTitle;
        /// <summary>
        /// Null until Execute shows the first page, so the Next, Back and Help handlers depend on
        /// Execute having run.
        /// </summary>
        private IWizardPage currentPage;
        /// <summary>
        /// List order sets the navigation order and also the order in which the finish passes visit
        /// pages.
        /// </summary>
        private ArrayList _wizardPages;

        public WizardLibrary()
        {
            InitializeComponent();
            // The base constructor runs first, so the list already exists when a subclass
            // constructor calls AddPage.
            _wizardPages = new ArrayList();
            wizardResult = wizardResult.wizardResultSuccess;
            customData = new ListDictionary();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardLibrary));
            this.hostPanel = new System.Windows.Forms.Panel();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.captionLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // hostPanel
            // 
            resources.ApplyResources(this.hostPanel, "hostPanel");
            this.hostPanel.Name = "hostPanel";
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.Name = "nextButton";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.Name = "backButton";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // finishButton
            // 
            resources.ApplyResources(this.finishButton, "finishButton");
            this.finishButton.Name = "finishButton";
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.iconPictureBox);
            this.panel1.Controls.Add(this.descriptionLabel);
            this.panel1.Controls.Add(this.captionLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // iconPictureBox
            // 
            resources.ApplyResources(this.iconPictureBox, "iconPictureBox");
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.TabStop = false;
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // captionLabel
            // 
            resources.ApplyResources(this.captionLabel, "captionLabel");
            this.captionLabel.Name = "captionLabel";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // WizardLibrary
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.hostPanel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardLibrary";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region IDTWizard Members

        public virtual void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
        {
            // A direct cast, so an Application that is not a DTE throws InvalidCastException.
            application = (DTE)Application;

            // Check the dirty state of the selected item
            // If it is dirty, prompt the user to save
            if (application.ItemOperations.PromptToSave == vsPromptResult.vsPromptResultCancelled)
            {
                // Cancel selected. Set wizard retval and Exit.
                retval = wizardResult.wizardResultCancel;
                return;
            }

            // Pass the Custom Command arguments to the wizard
            CustomArguments = CustomParams;

            // Cast ContextParams[0] to a string to determine the type of wizard (project/item)
            wizardType = (string)ContextParams[0];

            // Compared case-insensitively with the EnvDTE wizard constants. If the type matches
            // neither, every context field, including runSilent, keeps its previous value.
            if (String.Compare(wizardType, EnvDTE.Constants.vsWizardNewProject, true) == 0)
            {
                //this is a project wizard
                newProjectName = (string)ContextParams[1];
                newProjectLocation = (string)ContextParams[2];
                visualStudioInstallDirectory = (string)ContextParams[3];
                exclusiveProject = (bool)ContextParams[4];
                newSolutionName = (string)ContextParams[5];
                runSilent = (bool)ContextParams[6];
            }
            else if (String.Compare(wizardType, EnvDTE.Constants.vsWizardAddItem, true) == 0)
            {
                //this is an item wizard

                projectName = (string)ContextParams[1];
                projectItem = (ProjectItem)ContextParams[2];
                newItemLocation = (string)ContextParams[3];
                newItemName = (string)ContextParams[4];
                productInstallDirectory = (string)ContextParams[5];
                runSilent = (bool)ContextParams[6];
            }

            // With no pages and not silent, retval is never assigned, so the caller's value
            // stands.
            if (_wizardPages.Count > 0 && !runSilent)
            {
                // A single page has nowhere to advance to.
                if(_wizardPages.Count == 1)
                {
                    this.nextButton.Enabled = false;
                }
                currentPage = (IWizardPage)_wizardPages[0];
                ((System.Windows.Forms.Control)_wizardPages[0]).Visible = true;
                captionLabel.Text = currentPage.HeadingLabel;
                // For example, with a title of Setup and three pages, the caption reads "Setup
                // (Page 1 of 3)".
                this.Text = wizardTitle + " (Page 1 of " + _wizardPages.Count.ToString() + ")";
                this.descriptionLabel.Text = currentPage.DescriptionLabel;
                iconPictureBox.Image = currentPage.Icon;
                // The call is modal and blocks. retval is read only after a button handler has set
                // wizardResult and closed the form.
                this.ShowDialog(new WinWrapper(hwndOwner));
                retval = wizardResult;
            }
            else if (runSilent)
            {
                // call the finish button, and return the results
                finishButton_Click(null, null);
                retval = wizardResult;
            }
        }

        #endregion

        /// <summary>
        /// Gets the FinishButton on the host form
        /// </summary>
        public System.Windows.Forms.Button FinishButton
        {
            get
            {
                return finishButton;
            }
        }

        /// <summary>
        /// Gets the NextButton on the host form
        /// </summary>
        public System.Windows.Forms.Button NextButton
        {
            get
            {
                return nextButton;
            }
        }

        /// <summary>
        /// Gets the BackButton on the host form
        /// </summary>
        public System.Windows.Forms.Button BackButton
        {
            get
            {
                return backButton;
            }
        }

        /// <summary>
        /// Sets the title of the wizard
        /// </summary>
        public string Title
        {
            set
            {
                this.Text = value;
                wizardTitle = value;
            }
        }
        
        /// <summary>
        /// Adds a page to the wizard.
        /// </summary>
        /// <param name="page">The page to be added.</param>
        public int AddPage(IWizardPage page)
        {
            // The page must be a Control as well as an IWizardPage, or the cast throws. Each page
            // is sized to fill hostPanel and starts hidden. Initialize runs before the page joins
            // the list, and the return value is the new index from ArrayList.Add.
            Control c = (Control)page;
            c.Visible = false;
            c.Parent = hostPanel;
            c.Top = 0;
            c.Left = 0;
            c.Width = this.hostPanel.Width;
            c.Height = this.hostPanel.Height;
            page.Initialize(this);
            return _wizardPages.Add(page);
        }

        public void InsertPage(IWizardPage page, int index)
        {
            Control c = (Control)page;
            c.Visible = false;
            c.Parent = hostPanel;
            c.Top = 0;
            c.Left = 0;
            c.Width = this.hostPanel.Width;
            c.Height = this.hostPanel.Height;
            page.Initialize(this);
            // Unlike AddPage, this returns nothing. ArrayList.Insert throws
            // ArgumentOutOfRangeException for an index below zero or above the count.
            _wizardPages.Insert(index, page);
        }

        /// <summary>
        /// Using the pattern matching engine, will do the specified token
        /// replacements
        /// </summary>
        /// <param name="projectItem"></param>
        /// <param name="token">Source Token</param>
        /// <param name="replaceWith">Replacement Token</param>
        public void MakeReplacements(ProjectItem projectItem, string token, string replaceWith) 
        { 
            Window window = null;
            TextDocument textDocument = null;
            TextRanges tagReplacements = null;
            // Matches whole words case-sensitively, including hidden text. ReplacePattern replaces
            // every match in the document.
            int flags = (int)(vsFindOptions.vsFindOptionsMatchInHiddenText | vsFindOptions.vsFindOptionsMatchCase | vsFindOptions.vsFindOptionsMatchWholeWord);

            // Opening the item in a text view gives access to its TextDocument. The edit goes into
            // the editor buffer, and this method does not save it.
            window = projectItem.Open(EnvDTE.Constants.vsViewKindTextView);

            textDocument = (TextDocument)window.Document.Object("TextDocument");

            textDocument.ReplacePattern(token, replaceWith, flags, ref tagReplacements);
        }
        
        /// <summary>
        /// Using the pattern matching engine, will find text between token1 and token2
        /// and delete it.
        /// </summary>
        /// <param name="projectItem"></param>
        /// <param name="token1">Begin Token</param>
        /// <param name="token2">End Token</param>
        public void DeleteBetweenTokens(ProjectItem projectItem, string token1, string token2)
        {
            EditPoint token1End = null; //end of token1
            TextRanges groups = null;   //capture groups
            Window window;
            TextDocument textDocument;
            EditPoint searchStart;
            
            //end pointer for the deletion
            EditPoint token2End;         

            // Unlike MakeReplacements, hidden text is not searched here.
            int flags = (int) (vsFindOptions.vsFindOptionsMatchCase | 
                vsFindOptions.vsFindOptionsMatchWholeWord);

            window = projectItem.Open(EnvDTE.Constants.vsViewKindTextView);
            textDocument = (TextDocument)window.Document.Object("TextDocument");

            token2End = textDocument.StartPoint.CreateEditPoint();
            searchStart = textDocument.StartPoint.CreateEditPoint();

            // FindPattern moves searchStart to the start of token1 and token1End to its end; token2
            // is looked for from there, and on a match token2End becomes the end of token2. The
            // selection therefore covers both tokens and everything between them. If no end token
            // follows, the loop stops and that token1 stays.
            while (searchStart.FindPattern(token1, flags, ref token1End, ref groups))
            {
                if (token1End.FindPattern(token2, flags, ref token2End, ref groups))
                {
                    // We found the beginning and end - delete it all
                    textDocument.Selection.MoveToPoint(searchStart, false);
                    textDocument.Selection.MoveToPoint(token2End, true);
                    textDocument.Selection.Delete(1);
                }
                else
                {
                    // Found the beginning, but not the end token
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the new-project fields, so it only makes sense after Execute has run with a
        /// new-project context.
        /// </summary>
        public EnvDTE.Project CreateProject(string templatePath)
        {
            // Create New Solution
            if (this.newSolutionName != "" && this.exclusiveProject) 
            { 
                string directory;
                // The solution goes in the parent of the project folder: a location of
                // C:\Work\Sln\Proj gives C:\Work\Sln. With no backslash, LastIndexOf returns -1
                // and Substring throws.
                directory = this.newProjectLocation.Substring(0, this.newProjectLocation.LastIndexOf("\\"));
                this.application.Solution.Create(directory, this.newSolutionName);
            }

            //Create the path if it does not already exist
            System.IO.Directory.CreateDirectory(this.newProjectLocation);

            //Create a new project from the given template
            return this.application.Solution.AddFromTemplate(templatePath, this.newProjectLocation, this.newProjectName, exclusiveProject);
        }

        public ArrayList WizardPages
        {
            get
            {
                return _wizardPages;
            }
        }

        #region event handlers
        private void finishButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Every page finishes PerformWork1 before any page starts PerformWork2, so
                // second-pass work can rely on all first-pass results. An exception from either
                // pass stops the remaining work and is reported only as a failure result.
                foreach (IWizardPage pageChoice in _wizardPages)
                {
                    pageChoice.PerformWork1(this);
                }

                foreach (IWizardPage pageChoice in _wizardPages)
                {
                    pageChoice.PerformWork2(this);
                }
                
                wizardResult = wizardResult.wizardResultSuccess;
            } 
            catch (Exception) 
            {
                wizardResult = wizardResult.wizardResultFailure;
            }
            // Closing ends ShowDialog in Execute, which then returns wizardResult.
            Close();
        }

        private void nextButton_Click(object sender, System.EventArgs e)
        {
            Control current = currentPage as Control;
            // BeforeNext runs before the page is hidden, so a page that throws here stays visible
            // and current.
            currentPage.BeforeNext(this);
            current.Visible = false;

            int ndx = _wizardPages.IndexOf(currentPage);
            if(ndx + 1 == _wizardPages.Count)
            {
                throw new Exception("Error! No more pages, we should not be here.");
            }
            // With three pages, Next from index 0 shows page 2 and keeps Next enabled. Next from
            // index 1 gives 1 + 2 == 3, so Next is disabled and Finish enabled on the last page.
            if (ndx + 2 == _wizardPages.Count)
            {
                nextButton.Enabled = false;
                finishButton.Enabled = true;
            }
            
            currentPage = (IWizardPage)_wizardPages[ndx + 1];
            current = (Control)currentPage;
            current.Visible = true;
            captionLabel.Text = currentPage.HeadingLabel;
            descriptionLabel.Text = currentPage.DescriptionLabel;
            iconPictureBox.Image = currentPage.Icon;
            this.Text = wizardTitle + " (Page " + (ndx + 2).ToString() + " of " + _wizardPages.Count.ToString()+ ")";
                
        }

        private void backButton_Click(object sender, System.EventArgs e)
        {
            Control current = (Control)currentPage;
            current.Visible = false;
            int ndx = _wizardPages.IndexOf(currentPage);
            // Back on the first page leaves the wizard with the back-out result.
            if (ndx == 0)
            {
                wizardResult = wizardResult.wizardResultBackOut;
                Close();
            }
            else
            {
                currentPage = (IWizardPage)_wizardPages[ndx - 1];
                // Any earlier page is never the last one, so Next is re-enabled and Finish
                // disabled.
                nextButton.Enabled = true;
                finishButton.Enabled = false;
            }
            current = (Control)currentPage;
            current.Visible = true;
            captionLabel.Text = currentPage.HeadingLabel;
            descriptionLabel.Text = currentPage.DescriptionLabel;
            iconPictureBox.Image = currentPage.Icon;
            // ndx is the old zero-based index, which equals the one-based number of the page now
            // shown. Going back from index 2 of four pages shows "Page 2 of 4".
            this.Text = wizardTitle + " (Page " + (ndx).ToString() + " of " + _wizardPages.Count.ToString()+ ")";
        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            // Help is delegated to whichever page is current.
            currentPage.ShowHelp();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            wizardResult = wizardResult.wizardResultCancel;
            Close();
        }
        #endregion

        #region Nested type: Window wrapper
        /// <summary>
        /// Wraps the raw owner handle from Execute so ShowDialog can parent the dialog to the
        /// Visual Studio window.
        /// </summary>
        class WinWrapper : System.Windows.Forms.IWin32Window
        {
            private IntPtr _handle;
            public WinWrapper(IntPtr handle)
            {
                _handle= handle;
            }

            #region IWin32Window Members

            public System.IntPtr Handle
            {
                get
                {
                    return _handle;
                }
            }

            #endregion
        }
        #endregion
    }
}
