// Stand-in for Visual Studio's web site interop assembly (VsWebSite), which no registry serves:
// the members that the wizards of 001 use.
namespace VsWebSite
{
	/// <summary>
	/// The automation object of a web site project.
	/// </summary>
	public interface VSWebSite
	{
		AssemblyReferences References { get; }
	}

	public interface AssemblyReferences
	{
		/// <summary>Adds a reference to the assembly at the path</summary>
		void AddFromFile(string strPath);
	}
}
