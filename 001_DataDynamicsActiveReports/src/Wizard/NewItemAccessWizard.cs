using System;
using System.IO;
using DataDynamics.ActiveReports.ItemWizard;
using EnvDTE;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// Wizard that imports reports from an Access database.
	/// </summary>
	[Guid("D5695F55-877F-45d3-A157-33F4FCA7000F")]
	[ProgId("ActiveReport.Wizard.NewItemAccess.VS2005")]
	public class NewItemAccessWizard : DataDynamics.ActiveReports.ItemWizard.WizardLibrary
	{
		#region Fields
        private string[] selectedReports;
        private FileInfo databaseFile;
		#endregion

		/// <summary>
		/// Next stays disabled until a page enables it, so the user cannot advance before choosing
		/// a database.
		/// </summary>
		public NewItemAccessWizard()
		{
			// Set this off for Access.
			NextButton.Enabled = false;
		}
		/// <summary>
		/// Override Execute to set some information and add pages.
		/// </summary>
		/// <remarks>
		/// Calling this method loads all page and controls the wizard flow
		/// from this point.
		/// </remarks>
		public override void Execute(object Application, IntPtr hwndOwner, ref object[] ContextParams, ref object[] CustomParams, ref wizardResult retval)
		{
			// The pages are added in order: page one runs before page two. They must be added
			// before base.Execute, which shows them and drives the flow.
			Title = Resources.AccessTitle;
			AddPage( new AccessPageOne() );
			AddPage( new AccessPageTwo() );
			base.Execute(Application, hwndOwner, ref ContextParams, ref CustomParams, ref retval);
		}

		
		#region Properties
		/// <summary>
		/// Report names chosen in the wizard. This is null until a page sets it.
		/// </summary>
		public string[] SelectedReports
		{
			get
			{
				return selectedReports;
			}
			set
			{
				if ( value != selectedReports )
				{
					selectedReports = value;
				}
			}
		}
		/// <summary>
		/// The Access database chosen in the wizard. This is null until it is set.
		/// </summary>
		public FileInfo DatabaseFile
		{
			get
			{
				return databaseFile;
			}
			set
			{
				if ( value != databaseFile )
				{
					databaseFile = value;
				}
			}
		}
		#endregion
	}
}
