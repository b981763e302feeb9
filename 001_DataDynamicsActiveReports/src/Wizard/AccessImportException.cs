/*
 * Gives import failures an exception type of their own, carrying a message and optionally an inner
 * cause.
 */
using System;
using System.Runtime.Serialization;

namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// Exception that occurs during Access import.
	/// </summary>
	[Serializable()]
	internal class AccessImportException : Exception
	{
		internal AccessImportException( string message )
			: this( message, null )
		{
		}
		internal AccessImportException( string message, Exception innerException )
			: base( message, innerException )
		{
		}
		/// <summary>
		/// This constructor is needed to deserialize the exception, as the Serializable attribute
		/// requires.
		/// </summary>
		protected AccessImportException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
