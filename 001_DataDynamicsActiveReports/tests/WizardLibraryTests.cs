using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DataDynamics.ActiveReports.ItemWizard;
using DataDynamics.ActiveReports.Wizard;
using EnvDTE;
using VisualStudioStandIn;
using Xunit;

namespace DataDynamics.ActiveReports.Tests
{
	/// <summary>
	/// WizardLibrary as a wizard of its own uses it: the page frame and the calls for authors.
	/// </summary>
	public sealed class WizardLibraryTests
	{
		/// <summary>
		/// First element of each context array: the project contexts below put ProjectWizard there
		/// and ItemContext puts ItemWizard; the silent-run test shows the rest of the array is then
		/// read as project or item fields accordingly.
		/// </summary>
		const string ProjectWizard = "{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}";
		const string ItemWizard = "{0F90E1D1-4999-11D1-B6D1-00A0C90F2744}";

		/// <summary>
		/// xunit makes a new instance for each test, so each test gets its own folder.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Shared by every page made through Page, so entries from all pages interleave in call
		/// order.
		/// </summary>
		readonly List<string> log = new List<string>();
		readonly VisualStudio visualStudio = new VisualStudio();

		[Fact]
		public void TheFrameShowsThePagesInOrderAndFinishRunsEveryFirstPassBeforeTheSecond()
		{
			var wizard = new PagedWizard(Page("one"), Page("two"), Page("three"));
			wizardResult result = Execute(wizard, ItemContext(false), () =>
			{
				// Window text is the Title followed by the shown page's position out of the page
				// count.
				Assert.Equal("Paged (Page 1 of 3)", wizard.Text);
				Assert.False(wizard.FinishButton.Enabled);
				// BeforeNext goes to the page being left, so these two clicks log one and then
				// two.
				wizard.NextButton.PerformClick();
				wizard.NextButton.PerformClick();
				Assert.Equal("Paged (Page 3 of 3)", wizard.Text);
				Assert.False(wizard.NextButton.Enabled);
				Assert.True(wizard.FinishButton.Enabled);
				wizard.BackButton.PerformClick();
				Assert.Equal("Paged (Page 2 of 3)", wizard.Text);
				Assert.True(((Control)wizard.WizardPages[1]).Visible);
				Assert.False(((Control)wizard.WizardPages[2]).Visible);
				Assert.True(wizard.NextButton.Enabled);
				Assert.False(wizard.FinishButton.Enabled);
				// Help goes to the shown page, which is page two after Back; Back itself logs
				// nothing.
				User.Find<Button>(wizard, "helpButton").PerformClick();
				wizard.NextButton.PerformClick();
				// Finish from page three logs no BeforeNext for page three.
				wizard.FinishButton.PerformClick();
				return true;
			});

			Assert.Equal(wizardResult.wizardResultSuccess, result);
			// Finish runs PerformWork1 on every page in order, then PerformWork2 on every page.
			Assert.Equal(new[] { "one BeforeNext", "two BeforeNext", "two ShowHelp", "two BeforeNext",
				"one PerformWork1", "two PerformWork1", "three PerformWork1", "one PerformWork2", "two PerformWork2", "three PerformWork2" }, log);
		}

		[Fact]
		public void BackOnTheFirstPageBacksOutAndCancelCancels()
		{
			var first = new PagedWizard(Page("one"), Page("two"));
			// Back on the first page ends Execute with BackOut; Click reports the step done so
			// User dequeues it.
			Assert.Equal(wizardResult.wizardResultBackOut, Execute(first, ItemContext(false), () => Click(first.BackButton)));
			var second = new PagedWizard(Page("one"), Page("two"));
			Assert.Equal(wizardResult.wizardResultCancel, Execute(second, ItemContext(false), () =>
			{
				second.NextButton.PerformClick();
				// Cancel after one Next ends with Cancel, and no page is asked for its work.
				return Click(User.Find<Button>(second, "cancelButton"));
			}));
			Assert.DoesNotContain(log, l => l.Contains("PerformWork"));
		}

		[Fact]
		public void AFailingPageEndsTheFinishWithFailure()
		{
			var wizard = new PagedWizard(Page("one"), Page("two", fail: true), Page("three"));
			Assert.Equal(wizardResult.wizardResultFailure, Execute(wizard, ItemContext(false), () =>
			{
				wizard.NextButton.PerformClick();
				wizard.NextButton.PerformClick();
				return Click(wizard.FinishButton);
			}));
			// Page two throws in PerformWork1, so the log stops there: page three's PerformWork1
			// and every PerformWork2 are skipped, and the result is Failure.
			Assert.Equal(new[] { "one BeforeNext", "two BeforeNext", "one PerformWork1", "two PerformWork1" }, log);
		}

		[Fact]
		public void ASinglePageHasNoNext()
		{
			var wizard = new PagedWizard(Page("one"));
			// With a single page, Next is disabled from the start, so Cancel is the way out.
			Assert.Equal(wizardResult.wizardResultCancel, Execute(wizard, ItemContext(false), () =>
			{
				Assert.Equal("Paged (Page 1 of 1)", wizard.Text);
				Assert.False(wizard.NextButton.Enabled);
				return Click(User.Find<Button>(wizard, "cancelButton"));
			}));
		}

		[Fact]
		public void ASilentRunFinishesAtOnceAndTheContextIsRead()
		{
			var wizard = new PagedWizard(Page("one"), Page("two"));
			// Project context in the order the assertions read it back; the last element is the
			// silent flag, so Finish runs without a window and the step throws if one is shown.
			object[] context = { ProjectWizard, "Sample", @"C:\Work\Sample", @"C:\VisualStudio", true, "Samples", true };
			Assert.Equal(wizardResult.wizardResultSuccess, Execute(wizard, context,
				() => { throw new InvalidOperationException("A silent run showed its window."); }));
			// A silent run calls no BeforeNext, only the two work passes.
			Assert.Equal(new[] { "one PerformWork1", "two PerformWork1", "one PerformWork2", "two PerformWork2" }, log);
			Assert.Equal(new object[] { "Sample", @"C:\Work\Sample", @"C:\VisualStudio", true, "Samples", true },
				new object[] { wizard.newProjectName, wizard.newProjectLocation, wizard.visualStudioInstallDirectory,
					wizard.exclusiveProject, wizard.newSolutionName, wizard.runSilent });

			var item = new PagedWizard(Page("one"));
			// Silent item context: the item fields are taken from it and newProjectName stays
			// null.
			object[] itemContext = ItemContext(true);
			Execute(item, itemContext);
			Assert.Equal(new object[] { "Reports", itemContext[2], @"C:\Reports", "Report1.rpx", @"C:\Product" },
				new object[] { item.projectName, item.projectItem, item.newItemLocation, item.newItemName, item.productInstallDirectory });
			Assert.Null(item.newProjectName);
		}

		[Fact]
		public void TheSampleWizardMakesAProjectFromItsTemplateAndFillsItIn()
		{
			string project = Path.Combine(folder, "Hello");
			// Returns false until the sample wizard's window is visible, so User retries on later
			// ticks.
			WizardTests.Run(new[] { "sample", project }, () =>
			{
				var wizard = User.Window<WizardLibrary>();
				return wizard != null && Click(wizard.FinishButton);
			});

			string program = File.ReadAllText(Path.Combine(project, "Program.cs"));
			Assert.Contains("Console.WriteLine(\"Hello from Hello\");", program);
			Assert.DoesNotContain("$projectname$", program);
			// The template's project-name token is filled in and no text containing "optional" is
			// left.
			Assert.DoesNotContain("optional", program);
			// The solution file holds one line: the project name and its folder.
			Assert.Equal(new[] { "Hello = " + project }, File.ReadAllLines(Path.Combine(folder, "Hello.sln")));
		}

		[Fact]
		public void MakeReplacementsReplacesTheWholeCaseMatchedToken()
		{
			// Only Name as a whole, case-matched token changes: NameSpace, name and Name_1 stay,
			// while Name beside parentheses, $ or a line break is replaced.
			ProjectItem item = Item("Name NameSpace name Name_1 (Name) $Name\nName");
			new PagedWizard().MakeReplacements(item, "Name", "Title");
			item.Save("");
			Assert.Equal("Title NameSpace name Name_1 (Title) $Title\nTitle", File.ReadAllText(Path.Combine(folder, "Item.cs")));
		}

		[Fact]
		public void DeleteBetweenTokensDeletesEachStretchAndLeavesAStartWithoutEnd()
		{
			// Each BEGIN…END stretch, both tokens included, goes, even across the line break; the
			// END before any BEGIN stays, BEGINS is no start so its END stays, and the final BEGIN
			// with no END is kept.
			ProjectItem item = Item("END a BEGIN x END b BEGINS END BEGIN y\nEND c BEGIN z");
			new PagedWizard().DeleteBetweenTokens(item, "BEGIN", "END");
			item.Save("");
			Assert.Equal("END a  b BEGINS END  c BEGIN z", File.ReadAllText(Path.Combine(folder, "Item.cs")));
		}

		[Fact]
		public void CreateProjectMakesANewSolutionOnlyForAnExclusiveProjectWithASolutionName()
		{
			string template = Path.Combine(folder, "Template.cs");
			Directory.CreateDirectory(folder);
			File.WriteAllText(template, "class Template {}");

			var exclusive = new PagedWizard();
			// Exclusive (true) with solution name "Solution": the template is copied as First.cs
			// and Solution.sln is written in the parent folder.
			object[] context = { ProjectWizard, "First", VisualStudio.WindowsPath(Path.Combine(folder, "Solution", "First")), "", true, "Solution", true };
			Execute(exclusive, context);
			EnvDTE.Project first = exclusive.CreateProject(template);
			Assert.Equal("First", first.Name);
			Assert.Equal("class Template {}", File.ReadAllText(Path.Combine(folder, "Solution", "First", "First.cs")));
			Assert.True(File.Exists(Path.Combine(folder, "Solution", "Solution.sln")));

			var added = new PagedWizard();
			// Not exclusive (false): the project still gets Second.cs, but no Other.sln is made.
			context = new object[] { ProjectWizard, "Second", VisualStudio.WindowsPath(Path.Combine(folder, "Other", "Second")), "", false, "Other", true };
			Execute(added, context);
			Assert.Equal("Second.cs", added.CreateProject(template).ProjectItems.Item(1).Name);
			Assert.False(File.Exists(Path.Combine(folder, "Other", "Other.sln")));
		}

		[Fact]
		public void TheNewItemWizardAddsEveryTemplateItemAndDoesNothingElse()
		{
			// Needs no steps; the output lists an item line for each template file and no
			// reference line.
			string output = WizardTests.Run(new[] { "newitem", "vb", Path.Combine(folder, "Reports") });
			Assert.Contains("item      Report1.vb", output);
			Assert.Contains("item      Report1.Designer.vb", output);
			Assert.DoesNotContain("reference", output);
		}

		/// <summary>
		/// For a step whose button is known to exist: presses it and reports the step done.
		/// </summary>
		static bool Click(Button button)
		{
			button.PerformClick();
			return true;
		}

		/// <summary>
		/// The result starts as Success and holds what the wizard sets through ref; disposing the
		/// User rethrows a failed step.
		/// </summary>
		wizardResult Execute(WizardLibrary wizard, object[] context, params Func<bool>[] steps)
		{
			object[] custom = new object[0];
			wizardResult result = wizardResult.wizardResultSuccess;
			using (new User(steps))
				wizard.Execute(visualStudio.Dte, visualStudio.MainWindow.HWnd, ref context, ref custom, ref result);
			return result;
		}

		object[] ItemContext(bool silent)
		{
			// Order: marker, project name, the new ProjectItem, item location, item name, product
			// install directory, silent flag.
			return new object[] { ItemWizard, "Reports", Item(""), @"C:\Reports", "Report1.rpx", @"C:\Product", silent };
		}

		ProjectItem Item(string text)
		{
			// Each call makes a new project and overwrites Item.cs, so the latest text is what the
			// item holds.
			EnvDTE.Project project = visualStudio.NewProject(folder, "Reports", VSLangProj.PrjKind.prjKindCSharpProject,
				CodeModelLanguageConstants.vsCMLanguageCSharp).Proxy;
			File.WriteAllText(Path.Combine(folder, "Item.cs"), text);
			return project.ProjectItems.AddFromFile(Path.Combine(folder, "Item.cs"));
		}

		RecordingPage Page(string name, bool fail = false)
		{
			return new RecordingPage(name, fail, log);
		}

		/// <summary>
		/// The Title "Paged" is what the window-text asserts expect; pages are added in argument
		/// order, which becomes their page order.
		/// </summary>
		sealed class PagedWizard : WizardLibrary
		{
			public PagedWizard(params IWizardPage[] pages)
			{
				Title = "Paged";
				foreach (IWizardPage page in pages)
					AddPage(page);
			}
		}

		/// <summary>
		/// A page that notes what the frame calls on it.
		/// </summary>
		sealed class RecordingPage : UserControl, IWizardPage
		{
			readonly string name;
			readonly bool fail;
			readonly List<string> log;

			public RecordingPage(string name, bool fail, List<string> log)
			{
				this.name = name;
				this.fail = fail;
				this.log = log;
			}

			public string HeadingLabel
			{
				get { return name; }
			}

			public string DescriptionLabel
			{
				get { return "Page " + name; }
			}

			public Image Icon
			{
				get { return null; }
			}

			/// <summary>
			/// Left empty, so the log holds only the calls the tests check.
			/// </summary>
			public void Initialize(WizardLibrary wizardLibrary)
			{
			}

			public void ShowHelp()
			{
				log.Add(name + " ShowHelp");
			}

			public void BeforeNext(WizardLibrary wizardLibrary)
			{
				log.Add(name + " BeforeNext");
			}

			public void PerformWork1(WizardLibrary wizardLibrary)
			{
				log.Add(name + " PerformWork1");
				// Logs before throwing, so the failing page's PerformWork1 is the last entry.
				if (fail)
					throw new InvalidOperationException("The page failed.");
			}

			public void PerformWork2(WizardLibrary wizardLibrary)
			{
				log.Add(name + " PerformWork2");
			}
		}
	}
}
