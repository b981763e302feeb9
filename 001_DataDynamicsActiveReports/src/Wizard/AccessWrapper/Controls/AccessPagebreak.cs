/*
 * Page break wrapper; only AccessControl's common properties apply.
 */
namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessPagebreak : AccessControl
	{
		internal AccessPagebreak( object control )
			: base( control )
		{
		}
	}
}
