/*
 * Line wrapper: position, size and border come from AccessControl.
 */
namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessLine : AccessControl
	{
		internal AccessLine( object control )
			: base( control )
		{
		}
	}
}
