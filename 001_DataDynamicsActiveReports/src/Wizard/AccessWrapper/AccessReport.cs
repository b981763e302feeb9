namespace DataDynamics.ActiveReports.Wizard.AccessWrapper
{
	/// <summary>
	/// A report open in design view.
	/// </summary>
	internal sealed class AccessReport : AccessObject
	{
		internal AccessReport( object report )
			: base( report )
		{
		}

		public string RecordSource
		{
			get { return (string)Get( "RecordSource" ); }
		}

		public bool HasModule()
		{
			return (bool)Get( "HasModule" );
		}

		/// <summary>
		/// The report's code module, as Access gives it.
		/// </summary>
		public object Module()
		{
			return Get( "Module" );
		}

		public AccessPrinter OpenPrinter()
		{
			return new AccessPrinter( Get( "Printer" ) );
		}

		/// <summary>
		/// Throws AccessWrapperException for a section the report does not have.
		/// </summary>
		public AccessSection OpenSection( SectionIndex sectionIndex )
		{
			return new AccessSection( AccessHelper.GetProperty( Raw, "Section", new object[] { sectionIndex.OrdinalIndex } ) );
		}

		/// <summary>
		/// Throws AccessWrapperException for a group level the report does not have.
		/// </summary>
		public AccessGroupLevel OpenGroupLevel( int groupLevel )
		{
			return new AccessGroupLevel( AccessHelper.CallMethod( Raw, "GroupLevel", new object[] { groupLevel } ) );
		}
	}
}
