/*
 * Rectangle wrapper: adds background style and OLE colour to AccessControl's position, size and
 * border, each read on every get.
 */
using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessRectangle : AccessControl
	{
		internal AccessRectangle( object control )
			: base( control )
		{
		}

		/// <summary>
		/// 0 transparent, 1 normal.
		/// </summary>
		public byte BackStyle
		{
			get { return Convert.ToByte( Get( "BackStyle" ) ); }
		}

		public int BackColor
		{
			get { return Convert.ToInt32( Get( "BackColor" ) ); }
		}
	}
}
