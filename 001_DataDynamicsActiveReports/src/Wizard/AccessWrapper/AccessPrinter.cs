/*
 * Reads a report's printer settings from Access on every get, with nothing cached, and converts
 * each value to int or bool; margins and the column width stay in twips, 1440 to the inch.
 */
using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A report's printer settings; margins and sizes in twips.
	/// </summary>
	internal sealed class AccessPrinter : AccessObject
	{
		internal AccessPrinter( object printer )
			: base( printer )
		{
		}

		public int TopMargin
		{
			get { return Convert.ToInt32( Get( "TopMargin" ) ); }
		}

		public int BottomMargin
		{
			get { return Convert.ToInt32( Get( "BottomMargin" ) ); }
		}

		public int LeftMargin
		{
			get { return Convert.ToInt32( Get( "LeftMargin" ) ); }
		}

		public int RightMargin
		{
			get { return Convert.ToInt32( Get( "RightMargin" ) ); }
		}

		public int ColumnCount
		{
			// Access's ItemsAcross, the number of columns across the page.
			get { return Convert.ToInt32( Get( "ItemsAcross" ) ); }
		}

		public int ColumnWidth
		{
			get { return Convert.ToInt32( Get( "ItemSizeWidth" ) ); }
		}

		public bool IsDefaultSize
		{
			// An unboxing cast, so it throws unless Access returns a boolean.
			get { return (bool)Get( "DefaultSize" ); }
		}

		/// <summary>
		/// Access's paper size code (AcPrintPaperSize).
		/// </summary>
		public int PaperSize
		{
			get { return Convert.ToInt32( Get( "PaperSize" ) ); }
		}
	}
}
