/*
 * Reads a section's Access Controls collection once, at construction, walking it by index and
 * wrapping each control in the wrapper class for its ControlType code. The wrappers are kept in
 * Access's order and handed out as plain objects through GetEnumerator, so callers test or cast
 * their type.
 */
using System;
using System.Collections;
using DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// The controls of a section, each in the wrapper for its Access control type; types without
	/// a wrapper are left out.
	/// </summary>
	internal sealed class AccessControlCollection : IEnumerable
	{
		/// <summary>
		/// Controls of an unlisted type leave no entry, so a position here can differ from the
		/// control's Access index.
		/// </summary>
		private readonly ArrayList _controls = new ArrayList();

		internal AccessControlCollection( object controls )
		{
			int count = (int)AccessHelper.GetProperty( controls, "Count" );
			for ( int i = 0; i < count; i++ )
			{
				object control = AccessHelper.GetProperty( controls, "Item", new object[] { i } );
				// Convert.ToInt32 accepts whatever numeric type Access returns before the cast to
				// ControlID; a code with no case falls through the switch and is skipped.
				switch ( (ControlID)Convert.ToInt32( AccessHelper.GetProperty( control, "ControlType" ) ) )
				{
					case ControlID.Label:
						_controls.Add( new AccessLabel( control ) );
						break;
					case ControlID.Rectangle:
						_controls.Add( new AccessRectangle( control ) );
						break;
					case ControlID.Line:
						_controls.Add( new AccessLine( control ) );
						break;
					// Every Image control gets AccessEmbeddedImage, whether its picture is
					// embedded or linked.
					case ControlID.Image:
						_controls.Add( new AccessEmbeddedImage( control ) );
						break;
					case ControlID.TextBox:
						_controls.Add( new AccessTextbox( control ) );
						break;
					case ControlID.Subform:
						_controls.Add( new AccessSubreport( control ) );
						break;
					case ControlID.PageBreak:
						_controls.Add( new AccessPagebreak( control ) );
						break;
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}
}
