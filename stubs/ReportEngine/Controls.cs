// Stand-in for the report engine's controls (ActiveReports6.dll); see ActiveReport.cs.
using System.ComponentModel;
using System.Drawing;

namespace DataDynamics.ActiveReports
{
	/// <summary>
	/// A control of a section; positions and sizes in inches.
	/// </summary>
	public abstract class ARControl : Component
	{
		readonly Border border = new Border();

		protected ARControl()
		{
			Visible = true;
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Border Border
		{
			get { return border; }
		}

		public PointF Location { get; set; }

		public SizeF Size { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float Width
		{
			get { return Size.Width; }
			set { Size = new SizeF(value, Size.Height); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float Height
		{
			get { return Size.Height; }
			set { Size = new SizeF(Size.Width, value); }
		}

		public bool Visible { get; set; }

		public object Tag { get; set; }

		public Color BackColor { get; set; }
	}

	public class Label : ARControl
	{
		public string Text { get; set; }

		public TextAlignment Alignment { get; set; }

		public Font Font { get; set; }

		public Color ForeColor { get; set; }
	}

	public class TextBox : ARControl
	{
		public string Text { get; set; }

		public string DataField { get; set; }

		public TextAlignment Alignment { get; set; }

		public Font Font { get; set; }

		public Color ForeColor { get; set; }

		public SummaryFunc SummaryFunc { get; set; }

		public SummaryRunning SummaryRunning { get; set; }
	}

	public class Line : ARControl
	{
		public float X1 { get; set; }

		public float Y1 { get; set; }

		public float X2 { get; set; }

		public float Y2 { get; set; }

		public Color LineColor { get; set; }

		public LineStyle LineStyle { get; set; }

		public float LineWeight { get; set; }
	}

	public class PageBreak : ARControl
	{
	}

	/// <summary>
	/// This stub gives Shape no members of its own, unlike ActiveReports, whose Shape has a style
	/// and its own line colour, style and weight.
	/// </summary>
	public class Shape : ARControl
	{
	}

	public class SubReport : ARControl
	{
		public string ReportName { get; set; }
	}

	public class Picture : ARControl
	{
		public Image Image { get; set; }

		public PictureAlignment PictureAlignment { get; set; }
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Border
	{
		public BorderLineStyle TopStyle { get; set; }

		public BorderLineStyle BottomStyle { get; set; }

		public BorderLineStyle LeftStyle { get; set; }

		public BorderLineStyle RightStyle { get; set; }

		public Color TopColor { get; set; }

		public Color BottomColor { get; set; }

		public Color LeftColor { get; set; }

		public Color RightColor { get; set; }

		public bool Shadow { get; set; }
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}

	public enum BorderLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		ThickSolid,
		ExtraThickSolid,
		ThickDash,
		ThickDot,
		ThickDashDot,
		ThickDashDotDot
	}

	public enum LineStyle
	{
		Transparent,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	public enum PictureAlignment
	{
		TopLeft,
		TopRight,
		Center,
		BottomLeft,
		BottomRight
	}

	public enum SummaryRunning
	{
		None = 0,
		Group = 1,
		All = 2
	}

	public enum SummaryFunc
	{
		Sum,
		Avg,
		Count,
		Min,
		Max,
		StdDev,
		StdDevP,
		DSum,
		DAvg,
		DCount,
		DVar,
		DVarP,
		DStdDev,
		DStdDevP
	}
}

namespace DataDynamics.ActiveReports.DataSources
{
	/// <summary>
	/// A report's data from an OLE DB connection.
	/// </summary>
	public class OleDBDataSource
	{
		public string ConnectionString { get; set; }

		public string SQL { get; set; }
	}
}
