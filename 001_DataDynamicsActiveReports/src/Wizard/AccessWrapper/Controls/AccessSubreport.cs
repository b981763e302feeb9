namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessSubreport : AccessControl
	{
		internal AccessSubreport( object control )
			: base( control )
		{
		}

		/// <summary>
		/// The report shown, e.g. "Report.Orders".
		/// </summary>
		public string SourceObjectName
		{
			get { return (string)Get( "SourceObject" ); }
		}
	}
}
