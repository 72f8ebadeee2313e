/*
 * Starts the Windows Forms message loop on a MainWindow. Its constructor runs in a fixed order: it
 * makes itself the shared primary editor, reads one gallery snippet per line of TextGallery.txt,
 * loads the saved bindings and then adds any missing defaults. After that it builds one Tools menu
 * item, one tool bar button and one hot key registration for each Tools command. Menu and tool bar
 * clicks go through CommandRouter.TryInvoke with the window as responder, so a failing command is
 * reported in a message box instead of escaping the click. The hot key router lives as long as the
 * window and is disposed when it closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.AppHotKeyKit
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			System.Windows.Forms.Application.Run(new MainWindow());
		}
	}

	/// <summary>
	/// The program's main window: its Tools menu, tool bar and system-wide hot keys, and the
	/// responder that runs their commands.
	/// </summary>
	public class MainWindow : MdiEditor, IResponder
	{
		private ObservableCollection<GalleryItemData> mGallery = new ObservableCollection<GalleryItemData>();
		private HotkeyRouter mHotkeys;

		public MainWindow()
		{
			Text = "AppHotKeyKit";
			ClientSize = new Size(640, 400);
			MacroController = new MacroController();
			AppKit.Application.Shared.PrimaryEditor = this;

			string gallery = Path.Combine(AppKit.Application.Shared.DataFolder, "TextGallery.txt");
			if (File.Exists(gallery))
			{
				foreach (string line in File.ReadAllLines(gallery))
					mGallery.Add(new GalleryItemData(line));
			}
			// The load must come before the defaults are added: LoadFrom replaces all scopes, so
			// defaults added first would be lost. No owner is passed because the window is not
			// shown yet.
			CustomizedCommandDatabase.Shared.TryLoad(new UserAssistent());
			CustomizedCommandDatabase.Shared.AddCommandsToDatabaseIfMissing(mGallery);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
			ToolStrip bar = new ToolStrip();
			mHotkeys = new HotkeyRouter(this);
			foreach (Command cmd in ToolsCommandGroupAttribute.CreateCommands())
			{
				// Since C# 5 each foreach iteration has its own cmd, so each delegate runs its own
				// command. The menu item and the button share this handler.
				EventHandler run = delegate(object sender, EventArgs e) { CommandRouter.TryInvoke(this, sender, cmd); };
				tools.DropDownItems.Add(new ToolStripMenuItem(cmd.MenuTitle, cmd.Image, run) { ToolTipText = cmd.ToolTipText });
				// LargeImage is typed object and is null in the base Command, which gives a button
				// without an image.
				bar.Items.Add(new ToolStripButton(null, (Image)cmd.LargeImage, run) { ToolTipText = cmd.ToolTipText });
				mHotkeys.TryRegisterCommandWithUI(CustomizedCommandDatabase.Shared, cmd);
			}
			menu.Items.Add(tools);
			Controls.Add(bar);
			Controls.Add(menu);
			// Makes the strip the form's main menu rather than just one more control.
			MainMenuStrip = menu;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			mHotkeys.Dispose();
			base.OnFormClosed(e);
		}

		public bool HandleCommand(object sender, Command cmd)
		{
			// Other commands give false, which TryInvoke passes back to the caller.
			if (!(cmd is ToolsConfigureHotKeysCommand)) return false;
			using (ConfigureHotKeysDialog dialog = new ConfigureHotKeysDialog(mGallery))
			{
				if (dialog.Run(this) == DialogResult.OK)
				{
					// A changed binding takes effect at once.
					mHotkeys.UnregisterCommand(cmd.GetType());
					mHotkeys.TryRegisterCommandWithUI(CustomizedCommandDatabase.Shared, cmd);
				}
			}
			// True even when the dialog was cancelled, since the command itself was handled.
			return true;
		}
	}
}
