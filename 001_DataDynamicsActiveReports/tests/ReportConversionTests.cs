/*
 * Builds small Access databases as XML text, opens them through AccessApplication and converts one
 * report with ReportGenerator into a fresh ActiveReport designer root, then checks the result
 * section by section and control by control. Most tests go through the Convert helpers, which open
 * the database and the report, convert it and close both. ConvertControls puts every control into
 * section 0, which becomes Detail, so Controls<T> finds them there. Lengths in the XML are twips
 * and the assertions are in inches: 1440 twips make 1 inch.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Wizard;
using DataDynamics.ActiveReports.Wizard.AccessWrapper;
using Xunit;

namespace DataDynamics.ActiveReports.Tests
{
	/// <summary>
	/// The report list and the conversion of Access reports, through AccessApplication and
	/// ReportGenerator as the wizard pages join them, on the Access stand-in.
	/// </summary>
	public sealed class ReportConversionTests
	{
		/// <summary>
		/// Read from the test output folder; the picture test also takes Logo.png from the same
		/// folder.
		/// </summary>
		internal static readonly FileInfo SampleDatabase = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.mdb"));

		[Fact]
		public void TheReportListNamesTheReportsOfTheDatabase()
		{
			// Assert.Equal compares in order, so the names must come back in the database's own
			// order.
			Assert.Equal(new[] { "Sales by Category", "Customer List", "Sales Summary" },
				new AccessPageOne().GetReportsInDatabase(SampleDatabase.FullName));

			// A plain text file stands for a file Access can't open; the failure must reach the
			// caller as AccessWrapperException.
			string notADatabase = Path.GetTempFileName();
			File.WriteAllText(notADatabase, "not a database");
			Assert.Throws<AccessWrapperException>(() => new AccessPageOne().GetReportsInDatabase(notADatabase));
		}

		[Fact]
		public void AReportIsConvertedWithItsDataPageSectionsAndControls()
		{
			ActiveReport report = Convert(SampleDatabase, "Sales by Category");

			var data = (OleDBDataSource)report.DataSource;
			// A .mdb file takes the Jet provider; compare the .ACCDB case below.
			Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SampleDatabase.FullName, data.ConnectionString);
			Assert.Equal("Select * from [Sales by Category]", data.SQL);
			// Margins come out in inches: 0.5 inch is 720 twips.
			Assert.Equal(0.5f, report.PageSettings.Margins.Top);
			Assert.Equal(0.75f, report.PageSettings.Margins.Left);
			Assert.Equal(new SizeF(8.5f, 11f), new SizeF(report.PageSettings.PaperWidth, report.PageSettings.PaperHeight));
			Assert.Equal(6.5f, report.PrintWidth);
			Assert.StartsWith("/*Option Compare Database", report.Script);
			Assert.Contains("Me!ProductSales.ForeColor", report.Script);

			// Group header before Detail and group footer after it.
			Assert.Equal(new[] { "ReportHeader", "PageHeader", "GroupHeader1", "Detail", "GroupFooter1", "PageFooter", "ReportFooter" },
				report.Sections.Select(s => s.Name));
			// Control counts per section, in the same order as the names above.
			Assert.Equal(new[] { 3, 2, 2, 3, 3, 1, 3 }, report.Sections.Select(s => s.Controls.Count));
			Section detail = report.Sections[3];
			// The detail's 300 twips arrive as 300/1440, about 0.208 inch.
			Assert.Equal(300 / 1440f, detail.Height);
			Assert.True(detail.KeepTogether && detail.CanShrink && detail.CanGrow);
			Assert.Equal(ColorTranslator.FromOle(14277081), report.Sections[6].BackColor);

			// The Access control name becomes the designer site name.
			var title = (Label)report.Sections[0].Controls[0];
			Assert.Equal("Title", title.Site.Name);
			Assert.Equal("Sales by Category", title.Text);
			Assert.Equal(new PointF(0, 120 / 1440f), title.Location);
			// 3.5 by 0.375 inches, that is 5040 by 540 twips.
			Assert.Equal(new SizeF(3.5f, 0.375f), title.Size);
			Assert.True(title.Font.Bold);
			Assert.Equal(20, title.Font.SizeInPoints);
			// An expression keeps its text and binds no field.
			var total = (TextBox)report.Sections[4].Controls[1];
			Assert.Equal("=Sum([ProductSales])", total.Text);
			Assert.Null(total.DataField);
			Assert.IsType<SubReport>(report.Sections[6].Controls[2]);
			Assert.IsType<PageBreak>(report.Sections[4].Controls[2]);
			Assert.IsType<Shape>(report.Sections[3].Controls[2]);
			Assert.IsType<Line>(report.Sections[0].Controls[2]);
		}

		[Fact]
		public void SectionsAreCopiedAsAccessHasThemAndGroupsUntilTheFirstMissingHeader()
		{
			// Sections are given by Access index, and the Section helper names each "S" plus its
			// index, so an S-name in the results is a kept Access name.
			FileInfo database = Database(
				Report("Groups", "", Section(0, 300) + Section(3, 400) + Section(5, 500) + Section(6, 600) +
					Section(7, 700) + Section(8, 800) + Section(11, 1100)) +
				Report("Footer only", "", Section(0, 300) + Section(2, 200)));

			ActiveReport groups = Convert(database, "Groups");
			// Page and report sections take Access's names
			Assert.Equal(new[] { "S3", "GroupHeader1", "GroupHeader2", "Detail", "GroupFooter2", "GroupFooter1", "PageFooter" },
				groups.Sections.Select(s => s.Name));
			// Traced: index 3 (400) keeps the name S3; 5 (500) and 7 (700) become group headers; 0
			// (300) becomes Detail; 8 (800) and 6 (600) become footers. Without index 4 the
			// designer's page footer stays at 0. Index 11 (1100) appears nowhere, since grouping
			// stops at the first missing header index.
			Assert.Equal(new[] { 400, 500, 700, 300, 800, 600, 0 }, groups.Sections.Select(s => (int)Math.Round(s.Height * 1440)));
			Assert.False(groups.Sections.OfType<PageFooter>().Single().CanGrow);

			// Without page sections in Access the designer's page header and footer go
			ActiveReport footerOnly = Convert(database, "Footer only");
			// Index 0 becomes Detail and index 2 keeps S2; the report header is the designer's
			// own.
			Assert.Equal(new[] { "ReportHeader", "Detail", "S2" }, footerOnly.Sections.Select(s => s.Name));
			// The report header with no Access section is emptied: height 0, and it can't grow.
			Assert.Equal(0f, footerOnly.Sections[0].Height);
			Assert.False(footerOnly.Sections[0].CanGrow);
		}

		[Fact]
		public void SectionFlagsMapFromAccessCodes()
		{
			FileInfo database = Database(Report("Flags", "",
				Section(0, 300, "ForceNewPage=\"3\" Visible=\"false\"") +
				Section(1, 300, "ForceNewPage=\"1\"") + Section(2, 300, "ForceNewPage=\"7\"") +
				Section(5, 300, "ForceNewPage=\"2\" KeepTogether=\"true\"") +
				Section(6, 300, "Visible=\"false\" KeepTogether=\"true\" CanShrink=\"true\"")));

			ActiveReport report = Convert(database, "Flags");
			// ForceNewPage 1 on S1 gives Before, 2 on GroupHeader1 After, 3 on Detail BeforeAfter;
			// GroupFooter1 sets none, and code 7 on S2 also gives None.
			Assert.Equal(new[] { NewPage.Before, NewPage.After, NewPage.BeforeAfter, NewPage.None, NewPage.None },
				new[] { "S1", "GroupHeader1", "Detail", "GroupFooter1", "S2" }.Select(n => Section(report, n).NewPage).ToArray());
			Assert.False(Section(report, "Detail").Visible);
			// KeepTogether on a group header becomes GroupKeepTogether.All.
			Assert.Equal(GroupKeepTogether.All, ((GroupHeader)Section(report, "GroupHeader1")).GroupKeepTogether);
			Section footer = Section(report, "GroupFooter1");
			// KeepTogether and CanShrink carry over, CanGrow comes out true, and Visible=false
			// carries over.
			Assert.True(footer.KeepTogether && footer.CanShrink && footer.CanGrow);
			Assert.False(footer.Visible);
		}

		[Fact]
		public void PrinterSettingsGiveColumnsWidthAndPaper()
		{
			FileInfo database = Database(
				Report("A4", "<Printer ItemsAcross=\"2\" DefaultSize=\"false\" ItemSizeWidth=\"4680\" PaperSize=\"9\" />", Section(0, 300)) +
				Report("Custom", "<Printer PaperSize=\"256\" />", Section(0, 300)));

			ActiveReport a4 = Convert(database, "A4");
			Assert.Equal(2, ((Detail)Section(a4, "Detail")).ColumnCount);
			// 4680 twips per column / 1440 = 3.25 inches, the width of one of the two columns.
			Assert.Equal(3.25f, a4.PrintWidth);
			// Paper code 9 on the report named A4 gives 8.274 by 11.7 inches.
			Assert.Equal(new SizeF(8.274f, 11.7f), new SizeF(a4.PageSettings.PaperWidth, a4.PageSettings.PaperHeight));

			ActiveReport custom = Convert(database, "Custom");
			// Code 256 gives no paper size: width and height both stay 0.
			Assert.Equal(SizeF.Empty, new SizeF(custom.PageSettings.PaperWidth, custom.PageSettings.PaperHeight));
		}

		[Fact]
		public void FontsMapWeightItalicAndUnderline()
		{
			ActiveReport report = ConvertControls(
				Label("Regular", "FontWeight=\"400\"") + Label("Light", "FontWeight=\"300\"") +
				Label("SemiBold", "FontWeight=\"600\" FontItalic=\"true\"") +
				Label("Heavy", "FontWeight=\"900\" FontUnderline=\"true\" FontName=\"Courier New\" FontSize=\"14\"") +
				Label("Underlined", "FontItalic=\"true\" FontUnderline=\"true\""));

			// Weights 400 and 300 stay regular because AccessTextControl.FontWeight reports 0
			// below 600; 600 and 900 become bold.
			Assert.Equal(new[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Bold | FontStyle.Italic,
				FontStyle.Bold | FontStyle.Underline, FontStyle.Italic | FontStyle.Underline },
				Controls<Label>(report).Select(l => l.Font.Style).ToArray());
			Font heavy = Controls<Label>(report)[3].Font;
			Assert.Equal(14, heavy.SizeInPoints);
			Assert.Equal("Courier New", heavy.OriginalFontName);
		}

		[Fact]
		public void BordersMapStyleWidthColourAndShadow()
		{
			ActiveReport report = ConvertControls(
				Label("None", "BorderStyle=\"0\" BorderWidth=\"3\"") + Label("Solid", "BorderStyle=\"1\" BorderWidth=\"1\"") +
				Label("ThickSolid", "BorderStyle=\"1\" BorderWidth=\"2\"") + Label("ExtraThick", "BorderStyle=\"1\" BorderWidth=\"3\"") +
				Label("Dash", "BorderStyle=\"3\" BorderWidth=\"0\"") + Label("ThickDash", "BorderStyle=\"2\" BorderWidth=\"2\"") +
				Label("Dots", "BorderStyle=\"4\" BorderWidth=\"1\"") + Label("ThickDots", "BorderStyle=\"5\" BorderWidth=\"2\"") +
				Label("DashDot", "BorderStyle=\"6\" BorderWidth=\"1\"") + Label("ThickDashDotDot", "BorderStyle=\"7\" BorderWidth=\"2\"") +
				Label("Shadow", "BorderStyle=\"1\" BorderWidth=\"3\" SpecialEffect=\"4\" BorderColor=\"255\""));

			// Style 0 gives None whatever the width. Style 1 gives Solid, ThickSolid or
			// ExtraThickSolid for widths 1, 2 and 3. The pairs (3,0), (2,2), (4,1), (5,2), (6,1)
			// and (7,2) give Dash, ThickDash, Dot, ThickDot, DashDot and ThickDashDotDot. The
			// shadowed label drops to Solid despite width 3.
			Assert.Equal(new[] { BorderLineStyle.None, BorderLineStyle.Solid, BorderLineStyle.ThickSolid, BorderLineStyle.ExtraThickSolid,
				BorderLineStyle.Dash, BorderLineStyle.ThickDash, BorderLineStyle.Dot, BorderLineStyle.ThickDot,
				BorderLineStyle.DashDot, BorderLineStyle.ThickDashDotDot, BorderLineStyle.Solid },
				Controls<Label>(report).Select(l => l.Border.TopStyle).ToArray());
			// SpecialEffect 4 turns on Shadow; the style reaches every side, as LeftStyle shows;
			// OLE colour 255 is red.
			Border shadow = Controls<Label>(report)[10].Border;
			Assert.True(shadow.Shadow);
			Assert.Equal(BorderLineStyle.Solid, shadow.LeftStyle);
			Assert.Equal(Color.Red.ToArgb(), shadow.BottomColor.ToArgb());
			Assert.False(Controls<Label>(report)[1].Border.Shadow);
		}

		[Fact]
		public void LinesAlignmentsAndColoursMapFromAccessCodes()
		{
			// The four type-102 controls are the ones the Line assertions read; the labels test
			// alignment and colour.
			ActiveReport report = ConvertControls(
				Control(102, "Hidden", "BorderStyle=\"0\"") + Control(102, "Dashed", "BorderStyle=\"3\" BorderWidth=\"2\" BorderColor=\"65280\"") +
				Control(102, "Dotted", "BorderStyle=\"5\" Left=\"1440\" Top=\"720\" Width=\"2880\" Height=\"0\"") +
				Control(102, "DashDotDot", "BorderStyle=\"7\"") +
				Label("General", "TextAlign=\"0\" BackStyle=\"0\"") + Label("Left", "TextAlign=\"1\" BackStyle=\"1\" BackColor=\"255\" ForeColor=\"16711680\"") +
				Label("Center", "TextAlign=\"2\"") + Label("Right", "TextAlign=\"3\""));

			Line[] lines = Controls<Line>(report);
			// BorderStyle 0 hides a line as Transparent; 3, 5 and 7 give Dash, Dot and DashDotDot.
			Assert.Equal(new[] { LineStyle.Transparent, LineStyle.Dash, LineStyle.Dot, LineStyle.DashDotDot }, lines.Select(l => l.LineStyle).ToArray());
			// BorderWidth 2 becomes line weight 2, and OLE colour 65280 becomes lime.
			Assert.Equal(2f, lines[1].LineWeight);
			Assert.Equal(Color.Lime.ToArgb(), lines[1].LineColor.ToArgb());
			// The line runs from (Left, Top) to (Left+Width, Top+Height): 1440,720 to 4320,720
			// twips, which is (1, 0.5) to (3, 0.5) inches.
			Assert.Equal(new[] { 1f, 0.5f, 3f, 0.5f }, new[] { lines[2].X1, lines[2].Y1, lines[2].X2, lines[2].Y2 });

			Label[] labels = Controls<Label>(report);
			// TextAlign 0 (general) becomes Left, like 1; 2 and 3 give Center and Right.
			Assert.Equal(new[] { TextAlignment.Left, TextAlignment.Left, TextAlignment.Center, TextAlignment.Right }, labels.Select(l => l.Alignment).ToArray());
			// BackStyle 0 makes the back transparent; with BackStyle 1, OLE 255 and 16711680 give
			// red back and blue fore colours.
			Assert.Equal(Color.Transparent, labels[0].BackColor);
			Assert.Equal(Color.Red.ToArgb(), labels[1].BackColor.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), labels[1].ForeColor.ToArgb());
		}

		[Fact]
		public void TextBoxesBindAFieldOrKeepAnExpressionWithItsSummaryFunction()
		{
			ActiveReport report = ConvertControls(
				TextBox("Field", "Amount", "RunningSum=\"1\"") + TextBox("Empty", "", "") +
				TextBox("Count", "=Count([OrderID])", "RunningSum=\"2\"") + TextBox("Average", "= avg ( [Amount])", "") +
				TextBox("Deviation", "=StDevP([Amount])", "") + TextBox("Domain", "=DSum(\"Amount\",\"Orders\")", "") +
				TextBox("Other", "=Format([Amount])", "RunningSum=\"5\""));

			TextBox[] boxes = Controls<TextBox>(report);
			// Only a plain field name binds DataField; an empty source and every expression
			// starting with = leave it null.
			Assert.Equal(new[] { "Amount", null, null, null, null, null, null }, boxes.Select(b => b.DataField));
			Assert.Equal("=Count([OrderID])", boxes[2].Text);
			// The function comes from the expression's head regardless of case and spaces, as "=
			// avg (" shows, and DSum is told apart from Sum. An empty source and an unknown
			// function such as Format give Sum.
			Assert.Equal(new[] { SummaryFunc.Sum, SummaryFunc.Sum, SummaryFunc.Count, SummaryFunc.Avg, SummaryFunc.StdDevP, SummaryFunc.DSum, SummaryFunc.Sum },
				boxes.Select(b => b.SummaryFunc).ToArray());
			// RunningSum 1 gives Group and 2 gives All; the Empty box sets no RunningSum, and the
			// unknown 5 on Other, both give None.
			Assert.Equal(new[] { SummaryRunning.Group, SummaryRunning.None, SummaryRunning.All, SummaryRunning.None },
				boxes.Take(3).Concat(boxes.Skip(6)).Select(b => b.SummaryRunning).ToArray());
		}

		[Fact]
		public void SubreportsNameTheReportAfterItsObjectType()
		{
			ActiveReport report = ConvertControls(
				Control(112, "Sales Summary", "SourceObject=\"Report.Sales Summary\"") +
				Control(112, "Orders", "SourceObject=\"Orders List\"") + Control(112, "Dotted", "SourceObject=\".Hidden.Report\""));

			SubReport[] subreports = Controls<SubReport>(report);
			// "Report.Sales Summary" gives SalesSummary, "Orders List" OrdersList and
			// ".Hidden.Report" HiddenReport, with no spaces or dots left.
			Assert.Equal(new[] { "SalesSummary", "OrdersList", "HiddenReport" }, subreports.Select(s => s.ReportName));
			Assert.Equal("SalesSummary", subreports[0].Site.Name);
		}

		[Fact]
		public void ALinkedPictureIsReadFromItsFileAndAnEmbeddedOneIsCopiedOnItsOwn()
		{
			// The linked picture names Logo.png by path; the embedded one carries the same bytes
			// as base64 PictureData; a label follows.
			FileInfo database = Database(Report("Pictures", "", "<Section Index=\"0\" Height=\"1440\">" +
				Control(103, "Linked", "PictureType=\"1\" Picture=\"" + Path.Combine(SampleDatabase.DirectoryName, "Logo.png") + "\" PictureAlignment=\"4\"") +
				Control(103, "Embedded", "PictureType=\"0\" PictureData=\"" + System.Convert.ToBase64String(File.ReadAllBytes(Path.Combine(SampleDatabase.DirectoryName, "Logo.png"))) + "\"") +
				Control(100, "Caption", "") + "</Section>"));

			using (AccessApplication app = AccessApplication.OpenDatabase(database))
			using (AccessReport accessReport = app.OpenReport("Pictures"))
			{
				var access = (Access.Report)accessReport.Raw;
				// The label is selected before converting, so the asserts below show how the
				// conversion changes the selection.
				access.Controls[2].InSelection = true;
				Picture[] pictures = Controls<Picture>(Convert(accessReport, database));

				// Logo.png is expected at 96 by 32 pixels, and PictureAlignment 4 gives
				// BottomRight.
				Assert.Equal(new Size(96, 32), pictures[0].Image.Size);
				Assert.Equal(PictureAlignment.BottomRight, pictures[0].PictureAlignment);
				// The copy command took the embedded picture alone
				Assert.False(access.Controls[0].InSelection);
				Assert.True(access.Controls[1].InSelection);
				// The label's earlier selection is cleared.
				Assert.False(access.Controls[2].InSelection);
			}
		}

		[Fact]
		public void TheRecordSourceIsQuotedAndAnAccess2007FileTakesTheAceProvider()
		{
			// RecordSource is patched into the XML text; the upper-case .ACCDB checks that the
			// provider choice ignores case.
			FileInfo database = Database(Report("Quoted", "", Section(0, 300)).Replace("RecordSource=\"\"", "RecordSource=\"Sales]Q1\""), ".ACCDB");

			var data = (OleDBDataSource)Convert(database, "Quoted").DataSource;
			// A ] in the name is doubled inside the brackets.
			Assert.Equal("Select * from [Sales]]Q1]", data.SQL);
			Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database.FullName, data.ConnectionString);
		}

		[Fact]
		public void ADataSourceFailureReachesTheCallerWhileLaterFailuresLeaveThePartReport()
		{
			// AccessSection.BackColor's Convert.ToInt32 can't read "red", so reading section 0
			// fails.
			FileInfo database = Database(Report("Broken", "", Section(0, 300, "BackColor=\"red\"") + Section(3, 400)));

			// A designer whose root is no report can't take the data source
			using (AccessApplication app = AccessApplication.OpenDatabase(database))
			using (AccessReport accessReport = app.OpenReport("Broken"))
			{
				var surface = new DesignSurface(typeof(NotAReport));
				var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				// The data source failure comes out of ConvertReport as NullReferenceException.
				Assert.Throws<NullReferenceException>(() => new ReportGenerator(host, database, accessReport).ConvertReport());
			}

			// Here ConvertReport returns normally, and the section failure stays inside it.
			ActiveReport report = Convert(database, "Broken");
			// The data source was set before the failure; the empty RecordSource gives [].
			Assert.Equal("Select * from []", ((OleDBDataSource)report.DataSource).SQL);
			// 0.25 inch, not section 3's 400 twips (about 0.278), so the sections were never
			// copied.
			Assert.Equal(0.25f, Section(report, "PageHeader").Height);
		}

		/// <summary>
		/// Gives a root that is not an ActiveReport but still loads on the design surface through
		/// ReportDesigner.
		/// </summary>
		[Designer(typeof(ReportDesigner), typeof(IRootDesigner))]
		sealed class NotAReport : Component
		{
		}

		internal static FileInfo Database(string reports, string extension = ".mdb")
		{
			// A new GUID name per call, so every test gets its own database file.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
			File.WriteAllText(path, "<Database>" + reports + "</Database>");
			return new FileInfo(path);
		}

		static string Report(string name, string printer, string sections)
		{
			// RecordSource starts empty; the quoting test replaces it in the text.
			return "<Report Name=\"" + name + "\" RecordSource=\"\">" + printer + sections + "</Report>";
		}

		static string Section(int index, int height, string attributes = "")
		{
			return "<Section Index=\"" + index + "\" Name=\"S" + index + "\" Height=\"" + height + "\" " + attributes + " />";
		}

		static string Control(int type, string name, string attributes)
		{
			// Attributes are pasted in as written, so callers must escape XML themselves.
			return "<Control ControlType=\"" + type + "\" Name=\"" + name + "\" " + attributes + " />";
		}

		static string Label(string name, string attributes)
		{
			return Control(100, name, attributes);
		}

		static string TextBox(string name, string source, string attributes)
		{
			// Quotes become &quot; so string arguments, as in DSum's, survive inside the
			// attribute.
			return Control(109, name, "ControlSource=\"" + source.Replace("\"", "&quot;") + "\" " + attributes);
		}

		static ActiveReport ConvertControls(string controls)
		{
			// Section Index 0 becomes Detail, where Controls<T> looks.
			return Convert(Database(Report("Controls", "", "<Section Index=\"0\" Height=\"1440\">" + controls + "</Section>")), "Controls");
		}

		static ActiveReport Convert(FileInfo database, string reportName)
		{
			// The usings dispose the report wrapper, then the application, which closes the
			// database and quits Access.
			using (AccessApplication app = AccessApplication.OpenDatabase(database))
			using (AccessReport accessReport = app.OpenReport(reportName))
			{
				try
				{
					return Convert(accessReport, database);
				}
				finally
				{
					// Closes the report without saving even when conversion throws, before the
					// usings release anything.
					app.CloseReport(reportName);
				}
			}
		}

		static ActiveReport Convert(AccessReport accessReport, FileInfo database)
		{
			// ReportGenerator fills this fresh root in place, and the root is what gets returned.
			var host = (IDesignerHost)new DesignSurface(typeof(ActiveReport)).GetService(typeof(IDesignerHost));
			new ReportGenerator(host, database, accessReport).ConvertReport();
			return (ActiveReport)host.RootComponent;
		}

		static Section Section(ActiveReport report, string name)
		{
			// Single throws unless exactly one section has the name.
			return report.Sections.Single(s => s.Name == name);
		}

		static T[] Controls<T>(ActiveReport report)
		{
			// Detail only, filtered by type in section order, so an index counts controls of that
			// type alone.
			return Section(report, "Detail").Controls.OfType<T>().ToArray();
		}
	}
}
