using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TELTATRO.AppKit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.AppHotKeyKit.Tests
{
	/// <summary>
	/// Drives the program on the X display as a user would: starts it, opens its dialogs, presses
	/// keys and answers its message boxes.
	/// </summary>
	static class Ui
	{
		/// <summary>
		/// A fresh data folder and an empty shared database, as at a first start.
		/// </summary>
		public static string NewDataFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "AppHotKeyKit.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			AppKit.Application.Shared.DataFolder = folder;
			CustomizedCommandDatabase.Shared.LoadFrom("<Shortcuts/>");
			return folder;
		}

		/// <summary>
		/// Starts the program's main window, runs the body and closes the window.
		/// </summary>
		public static void Run(Action<MainWindow> body)
		{
			MainWindow main = new MainWindow();
			try
			{
				main.Show();
				body(main);
			}
			finally
			{
				main.Close();
				main.Dispose();
				// Lets the closed window leave the display before anything looks for windows.
				System.Windows.Forms.Application.DoEvents();
			}
		}

		/// <summary>
		/// Opens the Keyboard Shortcuts dialog the way the Tools menu does and runs act on it once
		/// it is shown. act closes it; it is cancelled when act fails.
		/// </summary>
		public static void OpenDialog(MainWindow main, Action<ConfigureHotKeysDialog> act)
		{
			When(f => f is ConfigureHotKeysDialog, f =>
			{
				try { act((ConfigureHotKeysDialog)f); }
				finally { if (f.Visible) f.Close(); }
			});
			main.HandleCommand(main, new ToolsConfigureHotKeysCommand());
		}

		/// <summary>
		/// Runs act on the newest shown form that matches, from the message loop.
		/// </summary>
		public static void When(Func<Form, bool> match, Action<Form> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
				if (form == null) return;
				timer.Dispose();
				act(form);
			};
			timer.Start();
		}

		/// <summary>
		/// Clicks the named button of the next message box; the function gives its text.
		/// </summary>
		public static Func<string> Answer(string button)
		{
			string text = null;
			When(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
			});
			return () => text;
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static void ChooseKey(Form dialog, string key)
		{
			ListBox keys = Find<ListBox>(dialog, "mKeys");
			keys.SelectedItem = keys.Items.Cast<DialogItem>().First(i => (string)i.Value == key);
		}

		/// <summary>
		/// Handles the program's messages until done, at most ten seconds.
		/// </summary>
		public static void Pump(Func<bool> done, double seconds = 10)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.Elapsed.TotalSeconds < seconds)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Presses keys on the X display, such as "ctrl+j".
		/// </summary>
		public static void Press(string keys)
		{
			Process.Start("xdotool", "key " + keys).WaitForExit();
		}

		/// <summary>
		/// Clicks the mouse at that point of the X display.
		/// </summary>
		public static void Click(int x, int y)
		{
			Process.Start("xdotool", "mousemove " + x + " " + y + " click 1").WaitForExit();
		}
	}
}
