using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Tests
{
	/// <summary>
	/// Acts as a user on the windows that the code under test shows modally. Each step runs on
	/// the thread's message loop and returns false until its window is there. A step must not
	/// wait in another modal window (Mono fires no tick while one runs): ClickLater posts such a
	/// click instead. A failing step closes every window and is thrown again on Dispose.
	/// </summary>
	sealed class User : IDisposable
	{
		readonly Queue<Func<bool>> steps;
		readonly Timer timer = new Timer { Interval = 50 };
		readonly DateTime deadline = DateTime.Now.AddSeconds(60);
		Exception failure;

		internal User(params Func<bool>[] steps)
		{
			this.steps = new Queue<Func<bool>>(steps);
			// Mono starts a timer only on a thread that has its message queue already
			Application.DoEvents();
			timer.Tick += Act;
			timer.Start();
		}

		void Act(object sender, EventArgs e)
		{
			try
			{
				if (steps.Count > 0 && steps.Peek()())
					steps.Dequeue();
				else if (steps.Count > 0 && DateTime.Now > deadline)
					throw new TimeoutException(steps.Count + " steps were left undone.");
			}
			catch (Exception ex)
			{
				failure = ex;
				steps.Clear();
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					form.Close();
			}
		}

		public void Dispose()
		{
			timer.Dispose();
			if (failure != null)
				throw new InvalidOperationException("A step failed: " + failure.Message, failure);
		}

		/// <summary>
		/// The open window of the type, or null.
		/// </summary>
		internal static T Window<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
		}

		/// <summary>
		/// Clicks the button once the current step is over.
		/// </summary>
		internal static void ClickLater(Button button)
		{
			button.BeginInvoke(new MethodInvoker(button.PerformClick));
		}

		/// <summary>
		/// Types the path into the open file dialog (Mono's own) and presses Open.
		/// </summary>
		internal static bool ChooseFile(string path)
		{
			Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
			if (dialog == null)
				return false;
			All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
			All(dialog).OfType<Button>().Single(b => b.Text == "Open").PerformClick();
			return true;
		}

		/// <summary>
		/// Reads the open message box's caption and presses OK.
		/// </summary>
		internal static bool AnswerMessage(List<string> captions)
		{
			Form message = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
			if (message == null)
				return false;
			captions.Add(message.Text);
			All(message).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			return true;
		}
	}
}
