using System;
using System.Runtime.InteropServices;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// Base of the wrappers: holds an Access automation object and releases it on Dispose.
	/// </summary>
	internal abstract class AccessObject : IDisposable
	{
		private object _accessObject;

		protected AccessObject( object accessObject )
		{
			_accessObject = accessObject;
		}

		/// <summary>
		/// The wrapped Access object.
		/// </summary>
		internal object Raw
		{
			get { return _accessObject; }
		}

		/// <summary>
		/// Reads a property of the wrapped object under its Access name.
		/// </summary>
		protected object Get( string propertyName )
		{
			return AccessHelper.GetProperty( _accessObject, propertyName );
		}

		public virtual void Dispose()
		{
			if ( _accessObject != null && Marshal.IsComObject( _accessObject ) )
			{
				Marshal.ReleaseComObject( _accessObject );
			}
			_accessObject = null;
		}
	}
}
