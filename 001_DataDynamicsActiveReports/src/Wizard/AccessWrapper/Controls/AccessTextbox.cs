using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	internal sealed class AccessTextbox : AccessTextControl
	{
		internal AccessTextbox( object control )
			: base( control )
		{
		}

		/// <summary>
		/// A field name, or an expression that starts with "=".
		/// </summary>
		public string ControlSource
		{
			get { return (string)Get( "ControlSource" ); }
		}

		/// <summary>
		/// 0 no, 1 over group, 2 over all.
		/// </summary>
		public byte RunningSum
		{
			get { return Convert.ToByte( Get( "RunningSum" ) ); }
		}
	}
}
