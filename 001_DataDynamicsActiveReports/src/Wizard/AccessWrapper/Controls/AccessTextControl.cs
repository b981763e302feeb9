using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	/// <summary>
	/// Base of the controls that show text: their background, colour, font and alignment.
	/// </summary>
	internal abstract class AccessTextControl : AccessControl
	{
		protected AccessTextControl( object control )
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

		public int ForeColor
		{
			get { return Convert.ToInt32( Get( "ForeColor" ) ); }
		}

		/// <summary>
		/// 0 general, 1 left, 2 centre, 3 right.
		/// </summary>
		public byte TextAlign
		{
			get { return Convert.ToByte( Get( "TextAlign" ) ); }
		}

		public string FontName
		{
			get { return (string)Get( "FontName" ); }
		}

		public short FontSize
		{
			get { return Convert.ToInt16( Get( "FontSize" ) ); }
		}

		/// <summary>
		/// Access's weight (100 to 900) for a semi-bold or heavier font, 0 for a regular one.
		/// </summary>
		public short FontWeight
		{
			get
			{
				short weight = Convert.ToInt16( Get( "FontWeight" ) );
				return weight >= 600 ? weight : (short)0;
			}
		}

		public bool FontItalic
		{
			get { return (bool)Get( "FontItalic" ); }
		}

		public bool FontUnderline
		{
			get { return (bool)Get( "FontUnderline" ); }
		}
	}
}
