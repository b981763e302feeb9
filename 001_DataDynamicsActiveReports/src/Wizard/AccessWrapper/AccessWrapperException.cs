using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A failure of Access automation: a property, method or object that Access does not give.
	/// </summary>
	[Serializable()]
	internal class AccessWrapperException : AccessImportException
	{
		internal AccessWrapperException( string message )
			: base( message )
		{
		}
		internal AccessWrapperException( string message, Exception innerException )
			: base( message, innerException )
		{
		}
		protected AccessWrapperException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
