using System.IO;
using Microsoft.VisualBasic;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// Access with one database open, started through its automation object.
	/// </summary>
	internal sealed class AccessApplication : AccessObject
	{
		// Access's AcView, AcObjectType and AcCloseSave codes
		private const int acViewDesign = 1;
		private const int acReport = 3;
		private const int acSaveNo = 2;

		private AccessApplication( object application )
			: base( application )
		{
		}

		/// <summary>
		/// Starts Access and opens the database; Access quits again when the database can't be
		/// opened.
		/// </summary>
		public static AccessApplication OpenDatabase( FileInfo databaseFile )
		{
			object application = Interaction.CreateObject( "Access.Application", "" );
			try
			{
				AccessHelper.CallMethod( application, "OpenCurrentDatabase", new object[] { databaseFile.FullName } );
			}
			catch
			{
				AccessHelper.CallMethod( application, "Quit" );
				throw;
			}
			return new AccessApplication( application );
		}

		/// <summary>
		/// The names of all reports in the database.
		/// </summary>
		public string[] GetReportList()
		{
			object reports = AccessHelper.GetProperty( Get( "CurrentProject" ), "AllReports" );
			string[] names = new string[ (int)AccessHelper.GetProperty( reports, "Count" ) ];
			for ( int i = 0; i < names.Length; i++ )
			{
				object report = AccessHelper.GetProperty( reports, "Item", new object[] { i } );
				names[i] = (string)AccessHelper.GetProperty( report, "Name" );
			}
			return names;
		}

		/// <summary>
		/// Opens the report in design view.
		/// </summary>
		public AccessReport OpenReport( string reportName )
		{
			AccessHelper.CallMethod( Get( "DoCmd" ), "OpenReport", new object[] { reportName, acViewDesign } );
			return new AccessReport( AccessHelper.GetProperty( Get( "Reports" ), "Item", new object[] { reportName } ) );
		}

		/// <summary>
		/// Closes the report without saving it.
		/// </summary>
		public void CloseReport( string reportName )
		{
			AccessHelper.CallMethod( Get( "DoCmd" ), "Close", new object[] { acReport, reportName, acSaveNo } );
		}

		/// <summary>
		/// Closes the database and quits Access.
		/// </summary>
		public override void Dispose()
		{
			if ( Raw != null )
			{
				AccessHelper.CallMethod( Raw, "CloseCurrentDatabase" );
				AccessHelper.CallMethod( Raw, "Quit" );
			}
			base.Dispose();
		}
	}
}
