// Stand-in for Microsoft Access's report objects; see Application.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace Access
{
	/// <summary>
	/// An object read from an element of the database file; its attributes are its properties.
	/// </summary>
	public abstract class Node
	{
		internal Node(XElement element)
		{
			Element = element;
		}

		internal XElement Element { get; private set; }

		protected string Text(string name, string missing)
		{
			return (string)Element.Attribute(name) ?? missing;
		}

		protected int Number(string name, int missing)
		{
			XAttribute attribute = Element.Attribute(name);
			return attribute == null ? missing : XmlConvert.ToInt32(attribute.Value);
		}

		protected bool Flag(string name, bool missing)
		{
			XAttribute attribute = Element.Attribute(name);
			return attribute == null ? missing : XmlConvert.ToBoolean(attribute.Value);
		}
	}

	public class Report : Node
	{
		readonly Application application;
		readonly Dictionary<XElement, Control> controls = new Dictionary<XElement, Control>();

		internal Report(XElement element, Application application)
			: base(element)
		{
			this.application = application;
		}

		public string Name
		{
			get { return Text("Name", ""); }
		}

		public string RecordSource
		{
			get { return Text("RecordSource", ""); }
		}

		public bool HasModule
		{
			get { return Flag("HasModule", false); }
		}

		public Module Module
		{
			get { return new Module(Element.Element("Module") ?? new XElement("Module")); }
		}

		public Printer Printer
		{
			get { return new Printer(Element.Element("Printer") ?? new XElement("Printer")); }
		}

		/// <summary>
		/// Fails, as Access does, for a section the report does not have.
		/// </summary>
		[IndexerName("Section")]
		public Section this[int index]
		{
			get
			{
				// Only a section number is looked up here; Access's Section also takes a section's
				// name, which this stub does not accept.
				XElement section = Element.Elements("Section").FirstOrDefault(s => (int)s.Attribute("Index") == index);
				if (section == null)
					throw new COMException("The section number you entered is invalid.");
				return new Section(section, this);
			}
		}

		public GroupLevel GroupLevel(int index)
		{
			XElement groupLevel = Element.Elements("GroupLevel").ElementAtOrDefault(index);
			if (groupLevel == null)
				throw new COMException("The number you used to refer to the report section is invalid.");
			return new GroupLevel(groupLevel);
		}

		/// <summary>
		/// All controls of the report.
		/// </summary>
		public Controls Controls
		{
			get { return new Controls(Element.Elements("Section").Elements("Control"), this); }
		}

		public Application Application
		{
			get { return application; }
		}

		/// <summary>
		/// One object per control, so that its selection stays while the report is open.
		/// </summary>
		internal Control ControlOf(XElement element)
		{
			Control control;
			if (!controls.TryGetValue(element, out control))
				controls[element] = control = new Control(element, this);
			return control;
		}
	}

	public class Module : Node
	{
		internal Module(XElement element)
			: base(element)
		{
		}

		string[] AllLines
		{
			get { return Element.Value.Replace("\r\n", "\n").Split('\n'); }
		}

		public int CountOfLines
		{
			// An empty module counts as one line here, because splitting an empty text yields one
			// part; Access gives 0 for a module with no lines.
			get { return AllLines.Length; }
		}

		/// <summary>
		/// numLines lines from startLine (the first is 1), joined by line breaks.
		/// </summary>
		[IndexerName("Lines")]
		public string this[long startLine, long numLines]
		{
			get { return string.Join("\r\n", AllLines.Skip((int)startLine - 1).Take((int)numLines)); }
		}
	}

	/// <summary>
	/// The report's printer settings; margins and sizes in twips.
	/// </summary>
	public class Printer : Node
	{
		internal Printer(XElement element)
			: base(element)
		{
		}

		public int TopMargin
		{
			get { return Number("TopMargin", 1440); }
		}

		public int BottomMargin
		{
			get { return Number("BottomMargin", 1440); }
		}

		public int LeftMargin
		{
			get { return Number("LeftMargin", 1440); }
		}

		public int RightMargin
		{
			get { return Number("RightMargin", 1440); }
		}

		public int ItemsAcross
		{
			get { return Number("ItemsAcross", 1); }
		}

		public int ItemSizeWidth
		{
			get { return Number("ItemSizeWidth", 0); }
		}

		public bool DefaultSize
		{
			get { return Flag("DefaultSize", true); }
		}

		/// <summary>
		/// AcPrintPaperSize: 1 letter, 5 legal, 9 A4 ...
		/// </summary>
		public int PaperSize
		{
			get { return Number("PaperSize", 1); }
		}
	}

	/// <summary>
	/// This stub's group level has no properties, while Access's GroupLevel gives ControlSource,
	/// SortOrder and others.
	/// </summary>
	public class GroupLevel : Node
	{
		internal GroupLevel(XElement element)
			: base(element)
		{
		}
	}

	public class Section : Node
	{
		readonly Report report;

		internal Section(XElement element, Report report)
			: base(element)
		{
			this.report = report;
		}

		public string Name
		{
			get { return Text("Name", ""); }
		}

		/// <summary>
		/// In twips.
		/// </summary>
		public int Height
		{
			get { return Number("Height", 0); }
		}

		public int BackColor
		{
			get { return Number("BackColor", 16777215); }
		}

		public bool KeepTogether
		{
			get { return Flag("KeepTogether", false); }
		}

		public bool CanShrink
		{
			get { return Flag("CanShrink", false); }
		}

		/// <summary>
		/// 0 none, 1 before, 2 after, 3 before and after.
		/// </summary>
		public byte ForceNewPage
		{
			get { return (byte)Number("ForceNewPage", 0); }
		}

		public bool Visible
		{
			get { return Flag("Visible", true); }
		}

		public Controls Controls
		{
			get { return new Controls(Element.Elements("Control"), report); }
		}
	}

	public class Controls
	{
		readonly List<Control> controls;

		internal Controls(IEnumerable<XElement> controls, Report report)
		{
			this.controls = controls.Select(report.ControlOf).ToList();
		}

		internal List<Control> All
		{
			get { return controls; }
		}

		public int Count
		{
			get { return controls.Count; }
		}

		public Control this[int index]
		{
			get { return controls[index]; }
		}
	}

	/// <summary>
	/// A control of any type; positions and sizes in twips, colours as OLE colours.
	/// </summary>
	public class Control : Node
	{
		readonly Report report;

		internal Control(XElement element, Report report)
			: base(element)
		{
			this.report = report;
		}

		/// <summary>
		/// 100 label, 101 rectangle, 102 line, 103 image, 109 text box, 112 subreport, 118 page
		/// break ...
		/// </summary>
		public byte ControlType
		{
			get { return (byte)Number("ControlType", 0); }
		}

		public string Name
		{
			get { return Text("Name", ""); }
		}

		public int Left
		{
			get { return Number("Left", 0); }
		}

		public int Top
		{
			get { return Number("Top", 0); }
		}

		public int Width
		{
			get { return Number("Width", 0); }
		}

		public int Height
		{
			get { return Number("Height", 0); }
		}

		public bool Visible
		{
			get { return Flag("Visible", true); }
		}

		public string Tag
		{
			get { return Text("Tag", ""); }
		}

		public byte BorderStyle
		{
			get { return (byte)Number("BorderStyle", 0); }
		}

		public byte BorderWidth
		{
			get { return (byte)Number("BorderWidth", 0); }
		}

		public int BorderColor
		{
			get { return Number("BorderColor", 0); }
		}

		public byte SpecialEffect
		{
			get { return (byte)Number("SpecialEffect", 0); }
		}

		public byte BackStyle
		{
			get { return (byte)Number("BackStyle", 0); }
		}

		public int BackColor
		{
			get { return Number("BackColor", 16777215); }
		}

		public int ForeColor
		{
			get { return Number("ForeColor", 0); }
		}

		public byte TextAlign
		{
			get { return (byte)Number("TextAlign", 0); }
		}

		public string FontName
		{
			get { return Text("FontName", "Arial"); }
		}

		public short FontSize
		{
			get { return (short)Number("FontSize", 10); }
		}

		public short FontWeight
		{
			get { return (short)Number("FontWeight", 400); }
		}

		public bool FontItalic
		{
			get { return Flag("FontItalic", false); }
		}

		public bool FontUnderline
		{
			get { return Flag("FontUnderline", false); }
		}

		public string Caption
		{
			// Every property of this class answers for every control type, falling back to a
			// default; Access raises an error when the control's type lacks the property, such as
			// Caption on a text box.
			get { return Text("Caption", ""); }
		}

		public string ControlSource
		{
			get { return Text("ControlSource", ""); }
		}

		public byte RunningSum
		{
			get { return (byte)Number("RunningSum", 0); }
		}

		public string SourceObject
		{
			get { return Text("SourceObject", ""); }
		}

		/// <summary>
		/// The full path of a linked picture's file.
		/// </summary>
		public string Picture
		{
			get
			{
				string picture = Text("Picture", "");
				return PictureType == 1 ? Path.Combine(report.Application.DatabaseFolder, picture) : picture;
			}
		}

		/// <summary>
		/// 0 embedded, 1 linked.
		/// </summary>
		public byte PictureType
		{
			get { return (byte)Number("PictureType", 0); }
		}

		public byte SizeMode
		{
			get { return (byte)Number("SizeMode", 0); }
		}

		public byte PictureAlignment
		{
			get { return (byte)Number("PictureAlignment", 2); }
		}

		/// <summary>
		/// Whether the control is selected in design view.
		/// </summary>
		public bool InSelection { get; set; }

		/// <summary>
		/// The report that holds the control.
		/// </summary>
		public Report Parent
		{
			get { return report; }
		}

		public Application Application
		{
			get { return report.Application; }
		}

		/// <summary>
		/// The embedded picture, or null.
		/// </summary>
		internal Image PictureData
		{
			get
			{
				string data = Text("PictureData", null);
				return data == null ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(data)));
			}
		}
	}
}
