using System;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls
{
	/// <summary>
	/// An image control, with its picture embedded or linked to a file.
	/// </summary>
	internal sealed class AccessEmbeddedImage : AccessControl, IAccessImage
	{
		internal AccessEmbeddedImage( object control )
			: base( control )
		{
		}

		public byte SizeMode
		{
			get { return Convert.ToByte( Get( "SizeMode" ) ); }
		}

		/// <summary>
		/// The file of a linked picture.
		/// </summary>
		public string Picture
		{
			get { return (string)Get( "Picture" ); }
		}

		/// <summary>
		/// 0 embedded, 1 linked.
		/// </summary>
		public byte PictureType
		{
			get { return Convert.ToByte( Get( "PictureType" ) ); }
		}

		public byte PictureAlignment
		{
			get { return Convert.ToByte( Get( "PictureAlignment" ) ); }
		}

		/// <summary>
		/// The Access object that holds the control.
		/// </summary>
		public object Parent
		{
			get { return Get( "Parent" ); }
		}

		/// <summary>
		/// The Access application.
		/// </summary>
		public object Application
		{
			get { return Get( "Application" ); }
		}

		/// <summary>
		/// Whether the control is selected in design view.
		/// </summary>
		public bool InSelection
		{
			get { return (bool)Get( "InSelection" ); }
			set { AccessHelper.SetProperty( Raw, "InSelection", value ); }
		}
	}
}
