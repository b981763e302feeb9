namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A group level of a report.
	/// </summary>
	internal sealed class AccessGroupLevel : AccessObject
	{
		internal AccessGroupLevel( object groupLevel )
			: base( groupLevel )
		{
		}
	}
}
