/*
 * Label wrapper: adds the caption to the text control's font, colour and alignment.
 */
namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessLabel : AccessTextControl
	{
		internal AccessLabel( object control )
			: base( control )
		{
		}

		public string Caption
		{
			get { return (string)Get( "Caption" ); }
		}
	}
}
