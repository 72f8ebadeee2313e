/*
 * Runs the real main window under xdotool: one test opens the hot key dialog by menu, toolbar and
 * global hotkey and rebinds it; the other starts a second process so this copy's hotkey
 * registration fails.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using Xunit;

namespace TELTATRO.AppHotKeyKit.Tests
{
	public class StartTests
	{
		[Fact]
		public void ToolsMenuToolBarAndHotKeyOpenTheDialogAndANewBindingWorksAtOnce()
		{
			Ui.NewDataFolder();
			Ui.Run(main =>
			{
				int opened = 0;
				// Queued before the click, since the click returns only once the dialog is closed,
				// as the count checked right after shows.
				Ui.When(f => f is ConfigureHotKeysDialog, f => { opened++; f.Close(); });
				((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
				Ui.When(f => f is ConfigureHotKeysDialog, f => { opened++; f.Close(); });
				main.Controls.OfType<ToolStrip>().First(t => !(t is MenuStrip)).Items[0].PerformClick();
				Assert.Equal(2, opened);

				// Another window takes focus, so the following ctrl+j reaches the program only as
				// a global hotkey.
				Form other = new Form();
				other.Show();
				other.Activate();
				Ui.When(f => f is ConfigureHotKeysDialog, f =>
				{
					Ui.ChooseKey(f, "F8");
					Ui.Find<Button>(f, "mOK").PerformClick();
				});
				Ui.Press("ctrl+j");
				Ui.Pump(() => CustomizedCommandDatabase.Shared.LookupShortcutKeys(new ToolsConfigureHotKeysCommand()) == (Keys.F8 | Keys.Control));

				Ui.When(f => f is ConfigureHotKeysDialog, f => { opened++; f.Close(); });
				Ui.Press("ctrl+j");
				// Expected to time out: the old combination no longer opens the dialog.
				Ui.Pump(() => opened == 3, 1);
				Assert.Equal(2, opened);
				Ui.Press("ctrl+F8");
				Ui.Pump(() => opened == 3);
				Assert.Equal(3, opened);
				other.Close();
			});
		}

		[Fact]
		public void ASecondCopyReportsTheHeldHotKeyAndGoesOnRunning()
		{
			// The first copy gets its own config folder and takes ctrl+j before this process's
			// window starts.
			ProcessStartInfo first = new ProcessStartInfo("mono", "\"" + typeof(MainWindow).Assembly.Location + "\"") { UseShellExecute = false };
			first.EnvironmentVariables["XDG_CONFIG_HOME"] = Ui.NewDataFolder();
			using (Process running = Process.Start(first))
			{
				try
				{
					// Waits up to 20 seconds for the first copy's window to appear.
					Process.Start("xdotool", "search --sync --name ^AppHotKeyKit$").WaitForExit(20000);
					Func<string> report = Ui.Answer("OK");
					Ui.Run(main => Assert.True(main.Visible));
					Assert.Equal("Failed to register the hotkey:\n\n\tConfigure Hot Keys... = Ctrl+J\n\nProbably already registered by another application.\n\nUse the menu option \"Tools\\Configure Hot Keys...\" to change the assigned shortcut.\n\nFailed to register hotkey: J, Control", report());
				}
				finally
				{
					running.Kill();
				}
			}
		}
	}
}
