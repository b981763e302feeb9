/*
 * Rebuilds the open designer's report from a wrapped report object and its database file.
 * ConvertReport runs the steps in a fixed order: point the report's data source at the file, then
 * copy page settings, then bring in the module text as script, then rebuild the sections. Each
 * section copy creates designer components for the wrapped controls through the Map helpers. The
 * wrapped objects give sizes and positions as values that are divided by 1440 before being set on
 * the report. IsThereSection probes whether a wrapped section exists, and most section code checks
 * it before opening that section.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Wizard.AccessWrapper;
using DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls;


namespace DataDynamics.ActiveReports.Wizard
{
	/// <summary>
	/// Created per conversion; holds the designer, the database file and the wrapped source report,
	/// and writes everything into the designer's root report.
	/// </summary>
	internal class ReportGenerator
	{
		/// <summary>
		/// Chosen when the file extension is .accdb; the full file path is appended directly after
		/// "Data Source=".
		/// </summary>
		private const string CONNECTION_STRING_07 = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=";
		/// <summary>
		/// Provider prefix for every other extension, with the file path appended the same way.
		/// </summary>
		private const string CONNECTION_STRING = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";

		#region Private Members

		/// <summary>
		/// Used to create and destroy components so that new controls and removed sections go
		/// through the designer.
		/// </summary>
		private readonly IDesignerHost _designerHost;
		private readonly FileInfo _databaseFile;
		/// <summary>
		/// Source of every value read; its sections, printer and module are opened on demand and
		/// disposed after use.
		/// </summary>
		private readonly AccessReport _managedAccessReport;
		/// <summary>
		/// Target of every write; it is the designer's root component, so it is null when that root
		/// is not an ActiveReport.
		/// </summary>
		private readonly ActiveReport _managedActiveReport;

		#endregion

		#region Constructors

		public ReportGenerator(IDesignerHost designer, FileInfo databaseFile, AccessReport accessReport)
		{
			_designerHost = designer;
			_managedActiveReport = designer.RootComponent as ActiveReport;
			_databaseFile = databaseFile;
			_managedAccessReport = accessReport;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The data source is set outside the try, so a failure there reaches the caller. Any
		/// exception from the three later steps is caught and discarded, which ends the remaining
		/// steps without reaching the caller.
		/// </summary>
		public void ConvertReport()
		{
			string accessRecordSource = _managedAccessReport.RecordSource;
			CopyDataInfo(accessRecordSource, _databaseFile);
			try
			{
				CopyPageSettings();
				ImportSource();
				CopyReportSections();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Replaces the report's data source with an OLE DB source that selects every column of the
		/// record source.
		/// </summary>
		private void CopyDataInfo(string recordSource, FileSystemInfo databaseFile)
		{
			var oleDBDataSrc = new OleDBDataSource();
			string connectionString = IsAccess2007File(databaseFile)
									  ? CONNECTION_STRING_07
									  : CONNECTION_STRING;
			oleDBDataSrc.ConnectionString = connectionString + databaseFile.FullName;
			// A "]" in the name is doubled so that it stays inside the brackets. For example,
			// "Order]s" becomes "Select * from [Order]]s]", and a null record source gives "Select
			// * from []".
			oleDBDataSrc.SQL = "Select * from [" + (recordSource ?? string.Empty).Replace("]", "]]") + "]";
			_managedActiveReport.DataSource = oleDBDataSrc;
		}

		private static bool IsAccess2007File(FileSystemInfo info)
		{
			// Lowercased with the invariant culture, so ".ACCDB" also matches.
			return info.Extension.ToLower(CultureInfo.InvariantCulture).Equals(".accdb");
		}

		/// <summary>
		/// Copies margins, column count, print width and paper size from the wrapped printer. The
		/// printer is disposed in the finally block whether the copy succeeds or fails.
		/// </summary>
		private void CopyPageSettings()
		{
			AccessPrinter accessPrinter = null;
			try
			{
				//Start opening a Printer.
				accessPrinter = _managedAccessReport.OpenPrinter();
				//Margins
				_managedActiveReport.PageSettings.Margins.Top = (Convert.ToSingle(accessPrinter.TopMargin))/1440;
				// Each margin is the printer value divided by 1440; for example, 720 becomes 0.5.
				_managedActiveReport.PageSettings.Margins.Bottom = (Convert.ToSingle(accessPrinter.BottomMargin))/1440;
				_managedActiveReport.PageSettings.Margins.Left = (Convert.ToSingle(accessPrinter.LeftMargin))/1440;
				_managedActiveReport.PageSettings.Margins.Right = (Convert.ToSingle(accessPrinter.RightMargin))/1440;

				// The loop keeps the last Detail section it finds. If none exists, the next line
				// throws and the catch below handles it.
				Detail detailSection = null;
				foreach (Section section in _managedActiveReport.Sections)
				{
					if (section is Detail)
						detailSection = section as Detail;
				}
				detailSection.ColumnCount = Convert.ToInt32(accessPrinter.ColumnCount);
				// Starts from the report's current print width; only a non-default printer column
				// width replaces it, for example 8640 / 1440 = 6.
				float columnWidth = _managedActiveReport.PrintWidth;
				if (!(accessPrinter.IsDefaultSize))
				{
					columnWidth = Convert.ToSingle(accessPrinter.ColumnWidth);
					columnWidth = columnWidth/1440;
				}

				_managedActiveReport.PrintWidth = columnWidth;
				// Runs last, so a failure before this point means the paper size is never copied.
				ConvertPaperSize(accessPrinter.PaperSize);
			}
			catch
			{
				// Any failure in the steps above, a missing Detail section included, lands here.
				// Values already set stay, and the print width becomes 6.5.
				_managedActiveReport.PrintWidth = 6.5F;
			}
			finally
			{
				if (accessPrinter != null)
				{
					accessPrinter.Dispose();
				}
			}
		}

		/// <summary>
		/// Looks up the wrapped paper-size code and writes the matching width and height. Codes
		/// that share a case get the same size. Code 256 and any code not listed leave both values
		/// at 0, and 0 is still written to the page settings.
		/// </summary>
		private void ConvertPaperSize(int paperSize)
		{
			float width = 0;
			float height = 0;
			switch (paperSize)
			{
				case 1:
				case 2:
				case 18:
					width = 8.5f;
					height = 11f;
					break;
				case 3:
				case 17:
					width = 11f;
					height = 17f;
					break;
				// Same numbers as the case above but swapped, so width and height both become 17
				// by 11.
				case 4:
					width = 17f;
					height = 11f;
					break;
				case 5:
					width = 8.5f;
					height = 14f;
					break;
				case 6:
					width = 5.5f;
					height = 8.5f;
					break;
				case 7:
					width = 7.25f;
					height = 10.5f;
					break;
				case 8:
					width = 11.7f;
					height = 16.548f;
					break;
				case 9:
				case 10:
					width = 8.274f;
					height = 11.7f;
					break;
				case 11:
					width = 5.8312f;
					height = 8.274f;
					break;
				case 12:
				case 33:
					width = 9.85f;
					height = 12.90819f;
					break;
				case 13:
				case 34:
					width = 6.93439f;
					height = 9.85f;
					break;
				case 14:
					width = 8.5f;
					height = 13f;
					break;
				case 15:
					width = 8.471f;
					height = 10.8349f;
					break;
				case 16:
					width = 10f;
					height = 14f;
					break;
				case 19:
					width = 3.875f;
					height = 8.875f;
					break;
				case 20:
					width = 4.125f;
					height = 9.5f;
					break;
				case 21:
					width = 4.5f;
					height = 10.375f;
					break;
				case 22:
					width = 4.75f;
					height = 11f;
					break;
				case 23:
					width = 5f;
					height = 11.5f;
					break;
				case 24:
					width = 17f;
					height = 22f;
					break;
				case 25:
					width = 22f;
					height = 34f;
					break;
				case 26:
					width = 34f;
					height = 44f;
					break;
				case 27:
					width = 4.334f;
					height = 8.668f;
					break;
				case 28:
					width = 6.3828f;
					height = 9.02259f;
					break;
				case 29:
					width = 12.7656f;
					height = 18.04519f;
					break;
				case 30:
					width = 9.02259f;
					height = 12.7656f;
					break;
				case 31:
					width = 4.4916f;
					height = 6.3828f;
					break;
				case 32:
					width = 4.4916f;
					height = 9.02259f;
					break;
				case 35:
					width = 6.93439f;
					height = 4.925f;
					break;
				case 36:
					width = 4.334f;
					height = 9.062f;
					break;
				case 37:
					width = 3.875f;
					height = 7.5f;
					break;
				case 38:
					width = 3.625f;
					height = 6.5f;
					break;
				case 39:
					width = 14.875f;
					height = 11f;
					break;
				case 40:
					width = 8.5f;
					height = 12f;
					break;
				case 41:
					width = 8.5f;
					height = 13f;
					break;
				case 256:
					break;
			}
			// Both values are written for every code, including the zero case.
			_managedActiveReport.PageSettings.PaperHeight = height;
			_managedActiveReport.PageSettings.PaperWidth = width;
		}

		/// <summary>
		/// Brings the report module's text into the report's Script property, wrapped in a block
		/// comment. It does nothing when the report has no module.
		/// </summary>
		private void ImportSource()
		{
			if (_managedAccessReport.HasModule())
			{
				string moduleSource;

				object accessReportModule = _managedAccessReport.Module();

				object countOfLines = AccessHelper.GetProperty(accessReportModule, "CountOfLines");

				const long startLine = 1;
				// Unboxed straight to int, so a count that is not a boxed int throws here and
				// ConvertReport discards the exception.
				int lineCount = (int)countOfLines;
				long endLine = lineCount;
				moduleSource = AccessHelper.GetProperty(
					accessReportModule, "Lines", new object[] { startLine, endLine }).ToString();

				moduleSource = moduleSource.Insert(0, "/*");
				moduleSource = moduleSource.Insert(moduleSource.Length - 1, "*/");

				// Found by name through TypeDescriptor; if the report exposes no Script property,
				// the text is dropped.
				PropertyDescriptor scriptProperty = TypeDescriptor.GetProperties(_managedActiveReport)["Script"];
				if (scriptProperty != null) scriptProperty.SetValue(_managedActiveReport, moduleSource);
			}
		}

		/// <summary>
		/// Rebuilds the report's sections in this order: detail, report header and footer, page
		/// header and footer, then group pairs.
		/// </summary>
		private void CopyReportSections()
		{
			#region Copy Detail

			AccessSection accessDetail = _managedAccessReport.OpenSection(SectionIndex.Detail);
			
			// With no wrapped detail section, the report keeps its first Detail section but sets
			// its height to 0.
			if (accessDetail != null)
			{
				CopyDetail(accessDetail);
				accessDetail.Dispose();
			}
			else
			{
				Detail detailSection = null;
				foreach (Section section in _managedActiveReport.Sections)
				{
					if (section is Detail)
					{
						detailSection = section as Detail;
						break;
					}
				}
				if (detailSection != null)
				{
					PropertyDescriptor heightProperty = TypeDescriptor.GetProperties(detailSection)["Height"];
					if (heightProperty != null) heightProperty.SetValue(detailSection, 0f);
				}
			}

				#endregion

			#region Copy Report Header/Footer

			// Report header and footer are inserted only when at least one of them exists in the
			// source.
			if (IsThereSection(SectionIndex.ReportHeader) || IsThereSection(SectionIndex.ReportFooter))
			{
				CopyReportHeaderFooter();
			}
			#endregion

			#region Copy Page Header/Footer

			// If either page section exists, both are copied; CopyPageHeaderFooter collapses the
			// missing one.
			if (IsThereSection(SectionIndex.PageHeader) || IsThereSection(SectionIndex.PageFooter))
			{
				CopyPageHeaderFooter();
			}
			else if (!IsThereSection(SectionIndex.PageHeader) && !IsThereSection(SectionIndex.PageFooter))
			{
				PageHeader pageHeader = null;
				PageFooter pageFooter = null;
				foreach (Section section in _managedActiveReport.Sections)
				{
					if (section is PageHeader)
					{
						pageHeader = section as PageHeader;
					}
					if (section is PageFooter)
					{
						pageFooter = section as PageFooter;
					}
				}
				_managedActiveReport.Sections.Remove(pageFooter);
				_managedActiveReport.Sections.Remove(pageHeader);
				_designerHost.DestroyComponent(pageFooter);
				_designerHost.DestroyComponent(pageHeader);
			}
			else
			{
				CopyPageHeaderFooter();
			}
			#endregion

			#region Copy GroupHeader/Footers
			// Group sections are probed in header/footer pairs starting at GroupHeader1. Each
			// found header moves the index ahead by two from GroupHeader1. For example, after the
			// first group the next probe is GroupHeader1 + 2. The loop stops at the first missing
			// header index.
			bool loopContinue = true;
			int groupCount = 0;
			for (int sectionIndex = SectionIndex.GroupHeader1.OrdinalIndex;
				loopContinue; )
			{
				if (IsThereSection(new SectionIndex(sectionIndex)))
				{
					groupCount++;
					CopyGroupHeaderFooter(sectionIndex, groupCount);
					sectionIndex = SectionIndex.GroupHeader1.OrdinalIndex + 2 * groupCount;
				}
				else
				{
					loopContinue = false;
				}
			}
			#endregion
		}

		/// <summary>
		/// Inserts a new group header/footer pair and fills it from the wrapped pair at accessIndex
		/// and accessIndex + 1. The new pair is found by lowercased name, "groupheader" or
		/// "groupfooter" followed by the group count, for example "groupheader2" for the second
		/// group.
		/// </summary>
		private void CopyGroupHeaderFooter(int accessIndex, int activeGroupCount)
		{
			_managedActiveReport.Sections.InsertGroupHF();
			SectionIndex accessGroupHeaderIndex = new SectionIndex(accessIndex);
			SectionIndex accessGroupFooterIndex = new SectionIndex(accessIndex + 1);
			AccessSection accessGroupHeader = null;
			AccessSection accessGroupFooter = null;
			GroupHeader activeGroupHeader = null;
			GroupFooter activeGroupFooter = null;
			foreach (Section section in _managedActiveReport.Sections)
			{
				if (section.Name.ToLower() == "groupheader" + activeGroupCount && section is GroupHeader)
				{	
					activeGroupHeader = section as GroupHeader;
				}
				if (section.Name.ToLower() == "groupfooter" + activeGroupCount && section is GroupFooter)
				{
					activeGroupFooter = section as GroupFooter;
				}
			}
			// If either named section is not found, nothing is copied, but the inserted pair stays
			// in the report.
			if (activeGroupHeader != null && activeGroupFooter != null)
			{
				if (IsThereSection(accessGroupHeaderIndex))
				{
					accessGroupHeader = _managedAccessReport.OpenSection(accessGroupHeaderIndex);
					activeGroupHeader.Height = accessGroupHeader.Height/1440f;
					activeGroupHeader.BackColor = ColorTranslator.FromOle(accessGroupHeader.BackColor);
					// A true KeepTogether value maps to GroupKeepTogether.All; false maps to None.
					activeGroupHeader.GroupKeepTogether = MapGroupKeepTogetherValue(accessGroupHeader.KeepTogether);
					activeGroupHeader.CanShrink = accessGroupHeader.CanShrink;
					activeGroupHeader.CanGrow = accessGroupHeader.CanShrink;
					activeGroupHeader.NewPage = MapNewPageValue(accessGroupHeader.ForceNewPage);
					CopyControls(accessGroupHeader, activeGroupHeader);
					accessGroupHeader.Dispose();
				}
				if (IsThereSection(accessGroupFooterIndex))
				{
					accessGroupFooter = _managedAccessReport.OpenSection(accessGroupFooterIndex);
					activeGroupFooter.Height = accessGroupFooter.Height/1440f;
					activeGroupFooter.Visible = accessGroupFooter.Visible;
					activeGroupFooter.BackColor = ColorTranslator.FromOle(accessGroupFooter.BackColor);
					// Unlike the header, the footer takes KeepTogether as a plain bool, and it
					// also copies Visible.
					activeGroupFooter.KeepTogether = accessGroupFooter.KeepTogether;
					activeGroupFooter.CanGrow = accessGroupFooter.CanShrink;
					activeGroupFooter.CanShrink = accessGroupFooter.CanShrink;
					activeGroupFooter.NewPage = MapNewPageValue(accessGroupFooter.ForceNewPage);
					CopyControls(accessGroupFooter, activeGroupFooter);
					accessGroupFooter.Dispose();
				}
			}
		}

		/// <summary>
		/// Fills the report's page header and footer from the wrapped ones. A side missing from the
		/// source gets height 0 and CanGrow false instead of being removed. Both report sections
		/// must already exist; a null one throws on its first use here.
		/// </summary>
		private void CopyPageHeaderFooter()
		{
			PageHeader activePageHeader = null;
			PageFooter activePageFooter = null;
			foreach (Section section in _managedActiveReport.Sections)
			{
				if (section is PageHeader)
				{
					activePageHeader = section as PageHeader;
				}
				if (section is PageFooter)
				{
					activePageFooter = section as PageFooter;
				}
			}
			if (IsThereSection(SectionIndex.PageHeader))
			{
				AccessSection accessPageHeader = _managedAccessReport.OpenSection(SectionIndex.PageHeader);
				activePageHeader.BackColor = ColorTranslator.FromOle(accessPageHeader.BackColor);
				activePageHeader.Height = accessPageHeader.Height/1440f;
				// The report section takes the wrapped section's name as well as its layout.
				activePageHeader.Name = accessPageHeader.Name;
				activePageHeader.Visible = accessPageHeader.Visible;
				CopyControls(accessPageHeader, activePageHeader);
				accessPageHeader.Dispose();
			}
			else
			{
				activePageHeader.Height = 0f;
				activePageHeader.CanGrow = false;				
			}
			if (IsThereSection(SectionIndex.PageFooter))
			{
				AccessSection accessPageFooter = _managedAccessReport.OpenSection(SectionIndex.PageFooter);
				activePageFooter.BackColor = ColorTranslator.FromOle(accessPageFooter.BackColor);
				activePageFooter.Height = accessPageFooter.Height / 1440f;
				activePageFooter.Name = accessPageFooter.Name;
				activePageFooter.Visible = accessPageFooter.Visible;
				CopyControls(accessPageFooter, activePageFooter);
				accessPageFooter.Dispose();
			}
			else
			{
				activePageFooter.Height = 0f;
				activePageFooter.CanGrow = false;				
			}
		}

		/// <summary>
		/// Adds a report header/footer pair first, then fills each side from the wrapped section. A
		/// missing side is collapsed to height 0 with CanGrow false.
		/// </summary>
		private void CopyReportHeaderFooter()
		{
			_managedActiveReport.Sections.InsertReportHF();
			ReportHeader activeReportHeader = null;
			ReportFooter activeReportFooter = null;
			foreach (Section section in _managedActiveReport.Sections)
			{
				if (section is ReportHeader)
				{
					activeReportHeader = section as ReportHeader;
				}
				if (section is ReportFooter)
				{
					activeReportFooter = section as ReportFooter;
				}
			}
			if (IsThereSection(SectionIndex.ReportHeader))
			{
				AccessSection accessReportHeader = _managedAccessReport.OpenSection(SectionIndex.ReportHeader);
				activeReportHeader.BackColor = ColorTranslator.FromOle(accessReportHeader.BackColor);
				activeReportHeader.CanShrink = accessReportHeader.CanShrink;
				activeReportHeader.CanGrow = accessReportHeader.CanShrink;
				activeReportHeader.NewPage = MapNewPageValue(accessReportHeader.ForceNewPage);
				activeReportHeader.Height = accessReportHeader.Height/1440f;
				activeReportHeader.Name = accessReportHeader.Name;
				activeReportHeader.Visible = accessReportHeader.Visible;
				CopyControls(accessReportHeader, activeReportHeader);
				accessReportHeader.Dispose();
			}
			else
			{
				activeReportHeader.Height = 0f;
				activeReportHeader.CanGrow = false;
			}
			if (IsThereSection(SectionIndex.ReportFooter))
			{
				AccessSection accessReportFooter = _managedAccessReport.OpenSection(SectionIndex.ReportFooter);
				activeReportFooter.BackColor = ColorTranslator.FromOle(accessReportFooter.BackColor);
				activeReportFooter.CanShrink = accessReportFooter.CanShrink;
				activeReportFooter.CanGrow = accessReportFooter.CanShrink;
				activeReportFooter.NewPage = MapNewPageValue(accessReportFooter.ForceNewPage);
				activeReportFooter.Height = accessReportFooter.Height/1440f;
				activeReportFooter.Name = accessReportFooter.Name;
				activeReportFooter.Visible = accessReportFooter.Visible;
				CopyControls(accessReportFooter, activeReportFooter);
				accessReportFooter.Dispose();
			}
			else
			{
				activeReportFooter.Height = 0f;
				activeReportFooter.CanGrow = false;
			}
		}

		/// <summary>
		/// Copies the wrapped detail's layout onto the first Detail section of the report, then
		/// copies its controls. Every property is set through a TypeDescriptor lookup and is
		/// skipped when no property of that name is found.
		/// </summary>
		private void CopyDetail(AccessSection detail)
		{
			Detail activeDetail = null;
			foreach (Section section in _managedActiveReport.Sections)
			{
				if (section is Detail)
				{
					activeDetail = section as Detail;
					break;
				}
			}
			if (activeDetail != null)
			{
				PropertyDescriptor heightProperty = TypeDescriptor.GetProperties(activeDetail)["Height"];
				// For example, a height of 2160 becomes 1.5.
				if (heightProperty != null) heightProperty.SetValue(activeDetail, (Convert.ToSingle(detail.Height) / 1440));
				PropertyDescriptor backColorProperty = TypeDescriptor.GetProperties(activeDetail)["BackColor"];
				if (backColorProperty != null) backColorProperty.SetValue(activeDetail, ColorTranslator.FromOle(detail.BackColor));
				PropertyDescriptor keepTogetherProperty = TypeDescriptor.GetProperties(activeDetail)["KeepTogether"];
				if (keepTogetherProperty != null) keepTogetherProperty.SetValue(activeDetail, detail.KeepTogether);
				PropertyDescriptor canShrinkProperty = TypeDescriptor.GetProperties(activeDetail)["CanShrink"];
				if (canShrinkProperty != null) canShrinkProperty.SetValue(activeDetail, detail.CanShrink);
				PropertyDescriptor canGrowProperty = TypeDescriptor.GetProperties(activeDetail)["CanGrow"];
				if (canGrowProperty != null) canGrowProperty.SetValue(activeDetail, detail.CanShrink);
				PropertyDescriptor newPageProperty = TypeDescriptor.GetProperties(activeDetail)["NewPage"];
				if (newPageProperty != null) newPageProperty.SetValue(activeDetail, MapNewPageValue(detail.ForceNewPage));
				PropertyDescriptor visibleProperty = TypeDescriptor.GetProperties(activeDetail)["Visible"];
				if (visibleProperty != null) visibleProperty.SetValue(activeDetail, detail.Visible);
				CopyControls(detail, activeDetail);
			}
		}

		/// <summary>
		/// Dispatches each wrapped control by its full runtime type name to the matching Copy
		/// method and adds the result to the target section. Types that match no case are skipped.
		/// </summary>
		private void CopyControls(AccessSection accessSection, Section activeSection)
		{
			AccessControlCollection accessControlCollection = accessSection.OpenControlCollection();

			// move thru the controls that are in access report
			foreach (object accessControl in accessControlCollection)
				switch (accessControl.GetType().ToString())
				{
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessEmbeddedImage":
						AccessEmbeddedImage accessControlImage = accessControl as AccessEmbeddedImage;

						if (accessControlImage != null)
						{
							activeSection.Controls.Add(CopyImage(accessControlImage));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessLabel":
						AccessLabel accessControlLabel = accessControl as AccessLabel;
						if (accessControlLabel != null)
						{
							activeSection.Controls.Add(CopyLabel(accessControlLabel));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessLine":
						AccessLine accessControlLine = accessControl as AccessLine;
						if (accessControlLine != null)
						{
							activeSection.Controls.Add(CopyLine(accessControlLine));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessPagebreak":
						AccessPagebreak accessControlPageBreak = accessControl as AccessPagebreak;
						if (accessControlPageBreak != null)
						{
							activeSection.Controls.Add(CopyPageBreak(accessControlPageBreak));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessRectangle":
						AccessRectangle accessControlRectangle = accessControl as AccessRectangle;
						if (accessControlRectangle != null)
						{
							activeSection.Controls.Add(CopyRectangle(accessControlRectangle));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessSubreport":
						AccessSubreport accessControlSubReport = accessControl as AccessSubreport;
						if (accessControlSubReport != null)
						{
							activeSection.Controls.Add(CopySubReport(accessControlSubReport));
						}
						break;
					case @"DataDynamics.ActiveReports.Wizard.AccessWrapper.Controls.AccessTextbox":
						AccessTextbox accessControlText = accessControl as AccessTextbox;
						if (accessControlText != null)
							activeSection.Controls.Add(CopyTextBox(accessControlText));
						break;
				}
		}

		#region Copy Methods

		/// <summary>
		/// Creates a TextBox component named after the wrapped control with spaces and dots
		/// removed; for example, "Order Total.1" becomes "OrderTotal1". The same stripping is done
		/// by every Copy method.
		/// </summary>
		private TextBox CopyTextBox(AccessTextbox accessTextBox)
		{
			TextBox activeTextBox =
				_designerHost.CreateComponent(typeof (TextBox), accessTextBox.Name.Replace(" ", "").Replace(".", "")) as TextBox;
			activeTextBox.Visible = accessTextBox.Visible;
			activeTextBox.Tag = accessTextBox.Tag;
			activeTextBox.Location = new PointF((accessTextBox.Left/1440f), (accessTextBox.Top/1440f));
			activeTextBox.Size = (new SizeF((accessTextBox.Width/1440f), (accessTextBox.Height/1440f)));
			activeTextBox.SummaryRunning = MapRunningSum(accessTextBox.RunningSum);
			// The summary function is read from the control source expression; a plain field name
			// has no match and gives Sum.
			activeTextBox.SummaryFunc = GetSumFuncFromExpr(accessTextBox.ControlSource.ToString());
			activeTextBox.Alignment = MapTextAlignment(accessTextBox.TextAlign);
			MapBorder(accessTextBox.BorderStyle, accessTextBox.BorderWidth, accessTextBox.SpecialEffect,
					  accessTextBox.BorderColor, activeTextBox);
			activeTextBox.Font = MapFont(accessTextBox.FontName, accessTextBox.FontSize, accessTextBox.FontWeight,
										 accessTextBox.FontItalic, accessTextBox.FontUnderline);
			activeTextBox.Visible = accessTextBox.Visible;
			activeTextBox.Tag = accessTextBox.Tag;
			string controlSource = accessTextBox.ControlSource;
			// A source that does not start with "=" is treated as a field binding. For example,
			// "Amount" sets DataField, while "=Sum([Amount])" does not. Text is set to the source
			// in both cases.
			if (controlSource != "" && controlSource.Substring(0, 1) != "=")
				activeTextBox.DataField = controlSource;
			activeTextBox.Text = controlSource;
			// A BackStyle of 0 maps to a transparent background; any other value uses the wrapped
			// back colour.
			if (accessTextBox.BackStyle == 0)
			{
				activeTextBox.BackColor = Color.Transparent;
			}
			else
			{
				activeTextBox.BackColor = ColorTranslator.FromOle(accessTextBox.BackColor);
			}
			activeTextBox.ForeColor = ColorTranslator.FromOle(accessTextBox.ForeColor);
			return activeTextBox;
		}

		/// <summary>
		/// Creates a SubReport sized and placed from the wrapped control. Its ReportName is taken
		/// from the source object name.
		/// </summary>
		private SubReport CopySubReport(AccessSubreport accessSubReport)
		{
			SubReport subReport =
				_designerHost.CreateComponent(typeof (SubReport),
											  accessSubReport.Name.Replace(" ", "").Replace(".", "")) as SubReport;
			MapBorder(accessSubReport.BorderStyle, accessSubReport.BorderWidth, accessSubReport.SpecialEffect,
					  accessSubReport.BorderColor, subReport);
			subReport.Height = (accessSubReport.Height/1440f);
			subReport.Width = (accessSubReport.Width/1440f);
			subReport.Location = new PointF((accessSubReport.Left/1440f), (accessSubReport.Top/1440f));
			subReport.Size = new SizeF((accessSubReport.Width/1440f), (accessSubReport.Height/1440f));
			// When a dot appears after position 0, only the text after the first dot is kept, with
			// spaces removed. For example, "Report.Sales Summary" becomes "SalesSummary".
			// Otherwise the whole name is used with dots and spaces removed.
			if (accessSubReport.SourceObjectName.IndexOf(".") > 0)
			{
				subReport.ReportName = accessSubReport.SourceObjectName.Substring(
					accessSubReport.SourceObjectName.IndexOf("."),
					accessSubReport.SourceObjectName.Length - accessSubReport.SourceObjectName.IndexOf(".")).Replace(
					".", "").Replace(" ", "");
			}
			else
			{
				subReport.ReportName = accessSubReport.SourceObjectName.Replace(".", "").Replace(" ", "");
			}
			return subReport;
		}

		private Label CopyLabel(AccessLabel accessLabel)
		{
			Label label = _designerHost.CreateComponent(typeof (Label), accessLabel.Name.Replace(" ", "").Replace(".", "")) as Label;
			label.Alignment = MapTextAlignment(accessLabel.TextAlign);
			MapBorder(accessLabel.BorderStyle, accessLabel.BorderWidth, accessLabel.SpecialEffect,
					  accessLabel.BorderColor, label);
			label.Font = MapFont(accessLabel.FontName, accessLabel.FontSize, accessLabel.FontWeight, accessLabel.FontItalic,
								 accessLabel.FontUnderline);
			label.Visible = accessLabel.Visible;
			label.Tag = accessLabel.Tag;
			label.Text = accessLabel.Caption;
			label.Location = new PointF((accessLabel.Left/1440f), (accessLabel.Top/1440f));
			label.Size = new SizeF((accessLabel.Width / 1440f), (accessLabel.Height / 1440f));

			if (accessLabel.BackStyle == 0)
			{
				label.BackColor = Color.Transparent;
			}
			else
			{
				label.BackColor = ColorTranslator.FromOle(accessLabel.BackColor);
			}
			label.ForeColor = ColorTranslator.FromOle(accessLabel.ForeColor);
			return label;
		}

		/// <summary>
		/// A line has no box, so its end points are derived from the wrapped position and extent.
		/// For example, Left 1440 and Width 2880 give X1 = 1 and X2 = 3. Colour and style come from
		/// the wrapped border settings.
		/// </summary>
		private Line CopyLine(AccessLine accessLine)
		{
			Line line =
				_designerHost.CreateComponent(typeof (Line), accessLine.Name.Replace(" ", "").Replace(".", "")) as Line;
			MapBorder(accessLine.BorderStyle, accessLine.BorderWidth, accessLine.SpecialEffect,
					  accessLine.BorderColor, line);
			line.LineColor = ColorTranslator.FromOle(accessLine.BorderColor);
			line.LineStyle = MapLineStyle(accessLine.BorderStyle);
			// The border width is passed straight through as the line weight, with no division by
			// 1440.
			line.LineWeight = accessLine.BorderWidth;
			line.Visible = accessLine.Visible;
			line.Tag = accessLine.Tag;
			line.X1 = (accessLine.Left / 1440f);
			line.X2 = ((accessLine.Width / 1440f) + line.X1);
			line.Y1 = (accessLine.Top / 1440f);
			line.Y2 = ((accessLine.Height / 1440f) + line.Y1);
			return line;
		}

		private PageBreak CopyPageBreak(AccessPagebreak accessPageBreak)
		{
			PageBreak pageBreak =
				_designerHost.CreateComponent(typeof (PageBreak), accessPageBreak.Name.Replace(" ", "").Replace(".", "")) as PageBreak;
			MapBorder(accessPageBreak.BorderStyle, accessPageBreak.BorderWidth, accessPageBreak.SpecialEffect,
					  accessPageBreak.BorderColor, pageBreak);
			pageBreak.Tag = accessPageBreak.Tag;
			pageBreak.Visible = accessPageBreak.Visible;
			pageBreak.Location = new PointF((accessPageBreak.Left/1440f), (accessPageBreak.Top/1440f));
			pageBreak.Size = new SizeF((accessPageBreak.Width/1440f), (accessPageBreak.Height/1440f));
			return pageBreak;
		}

		private Shape CopyRectangle(AccessRectangle accessRectangle)
		{
			Shape shape =
				_designerHost.CreateComponent(typeof (Shape), accessRectangle.Name.Replace(" ", "").Replace(".", "")) as Shape;
			MapBorder(accessRectangle.BorderStyle, accessRectangle.BorderWidth, accessRectangle.SpecialEffect,
					  accessRectangle.BorderColor, shape);
			shape.Location = new PointF((accessRectangle.Left / 1440f), (accessRectangle.Top / 1440f));
			shape.Size = new SizeF((accessRectangle.Width / 1440f), (accessRectangle.Height / 1440f));

			if (accessRectangle.BackStyle == 0)
			{
				shape.BackColor = Color.Transparent;
			}
			else
			{
				shape.BackColor = ColorTranslator.FromOle(accessRectangle.BackColor);
			}
			shape.Tag = accessRectangle.Tag;
			return shape;
		}


		/// <summary>
		/// The image is read last, after layout is set, because MapPictureImage may change the
		/// selection in the source.
		/// </summary>
		private Picture CopyImage(AccessEmbeddedImage accessImage)
		{
			Picture activeImage =
				_designerHost.CreateComponent(typeof (Picture), accessImage.Name.Replace(" ", "").Replace(".", "")) as Picture;
			activeImage.PictureAlignment = MapPictureAlignment(accessImage.PictureAlignment);
			MapBorder(accessImage.BorderStyle, accessImage.BorderWidth, accessImage.SpecialEffect,
					  accessImage.BorderColor, activeImage);
			activeImage.Visible = accessImage.Visible;
			activeImage.Tag = accessImage.Tag;
			activeImage.Location = new PointF((accessImage.Left / 1440f), (accessImage.Top / 1440f));
			activeImage.Size = new SizeF((accessImage.Width / 1440f), (accessImage.Height / 1440f));
			activeImage.Image = MapPictureImage(accessImage);
			return activeImage;
		}

		#endregion

		#region Maps

		/// <summary>
		/// Returns the NewPage member whose numeric value equals the byte; any other value gives
		/// None.
		/// </summary>
		private NewPage MapNewPageValue(byte accessValue)
		{
			switch (accessValue)
			{
				case ((int) NewPage.After):
					return NewPage.After;
				case ((int) NewPage.Before):
					return NewPage.Before;
				case ((int) NewPage.BeforeAfter):
					return NewPage.BeforeAfter;
				default:
					return NewPage.None;
			}
		}

		private GroupKeepTogether MapGroupKeepTogetherValue(bool accessValue)
		{
			if (accessValue == true)
				return GroupKeepTogether.All;
			return GroupKeepTogether.None;
		}

		/// <summary>
		/// Matches the byte against the numeric values of SummaryRunning.Group and
		/// SummaryRunning.All; anything else gives None.
		/// </summary>
		private SummaryRunning MapRunningSum(byte accessValue)
		{
			switch (accessValue)
			{
				case ((int) SummaryRunning.Group):
					return SummaryRunning.Group;
				case ((int) SummaryRunning.All):
					return SummaryRunning.All;
				default:
					return SummaryRunning.None;
			}
		}

		/// <summary>
		/// Takes the first word followed by "(" after an "=" anywhere in the input, lowercases it
		/// and maps it to a summary function. For example, "= Avg ( [Price] )" gives "avg" and then
		/// Avg. No match, or a name not listed, falls through to Sum.
		/// </summary>
		private SummaryFunc GetSumFuncFromExpr(string input)
		{
			var matchPattern = new Regex(@"\s*=\s*(\w+)\s*\(");
			string functionName = matchPattern.Match(input).Groups[1].Value.ToLower(CultureInfo.InvariantCulture);
			switch (functionName)
			{
				case "sum":
					return SummaryFunc.Sum;
				case "count":
					return SummaryFunc.Count;
				case "avg":
					return SummaryFunc.Avg;
				case "min":
					return SummaryFunc.Min;
				case "max":
					return SummaryFunc.Max;
				case "stdev":
					return SummaryFunc.StdDev;
				case "stdevp":
					return SummaryFunc.StdDevP;
				case "davg":
					return SummaryFunc.DAvg;
				case "dcount":
					return SummaryFunc.DCount;
				case "dstdev":
					return SummaryFunc.DStdDev;
				case "dstdevp":
					return SummaryFunc.DStdDevP;
				case "dsum":
					return SummaryFunc.DSum;
				case "dvar":
					return SummaryFunc.DVar;
				case "dvarp":
					return SummaryFunc.DVarP;
			}
			return SummaryFunc.Sum;
		}

		/// <summary>
		/// Codes 1, 2 and 3 give Left, Center and Right; every other value, 0 included, gives Left.
		/// </summary>
		private TextAlignment MapTextAlignment(byte accessValue)
		{
			switch (accessValue)
			{
				case 1:
					return TextAlignment.Left;
				case 2:
					return TextAlignment.Center;
				case 3:
					return TextAlignment.Right;
				default:
					return TextAlignment.Left;
			}
		}

		/// <summary>
		/// Sets all four border colours from the OLE colour every time. Styles are set only when
		/// the mapped style is not None, so BorderStyle 0 leaves the control's existing styles in
		/// place.
		/// </summary>
		private void MapBorder(byte BorderStyle, byte BorderWidth, byte SpecialEffect, int BorderColor,
		                       ARControl activeControl)
		{
			activeControl.Border.BottomColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.TopColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.LeftColor = ColorTranslator.FromOle(BorderColor);
			activeControl.Border.RightColor = ColorTranslator.FromOle(BorderColor);

			// SpecialEffect 4 turns on the shadow and forces the width to 1, so the style maps to
			// its thin variant; for example, style 1 becomes Solid.
			if (SpecialEffect == 4)
			{
				BorderWidth = 1;
				activeControl.Border.Shadow = true;
			}

			BorderLineStyle borderLineStyle = MapBorderStyle(BorderStyle, BorderWidth);

			//If Access borderstyle set to none it is 0. Otherwise it is set to the correct border.
			if (borderLineStyle != BorderLineStyle.None)
			{
				activeControl.Border.BottomStyle = borderLineStyle;
				activeControl.Border.TopStyle = borderLineStyle;
				activeControl.Border.LeftStyle = borderLineStyle;
				activeControl.Border.RightStyle = borderLineStyle;
			}
		}

		/// <summary>
		/// Picks a line style from the border style code and uses the width to choose how thick it
		/// is. For example, style 1 with width 3 gives ExtraThickSolid, width 2 gives ThickSolid,
		/// and width 0 or 1 gives Solid. For the other styles, any width above 1 gives the thick
		/// variant, and codes outside 1 to 7 give None.
		/// </summary>
		private BorderLineStyle MapBorderStyle(byte BorderStyle, byte borderWidth)
		{
			BorderLineStyle returnStyle = BorderLineStyle.None;

			switch (BorderStyle)
			{
				case 1:
					if (borderWidth > 2)
					{
						returnStyle = BorderLineStyle.ExtraThickSolid;
					}
					else if (borderWidth > 1)
					{
						returnStyle = BorderLineStyle.ThickSolid;
					}
					else
					{
						returnStyle = BorderLineStyle.Solid;
					}
					break;
				case 2:
				case 3:
					if (borderWidth > 1)
					{
						returnStyle = BorderLineStyle.ThickDash;
					}
					else
					{
						returnStyle = BorderLineStyle.Dash;
					}
					break;
				case 4:
				case 5:
					if (borderWidth > 1)
					{
						returnStyle = BorderLineStyle.ThickDot;
					}
					else
					{
						returnStyle = BorderLineStyle.Dot;
					}
					break;
				case 6:
					if (borderWidth > 1)
					{
						returnStyle = BorderLineStyle.ThickDashDot;
					}
					else
					{
						returnStyle = BorderLineStyle.DashDot;
					}
					break;
				case 7:
					if (borderWidth > 1)
					{
						returnStyle = BorderLineStyle.ThickDashDotDot;
					}
					else
					{
						returnStyle = BorderLineStyle.DashDotDot;
					}
					break;
				default:
					returnStyle = BorderLineStyle.None;
					break;
			}
			return returnStyle;
		}

		/// <summary>
		/// Uses the same code grouping as MapBorderStyle but ignores width. Code 0 gives
		/// Transparent, and an unknown code gives Solid rather than None.
		/// </summary>
		private LineStyle MapLineStyle(byte accessValue)
		{
			switch (accessValue)
			{
				case 0:
					return LineStyle.Transparent;
				case 1:
					return LineStyle.Solid;
				case 2:
				case 3:
					return LineStyle.Dash;
				case 4:
				case 5:
					return LineStyle.Dot;
				case 6:
					return LineStyle.DashDot;
				case 7:
					return LineStyle.DashDotDot;
				default:
					return LineStyle.Solid;
			}
		}

		/// <summary>
		/// Codes 0 to 4 map to the four corners and Center; any other value also gives Center.
		/// </summary>
		private PictureAlignment MapPictureAlignment(byte accessValue)
		{
			switch (accessValue)
			{
				case 0:
					return PictureAlignment.TopLeft;
				case 1:
					return PictureAlignment.TopRight;
				case 2:
					return PictureAlignment.Center;
				case 3:
					return PictureAlignment.BottomLeft;
				case 4:
					return PictureAlignment.BottomRight;
				default:
					return PictureAlignment.Center;
			}
		}

		/// <summary>
		/// When PictureType is 1, the image is loaded from the file path held in Picture. Otherwise
		/// the image alone is selected in its parent, command 190 is run on the application, and a
		/// bitmap is read from the clipboard. The method returns null when no bitmap is there.
		/// </summary>
		private Image MapPictureImage(AccessEmbeddedImage accessImage)
		{
			if (accessImage.PictureType == 1)
			{
				return Image.FromFile(accessImage.Picture.ToString());
			}
			AccessHelper.ClearSelection(accessImage.Parent);
			accessImage.InSelection = true;
			AccessHelper.CallMethod(accessImage.Application, "RunCommand", new object[] { 190 });
			IDataObject ido = Clipboard.GetDataObject();
			if (ido.GetDataPresent(DataFormats.Bitmap))
			{
				return (Image)ido.GetData(DataFormats.Bitmap);
			}
			return null;
		}

		/// <summary>
		/// Any nonzero weight counts as bold, and it is combined with italic and underline into one
		/// FontStyle. The size is in points, so a size of 10 with weight 700 and italic gives a 10
		/// pt bold italic font.
		/// </summary>
		private Font MapFont(string fontName, short fontSize, short fontWeight, bool fontItalic, bool fontUnderline)
		{
			if (fontWeight != 0)
			{
				if (fontItalic)
				{
					if (fontUnderline)
					{
						return new Font(fontName, fontSize,
										FontStyle.Bold |
										FontStyle.Italic |
										FontStyle.Underline, GraphicsUnit.Point);
					}
					return new Font(fontName, fontSize,
									FontStyle.Bold |
									FontStyle.Italic, GraphicsUnit.Point);
				}
				if (fontUnderline)
				{
					return new Font(fontName, fontSize,
									FontStyle.Bold |
									FontStyle.Underline, GraphicsUnit.Point);
				}
				return new Font(fontName, fontSize, FontStyle.Bold, GraphicsUnit.Point);
			}
			if (fontItalic)
			{
				if (fontUnderline)
				{
					return new Font(fontName, fontSize,
									FontStyle.Italic |
									FontStyle.Underline, GraphicsUnit.Point);
				}
				return new Font(fontName, fontSize, FontStyle.Italic, GraphicsUnit.Point);
			}
			if (fontUnderline)
			{
				return new Font(fontName, fontSize, FontStyle.Underline, GraphicsUnit.Point);
			}
			return new Font(fontName, fontSize, FontStyle.Regular, GraphicsUnit.Point);
		}

		#endregion

		#region Is there methods

		/// <summary>
		/// Reports whether the wrapped report can open the section. Only AccessWrapperException
		/// counts as absent; other exceptions propagate. Each call opens and disposes its own
		/// section, so callers that need the section open it again.
		/// </summary>
		private bool IsThereSection(SectionIndex sectionIndex)
		{
			AccessSection accessSection = null;
			try
			{
				accessSection = _managedAccessReport.OpenSection(sectionIndex);
				return true;
			}
			catch (AccessWrapperException)
			{
				return false;
			}
			finally
			{
				if (accessSection != null)
				{
					accessSection.Dispose();
				}
			}
		}

		private bool IsThereGroupLevel(int groupLevel)
		{
			AccessGroupLevel accessGroupLevel = null;
			try
			{
				accessGroupLevel = _managedAccessReport.OpenGroupLevel(groupLevel);
				return true;
			}
			catch (AccessWrapperException)
			{
				return false;
			}
			finally
			{
				if (accessGroupLevel != null)
				{
					accessGroupLevel.Dispose();
				}
			}
		}

		#endregion

		#endregion
	}
}
