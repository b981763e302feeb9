// Part of the Visual Studio stand-in (see VisualStudio.cs): a project, its items, properties,
// code model and references.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VisualStudioStandIn
{
	/// <summary>
	/// A project in a folder; its items are files of that folder.
	/// </summary>
	public sealed class Project
	{
		const string WebSiteKind = "{E24C65DC-7377-472B-9ABA-BC803B73C61A}";

		readonly List<Item> items = new List<Item>();
		readonly List<string> references = new List<string>();

		internal Project(VisualStudio visualStudio, string folder, string name, string kind, string language)
		{
			VisualStudio = visualStudio;
			Folder = folder;
			Name = name;
			Kind = kind;
			Proxy = ComProxy.For<EnvDTE.Project>(this);
			ProjectItems = ComProxy.For<EnvDTE.ProjectItems>(new Items(this));
			Properties = ComProxy.For<EnvDTE.Properties>(new Properties(new Dictionary<string, object> { { "DefaultNamespace", name.Replace(" ", "") } }));
			CodeModel = ComProxy.For<EnvDTE.CodeModel>(new CodeModel(language));
			Object = kind == WebSiteKind ? (object)new WebSite(references) : ComProxy.For<VSLangProj.VSProject>(new VSProject(references));
		}

		internal VisualStudio VisualStudio { get; private set; }

		/// <summary>
		/// The project as its automation interface.
		/// </summary>
		public EnvDTE.Project Proxy { get; private set; }

		public string Folder { get; private set; }

		/// <summary>
		/// The project's items, in the order they were added.
		/// </summary>
		public IEnumerable<string> ItemFiles
		{
			get { return items.Select(i => i.File); }
		}

		/// <summary>
		/// The assemblies the project references.
		/// </summary>
		public IEnumerable<string> References
		{
			get { return references; }
		}

		internal List<Item> ItemList
		{
			get { return items; }
		}

		public string Name { get; private set; }

		public string Kind { get; private set; }

		/// <summary>
		/// VSProject, or VSWebSite for a web site.
		/// </summary>
		public object Object { get; private set; }

		public EnvDTE.ProjectItems ProjectItems { get; private set; }

		public EnvDTE.Properties Properties { get; private set; }

		public EnvDTE.CodeModel CodeModel { get; private set; }
	}

	sealed class Items
	{
		readonly Project project;

		internal Items(Project project)
		{
			this.project = project;
		}

		/// <summary>
		/// The item of the name, or at the position (from 1).
		/// </summary>
		public EnvDTE.ProjectItem Item(object index)
		{
			Item item = index is string
				? project.ItemList.FirstOrDefault(i => i.Name == (string)index)
				: project.ItemList.ElementAtOrDefault(Convert.ToInt32(index) - 1);
			if (item == null)
				throw new ArgumentException("The project has no item " + index + ".");
			return item.Proxy;
		}

		/// <summary>
		/// Adds an existing file to the project.
		/// </summary>
		public EnvDTE.ProjectItem AddFromFile(string FileName)
		{
			string file = VisualStudio.LocalPath(FileName);
			if (!System.IO.File.Exists(file))
				throw new FileNotFoundException("The file to add to the project does not exist.", file);
			Item item = project.ItemList.FirstOrDefault(i => i.File == file);
			if (item == null)
				project.ItemList.Add(item = new Item(project, file));
			return item.Proxy;
		}
	}

	/// <summary>
	/// A project item: a file of the project.
	/// </summary>
	sealed class Item
	{
		readonly Project project;
		TextBuffer text;

		internal Item(Project project, string file)
		{
			this.project = project;
			File = file;
			Proxy = ComProxy.For<EnvDTE.ProjectItem>(this);
		}

		internal string File { get; private set; }

		internal EnvDTE.ProjectItem Proxy { get; private set; }

		public string Name
		{
			get { return Path.GetFileName(File); }
		}

		public string get_FileNames(short index)
		{
			return VisualStudio.WindowsPath(File);
		}

		public EnvDTE.Project ContainingProject
		{
			get { return project.Proxy; }
		}

		public EnvDTE.DTE DTE
		{
			get { return project.VisualStudio.Dte; }
		}

		/// <summary>
		/// Removes the item from the project and its file from the disk.
		/// </summary>
		public void Delete()
		{
			project.ItemList.Remove(this);
			System.IO.File.Delete(File);
			if (text != null)
				project.VisualStudio.OpenDocuments.Remove(text);
		}

		/// <summary>
		/// Opens the code in a text view, or the designer on a new report.
		/// </summary>
		public EnvDTE.Window Open(string ViewKind)
		{
			if (ViewKind == EnvDTE.Constants.vsViewKindDesigner)
				return ComProxy.For<EnvDTE.Window>(new Window(null, new Designer(File)));
			if (ViewKind != EnvDTE.Constants.vsViewKindTextView && ViewKind != EnvDTE.Constants.vsViewKindCode)
				throw new NotSupportedException("The Visual Studio stand-in has no view " + ViewKind + ".");
			if (text == null || !project.VisualStudio.OpenDocuments.Contains(text))
			{
				text = new TextBuffer(File);
				project.VisualStudio.OpenDocuments.Add(text);
			}
			return ComProxy.For<EnvDTE.Window>(new Window(text, null));
		}

		/// <summary>
		/// Saves the item's open document.
		/// </summary>
		public void Save(string FileName)
		{
			if (text != null)
				text.Save();
		}
	}

	sealed class Properties
	{
		readonly Dictionary<string, object> values;

		internal Properties(Dictionary<string, object> values)
		{
			this.values = values;
		}

		public EnvDTE.Property Item(object index)
		{
			object value;
			if (!values.TryGetValue((string)index, out value))
				throw new ArgumentException("The project has no property " + index + ".");
			return ComProxy.For<EnvDTE.Property>(new Property(value));
		}
	}

	sealed class Property
	{
		internal Property(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }
	}

	sealed class CodeModel
	{
		internal CodeModel(string language)
		{
			Language = language;
		}

		/// <summary>
		/// The code-model language GUID (CodeModelLanguageConstants).
		/// </summary>
		public string Language { get; private set; }
	}

	/// <summary>
	/// The automation object of a Windows project, with its references.
	/// </summary>
	sealed class VSProject
	{
		readonly List<string> references;

		internal VSProject(List<string> references)
		{
			this.references = references;
			References = ComProxy.For<VSLangProj.References>(this);
		}

		public VSLangProj.References References { get; private set; }

		/// <summary>
		/// Adds a reference; one that is there already fails, as in Visual Studio.
		/// </summary>
		public VSLangProj.Reference Add(string bstrPath)
		{
			AddReference(references, bstrPath);
			return null;
		}

		internal static void AddReference(List<string> references, string path)
		{
			string file = VisualStudio.LocalPath(path);
			if (references.Contains(file))
				throw new InvalidOperationException("A reference to " + Path.GetFileName(file) + " could not be added: the project has it already.");
			references.Add(file);
		}
	}

	/// <summary>
	/// The automation object of a web site, with its references.
	/// </summary>
	sealed class WebSite : VsWebSite.VSWebSite, VsWebSite.AssemblyReferences
	{
		readonly List<string> references;

		internal WebSite(List<string> references)
		{
			this.references = references;
		}

		public VsWebSite.AssemblyReferences References
		{
			get { return this; }
		}

		public void AddFromFile(string strPath)
		{
			VSProject.AddReference(references, strPath);
		}
	}
}
