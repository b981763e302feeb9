using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using DataDynamics.ActiveReports.Wizard;
using Microsoft.Win32;
using VisualStudioStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataDynamics.ActiveReports.Tests
{
	/// <summary>
	/// The Access import wizards as Visual Studio runs them from the item template (the example
	/// start on the Visual Studio stand-in), with the windows driven as a user would.
	/// </summary>
	public sealed class WizardTests
	{
		/// <summary>
		/// Generated code is expected in namespace Reports, matching this folder's name.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Reports");
		/// <summary>
		/// Set by the last Import step from the results box after Finish.
		/// </summary>
		string progress;

		public WizardTests()
		{
			// The missing-program test runs it with "/u" and calls it again with no arguments
			// afterwards.
			SetupStandIn.Setup.Main(new string[0]);
		}

		static string EnginePath(string file)
		{
			// The reference lines the wizards print are expected under the install folder read
			// here.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GrapeCity\ActiveReports 6"))
			{
				return Path.Combine((string)key.GetValue("InstallPath"), file);
			}
		}

		[Fact]
		public void TheAccessWizardImportsTheTickedReportsIntoTheProject()
		{
			// Indexes 1 and 2 are the first two reports after "(Select All)".
			string output = Run(new[] { "access", "cs", folder }, Import(1, 2));

			Assert.Contains("Starting Work on Sales by Category", progress);
			Assert.Contains("Report Customer List converted.", progress);
			// Names starting with S sort first, then shorter first, so each code file comes before
			// its Designer file.
			Assert.Equal(new[] { "SalesbyCategory.cs", "SalesbyCategory.Designer.cs", "CustomerList.cs", "CustomerList.Designer.cs" },
				Directory.GetFiles(folder).Select(Path.GetFileName).OrderByDescending(f => f.StartsWith("S")).ThenBy(f => f.Length));
			Assert.Contains("item      CustomerList.Designer.cs", output);
			Assert.DoesNotContain("ImportAccessReport", output);
			Assert.Contains("reference " + EnginePath("ActiveReports6.dll"), output);
			Assert.Contains("reference " + EnginePath("ActiveReports.Viewer6.dll"), output);

			string code = File.ReadAllText(Path.Combine(folder, "CustomerList.cs"));
			Assert.Contains("namespace Reports", code);
			Assert.Contains("public partial class CustomerList : ActiveReport", code);
			// Report settings come out as comment lines in the generated code.
			Assert.Contains("//   DataSource.SQL = Select * from [Customers]", code);
			Assert.Contains("//     ColumnCount = 2", code);
			Assert.Contains("//     TextBox City", code);
			Assert.Contains("partial class CustomerList", File.ReadAllText(Path.Combine(folder, "CustomerList.Designer.cs")));
		}

		[Fact]
		public void TheWebAccessWizardImportsIntoAWebSite()
		{
			// Index 3 alone; the web variant writes only a page code file, with no designer file.
			string output = Run(new[] { "webaccess", "web", folder }, Import(3));

			Assert.Equal(new[] { "SalesSummary.cs" }, Directory.GetFiles(folder).Select(Path.GetFileName));
			Assert.Contains("item      SalesSummary.cs", output);
			Assert.Contains("reference " + EnginePath("ActiveReports6.dll"), output);
			string code = File.ReadAllText(Path.Combine(folder, "SalesSummary.cs"));
			Assert.Contains("public partial class SalesSummary : System.Web.UI.Page", code);
			Assert.Contains("//   DataSource.SQL = Select * from [Category Sales]", code);
		}

		[Theory]
		[InlineData("access", "cs")]
		[InlineData("webaccess", "web")]
		public void SelectAllTicksEveryReportAndNextNeedsATickedOne(string wizardName, string language)
		{
			Run(new[] { wizardName, language, folder },
				() => Click("btnShowDialog"),
				() => User.ChooseFile(ReportConversionTests.SampleDatabase.FullName),
				() =>
				{
					WizardLibrary wizard = User.Window<WizardLibrary>();
					var reports = User.Find<CheckedListBox>(wizard, "clbReportsToExport");
					Assert.False(wizard.NextButton.Enabled);
					// Index 0 is "(Select All)": ticking it ticks the three reports as well, so
					// four are checked, and unticking it clears them all.
					reports.SetItemChecked(0, true);
					Assert.Equal(4, reports.CheckedItems.Count);
					Assert.True(wizard.NextButton.Enabled);
					reports.SetItemChecked(0, false);
					Assert.Empty(reports.CheckedItems);
					Assert.False(wizard.NextButton.Enabled);
					reports.SetItemChecked(2, true);
					Assert.True(wizard.NextButton.Enabled);
					reports.SetItemChecked(2, false);
					Assert.False(wizard.NextButton.Enabled);
					reports.SetItemChecked(3, true);
					// Reopening the file dialog; ClickLater posts the click so this step can end
					// before that modal dialog runs.
					return Click("btnShowDialog");
				},
				// Choosing the database again drops the ticks, and Next with them
				() => User.ChooseFile(ReportConversionTests.SampleDatabase.FullName),
				() =>
				{
					WizardLibrary wizard = User.Window<WizardLibrary>();
					Assert.Empty(User.Find<CheckedListBox>(wizard, "clbReportsToExport").CheckedItems);
					Assert.False(wizard.NextButton.Enabled);
					User.Find<Button>(wizard, "cancelButton").PerformClick();
					return true;
				});

			// Cancel leaves no files behind.
			Assert.Empty(Directory.GetFiles(folder));
		}

		[Fact]
		public void TheProjectsLanguageChoosesTheTemplatesAndAnotherLanguageFailsEachReport()
		{
			var visualStudio = new VisualStudio();
			// A VB project: the VB templates are used, so the code starts with a lowercase imports
			// line and settings are commented with an apostrophe.
			Project vb = visualStudio.NewProject(Path.Combine(folder, "vb"), "Reports", VSLangProj.PrjKind.prjKindVBProject,
				EnvDTE.CodeModelLanguageConstants.vsCMLanguageVB);
			using (new User(Import(3)))
				Example.Program.AddItem(visualStudio, vb, new AccessWizard(), new[] { "ImportAccessReport.vb" });
			Assert.Equal(new[] { "SalesSummary.vb", "SalesSummary.Designer.vb" }, vb.ItemFiles.Select(Path.GetFileName));
			string code = File.ReadAllText(Path.Combine(vb.Folder, "SalesSummary.vb"));
			Assert.StartsWith("imports system", code);
			Assert.Contains("'   DataSource.SQL = Select * from [Category Sales]", code);

			// A C# project kind with the VC code-model language: each ticked report fails, and
			// only errors.log is added.
			Project other = visualStudio.NewProject(Path.Combine(folder, "vc"), "Reports", VSLangProj.PrjKind.prjKindCSharpProject,
				EnvDTE.CodeModelLanguageConstants.vsCMLanguageVC);
			using (new User(Import(2, 3)))
				Example.Program.AddItem(visualStudio, other, new AccessWizard(), new[] { "ImportAccessReport.cs" });
			Assert.Equal(new[] { "errors.log" }, other.ItemFiles.Select(Path.GetFileName));
			string errors = File.ReadAllText(Path.Combine(other.Folder, "errors.log"));
			Assert.Contains("Report Customer List failed:", errors);
			Assert.Contains("Report Sales Summary failed:", errors);
		}

		[Fact]
		public void AFailingReportGoesIntoTheErrorLogAndTheOthersAreImported()
		{
			// A folder where the report's code file belongs can't be written as a file
			Directory.CreateDirectory(Path.Combine(folder, "CustomerList.cs"));
			// Index 0 ticks all three reports; only Customer List fails, on the folder in its way.
			string output = Run(new[] { "access", "cs", folder }, Import(0));

			Assert.Contains("item      SalesbyCategory.cs", output);
			Assert.Contains("item      SalesSummary.Designer.cs", output);
			Assert.DoesNotContain("item      CustomerList", output);
			Assert.Contains("item      errors.log", output);
			string errors = File.ReadAllText(Path.Combine(folder, "errors.log"));
			Assert.Contains("Report Customer List failed:", errors);
			Assert.DoesNotContain("Sales", errors);
		}

		[Fact]
		public void WithoutAccessBothWizardsShowTheirMessageAndDeleteThePlaceholder()
		{
			SetupStandIn.Setup.Main(new[] { "/u" });
			try
			{
				var captions = new List<string>();
				foreach (string wizard in new[] { "access", "webaccess" })
				{
					// Each wizard gets its own subfolder; the web one runs with the web language.
					string output = Run(new[] { wizard, wizard == "access" ? "cs" : "web", Path.Combine(folder, wizard) },
						() => User.AnswerMessage(captions));
					Assert.DoesNotContain("item", output);
					Assert.Empty(Directory.GetFiles(Path.Combine(folder, wizard)));
				}
				// One message per wizard, both with the same caption.
				Assert.Equal(new[] { "Install Microsoft Access", "Install Microsoft Access" }, captions);
			}
			finally
			{
				SetupStandIn.Setup.Main(new string[0]);
			}
		}

		/// <summary>
		/// Starts the example as a user does and acts on its windows; gives what it printed.
		/// </summary>
		internal static string Run(string[] args, params Func<bool>[] steps)
		{
			// Console.Out is restored in finally even when Main or a step fails.
			var writer = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(writer);
			try
			{
				using (new User(steps))
					Assert.Equal(0, Example.Program.Main(args));
			}
			finally
			{
				Console.SetOut(console);
			}
			return writer.ToString();
		}

		/// <summary>
		/// Chooses the sample database, ticks the reports at the indexes ("(Select All)" is 0),
		/// goes to page two and finishes.
		/// </summary>
		Func<bool>[] Import(params int[] reports)
		{
			return new Func<bool>[]
			{
				() => Click("btnShowDialog"),
				() => User.ChooseFile(ReportConversionTests.SampleDatabase.FullName),
				() =>
				{
					// Only ticks; index 0 would tick every report.
					var list = User.Find<CheckedListBox>(User.Window<WizardLibrary>(), "clbReportsToExport");
					foreach (int report in reports)
						list.SetItemChecked(report, true);
					return true;
				},
				() =>
				{
					WizardLibrary wizard = User.Window<WizardLibrary>();
					wizard.NextButton.PerformClick();
					// Next reaches the second and last page, where Finish is enabled; the
					// conversion is over by the time PerformClick returns, so the results text can
					// be read at once.
					Assert.Equal("ActiveReports Wizard for Access Reports (Page 2 of 2)", wizard.Text);
					Assert.True(wizard.FinishButton.Enabled);
					wizard.FinishButton.PerformClick();
					progress = User.Find<System.Windows.Forms.TextBox>(wizard, "txtExportResults").Text;
					return true;
				},
			};
		}

		/// <summary>
		/// Returns false while no wizard window is visible, so User retries on later ticks until
		/// its deadline.
		/// </summary>
		static bool Click(string button)
		{
			WizardLibrary wizard = User.Window<WizardLibrary>();
			if (wizard == null)
				return false;
			User.ClickLater(User.Find<Button>(wizard, button));
			return true;
		}
	}
}
