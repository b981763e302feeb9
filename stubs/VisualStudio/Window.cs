// Part of the Visual Studio stand-in (see VisualStudio.cs): windows, the text editor's documents
// and the designer. No window is shown: a text view edits the file's text in memory until it is
// saved, a designer view holds a new report in a .NET designer host.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using DataDynamics.ActiveReports;

namespace VisualStudioStandIn
{
	sealed class Window
	{
		readonly TextBuffer text;
		readonly Designer designer;

		internal Window(TextBuffer text, Designer designer)
		{
			this.text = text;
			this.designer = designer;
		}

		/// <summary>
		/// The stand-in has no windows of the system; wizards parented to it have no owner.
		/// </summary>
		public IntPtr HWnd
		{
			get { return IntPtr.Zero; }
		}

		public EnvDTE.Document Document
		{
			get { return text == null ? null : ComProxy.For<EnvDTE.Document>(new Document(text)); }
		}

		/// <summary>
		/// The designer host of a designer view.
		/// </summary>
		public object Object
		{
			get { return designer == null ? null : designer.Host; }
		}

		/// <summary>
		/// Nothing is shown, so there is nothing to bring to the front.
		/// </summary>
		public void Activate()
		{
		}

		public void Close(EnvDTE.vsSaveChanges SaveChanges)
		{
			bool save = SaveChanges == EnvDTE.vsSaveChanges.vsSaveChangesYes;
			if (text != null && save)
				text.Save();
			if (designer != null)
				designer.Close(save);
		}
	}

	sealed class Document
	{
		readonly TextBuffer text;

		internal Document(TextBuffer text)
		{
			this.text = text;
		}

		public object Object(string ModelKind)
		{
			if (ModelKind != "TextDocument")
				throw new NotSupportedException("The Visual Studio stand-in has no document model " + ModelKind + ".");
			return ComProxy.For<EnvDTE.TextDocument>(new TextDocument(text));
		}
	}

	/// <summary>
	/// The designer on a new report. Closing it with save writes each section and control of the
	/// report, with their properties, into the item's file, as comment lines at its end.
	/// </summary>
	sealed class Designer
	{
		const string Marker = " Report layout, as saved by the designer:";

		readonly string file;
		readonly DesignSurface surface = new DesignSurface(typeof(ActiveReport));

		internal Designer(string file)
		{
			this.file = file;
		}

		internal IDesignerHost Host
		{
			get { return (IDesignerHost)surface.GetService(typeof(IDesignerHost)); }
		}

		internal void Close(bool save)
		{
			if (save)
			{
				string comment = file.EndsWith(".vb", StringComparison.OrdinalIgnoreCase) ? "'" : "//";
				string code = File.ReadAllText(file);
				int layout = code.IndexOf(comment + Marker, StringComparison.Ordinal);
				var text = new StringBuilder(layout < 0 ? code.TrimEnd() + Environment.NewLine : code.Substring(0, layout));
				text.AppendLine(comment + Marker);
				Write(text, comment + " ", Host.RootComponent);
				File.WriteAllText(file, text.ToString());
			}
			surface.Dispose();
		}

		static void Write(StringBuilder text, string indent, object component)
		{
			ISite site = ((IComponent)component).Site;
			string name = site != null ? site.Name : (string)TypeDescriptor.GetProperties(component)["Name"].GetValue(component);
			text.AppendLine((indent + component.GetType().Name + " " + name).TrimEnd());
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component.GetType());
			foreach (PropertyDescriptor property in properties)
			{
				if (property.SerializationVisibility == DesignerSerializationVisibility.Visible && property.Name != "Name")
					WriteValue(text, indent + "  ", property.Name, property, property.GetValue(component));
			}
			foreach (PropertyDescriptor property in properties)
			{
				if (property.SerializationVisibility == DesignerSerializationVisibility.Content)
				{
					foreach (object child in (IEnumerable)property.GetValue(component))
						Write(text, indent + "  ", child);
				}
			}
		}

		static void WriteValue(StringBuilder text, string indent, string name, PropertyDescriptor property, object value)
		{
			if (value != null && property.Converter is ExpandableObjectConverter)
			{
				foreach (PropertyDescriptor part in TypeDescriptor.GetProperties(value))
					WriteValue(text, indent, name + "." + part.Name, part, part.GetValue(value));
				return;
			}
			string shown = value == null ? "" : TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
			text.AppendLine(indent + name + " = " + shown.Replace("\r\n", "\\n").Replace("\n", "\\n"));
		}
	}
}
