// Stand-in for the report engine's object model (ActiveReports6.dll). The engine is installed on
// its own and can't be had here. These are plain components with only the members that the Access
// import (ReportGenerator) uses, and a root designer so that a designer host can hold a report.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// A report: a page header, a detail and a page footer when new.
	/// </summary>
	[Designer(typeof(ReportDesigner), typeof(IRootDesigner))]
	public class ActiveReport : Component
	{
		readonly Sections sections = new Sections();
		readonly PageSettings pageSettings = new PageSettings();

		public ActiveReport()
		{
			sections.Add(new PageHeader());
			sections.Add(new Detail());
			sections.Add(new PageFooter());
			PrintWidth = 6.5f;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Sections Sections
		{
			get { return sections; }
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public PageSettings PageSettings
		{
			get { return pageSettings; }
		}

		/// <summary>Width of the printed area, in inches</summary>
		public float PrintWidth { get; set; }

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public object DataSource { get; set; }

		public string Script { get; set; }
	}

	/// <summary>
	/// The sections of a report, in print order: report header, page header, group headers from
	/// the outermost, detail, group footers from the innermost, page footer, report footer.
	/// </summary>
	public class Sections : Collection<Section>
	{
		/// <summary>Adds a report header before and a report footer after all other sections</summary>
		public void InsertReportHF()
		{
			Insert(0, new ReportHeader());
			Add(new ReportFooter());
		}

		/// <summary>Adds the next group, inside the existing ones: GroupHeader&lt;n&gt; right before the
		/// detail and GroupFooter&lt;n&gt; right after it</summary>
		public void InsertGroupHF()
		{
			int group = 1;
			int detail = 0;
			for (int i = 0; i < Count; i++)
			{
				if (this[i] is GroupHeader)
					group++;
				if (this[i] is Detail)
					detail = i;
			}
			Insert(detail + 1, new GroupFooter { Name = "GroupFooter" + group });
			Insert(detail, new GroupHeader { Name = "GroupHeader" + group });
		}
	}

	public abstract class Section : Component
	{
		readonly Collection<ARControl> controls = new Collection<ARControl>();

		protected Section()
		{
			Name = GetType().Name;
			Height = 0.25f;
			BackColor = Color.Transparent;
			CanGrow = true;
			Visible = true;
		}

		public string Name { get; set; }

		/// <summary>In inches</summary>
		public float Height { get; set; }

		public Color BackColor { get; set; }

		public bool CanGrow { get; set; }

		public bool CanShrink { get; set; }

		public bool KeepTogether { get; set; }

		public NewPage NewPage { get; set; }

		public bool Visible { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<ARControl> Controls
		{
			get { return controls; }
		}
	}

	public class Detail : Section
	{
		public Detail()
		{
			ColumnCount = 1;
		}

		public int ColumnCount { get; set; }
	}

	public class ReportHeader : Section
	{
	}

	public class ReportFooter : Section
	{
	}

	public class PageHeader : Section
	{
	}

	public class PageFooter : Section
	{
	}

	public class GroupHeader : Section
	{
		public GroupKeepTogether GroupKeepTogether { get; set; }
	}

	public class GroupFooter : Section
	{
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PageSettings
	{
		readonly Margins margins = new Margins();

		public Margins Margins
		{
			get { return margins; }
		}

		/// <summary>In inches; 0 for the printer's default</summary>
		public float PaperHeight { get; set; }

		public float PaperWidth { get; set; }
	}

	/// <summary>In inches</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Margins
	{
		public Margins()
		{
			Top = Bottom = Left = Right = 1f;
		}

		public float Top { get; set; }

		public float Bottom { get; set; }

		public float Left { get; set; }

		public float Right { get; set; }
	}

	/// <summary>
	/// Root designer of a report in a designer host; it has no view of its own.
	/// </summary>
	public class ReportDesigner : ComponentDesigner, IRootDesigner
	{
		public ViewTechnology[] SupportedTechnologies
		{
			get { return new[] { ViewTechnology.Default }; }
		}

		public object GetView(ViewTechnology technology)
		{
			throw new NotSupportedException("The report designer stand-in has no view.");
		}
	}

	public enum NewPage
	{
		None = 0,
		Before = 1,
		After = 2,
		BeforeAfter = 3
	}

	public enum GroupKeepTogether
	{
		None,
		All
	}
}
