/*
 * Wraps one report section and reads its size and print flags from Access on every get.
 * OpenControlCollection reads the section's controls anew on each call.
 */
using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A section of a report; its height in twips.
	/// </summary>
	internal sealed class AccessSection : AccessObject
	{
		internal AccessSection( object section )
			: base( section )
		{
		}

		public string Name
		{
			get { return (string)Get( "Name" ); }
		}

		public int Height
		{
			get { return Convert.ToInt32( Get( "Height" ) ); }
		}

		public int BackColor
		{
			get { return Convert.ToInt32( Get( "BackColor" ) ); }
		}

		public bool KeepTogether
		{
			get { return (bool)Get( "KeepTogether" ); }
		}

		public bool CanShrink
		{
			get { return (bool)Get( "CanShrink" ); }
		}

		public byte ForceNewPage
		{
			// Access's ForceNewPage code, passed on as a byte without interpretation.
			get { return Convert.ToByte( Get( "ForceNewPage" ) ); }
		}

		public bool Visible
		{
			get { return (bool)Get( "Visible" ); }
		}

		public AccessControlCollection OpenControlCollection()
		{
			return new AccessControlCollection( Get( "Controls" ) );
		}
	}
}
