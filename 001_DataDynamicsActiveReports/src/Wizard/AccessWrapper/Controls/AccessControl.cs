using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	/// <summary>
	/// Base of the control wrappers: what every control has. Positions and sizes are in twips,
	/// colours are OLE colours and styles are Access's codes.
	/// </summary>
	internal abstract class AccessControl : AccessObject
	{
		protected AccessControl( object control )
			: base( control )
		{
		}

		public string Name
		{
			get { return (string)Get( "Name" ); }
		}

		public int Left
		{
			get { return Convert.ToInt32( Get( "Left" ) ); }
		}

		public int Top
		{
			get { return Convert.ToInt32( Get( "Top" ) ); }
		}

		public int Width
		{
			get { return Convert.ToInt32( Get( "Width" ) ); }
		}

		public int Height
		{
			get { return Convert.ToInt32( Get( "Height" ) ); }
		}

		public bool Visible
		{
			get { return (bool)Get( "Visible" ); }
		}

		public string Tag
		{
			get { return (string)Get( "Tag" ); }
		}

		public byte BorderStyle
		{
			get { return Convert.ToByte( Get( "BorderStyle" ) ); }
		}

		public byte BorderWidth
		{
			get { return Convert.ToByte( Get( "BorderWidth" ) ); }
		}

		public int BorderColor
		{
			get { return Convert.ToInt32( Get( "BorderColor" ) ); }
		}

		public byte SpecialEffect
		{
			get { return Convert.ToByte( Get( "SpecialEffect" ) ); }
		}
	}
}
