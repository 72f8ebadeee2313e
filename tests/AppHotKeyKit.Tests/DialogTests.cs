/*
 * xUnit tests that drive the hot key dialogs through the Ui helpers. Each test works in a data
 * folder of its own. Data files are written and bindings saved before Ui.Run opens the main
 * window, so its constructor reads them. The tests then check the grid rows, the scope combo,
 * message texts and the saved Shortcuts.xml. Save writes to Application.Shared.DataFolder, and the
 * tests read back files from mFolder, so they rely on the two being the same folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using Xunit;

namespace TELTATRO.AppHotKeyKit.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets a fresh folder.
		/// </summary>
		private readonly string mFolder = Ui.NewDataFolder();

		private void Write(string file, string text)
		{
			// Creates a subfolder such as Macros/ when the file path has one.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(mFolder, file)));
			File.WriteAllText(Path.Combine(mFolder, file), text);
		}

		/// <summary>
		/// Saves bindings as the dialog's OK would.
		/// </summary>
		private static void Save(string scope, Command cmd, Keys keys)
		{
			// Loading the file first makes successive Save calls add up. AddIfMissing keeps the
			// first keys saved for the same command and argument in a scope.
			CustomizedCommandDatabase db = new CustomizedCommandDatabase();
			db.TryLoad(null);
			db.AddIfMissing(cmd, scope, keys);
			db.Save();
		}

		private static Command Macro(string name)
		{
			return new ToolsPlaybackSpecificMacroCommand { DefaultArgument = name };
		}

		private static string[] Rows(Form d)
		{
			// Each row reads as "title = keys", e.g. "Play Back Macro: Tidy = F6".
			return Ui.Find<DataGridView>(d, "mCommands").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " = " + r.Cells[1].Value).ToArray();
		}

		/// <summary>
		/// Moves to another row as a click on it does.
		/// </summary>
		private static void GoToRow(Form d, int index)
		{
			DataGridView grid = Ui.Find<DataGridView>(d, "mCommands");
			// Changing the current cell moves the selection, which the dialog sees as a row
			// change.
			grid.CurrentCell = grid.Rows[index].Cells[0];
		}

		[Fact]
		public void ListsTheCommandsOfEachScope()
		{
			// ReadAllLines gives the single snippet "<b>" here; the trailing newline adds no empty
			// line.
			Write("TextGallery.txt", "<b>\n");
			Write("Macros/Tidy.macro", "");
			Save(CustomizedCommandDatabase.MainWindowScope, Macro("Tidy"), Keys.F6);
			// Gone has no file in Macros/, and the expected rows leave it out while Tidy keeps its
			// saved F6.
			Save(CustomizedCommandDatabase.MainWindowScope, Macro("Gone"), Keys.F7);
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				Assert.Equal(new[] { "Play Back Macro: Tidy = F6", "Configure Hot Keys... = Ctrl+J" }, Rows(d));
				ComboBox scopes = Ui.Find<ComboBox>(d, "mCommandEditor");
				Assert.True(scopes.Enabled);
				// Index 1 is the XML Editor, the second scope in the database's listing order.
				scopes.SelectedIndex = 1;
				Assert.Equal(new[] { "Insert Text: <b> = None" }, Rows(d));
			}));
		}

		[Fact]
		public void AssignsAShortcutAndNamesTheCommandsUsingItInAnyScope()
		{
			Write("TextGallery.txt", "<b>\n<i>\n");
			Save(CustomizedCommandDatabase.XmlEditorScope, new TextInsertCommand { DefaultArgument = "<b>" }, Keys.K | Keys.Control);
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				Ui.ChooseKey(d, "K");
				Ui.Find<CheckBox>(d, "mShift").Checked = true;
				Assert.Equal("Configure Hot Keys... = Ctrl+Shift+K", Rows(d)[0]);
				Ui.Find<CheckBox>(d, "mShift").Checked = false;
				// Unchecking Shift leaves Ctrl+K, which the saved <b> binding already uses in the
				// XML Editor scope.
				Assert.Equal("Insert Text (XML Editor) ", Ui.Find<TextBox>(d, "tbConflict").Text);

				Ui.Find<ComboBox>(d, "mCommandEditor").SelectedIndex = 1;
				// Row 1 of the XML Editor is the <i> snippet, which has no key.
				GoToRow(d, 1);
				// The answer is arranged before the action that raises the message box.
				Func<string> warning = Ui.Answer("OK");
				Ui.Find<CheckBox>(d, "mControl").Checked = true;
				Assert.Equal("Assign a key to the command before assigning a modifier.", warning());
				Assert.False(Ui.Find<CheckBox>(d, "mControl").Checked);
			}));
		}
	
		private static void Click(Form d, string button)
		{
			Ui.Find<Button>(d, button).PerformClick();
		}

		[Fact]
		public void OkSavesEveryEditedRowAndCancelDoesNot()
		{
			Write("Macros/Tidy.macro", "");
			Save(CustomizedCommandDatabase.MainWindowScope, Macro("Tidy"), Keys.None);
			string[] edited = { "Play Back Macro: Tidy = F6", "Configure Hot Keys... = Ctrl+F5" };
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				// Disabled because, with no gallery file, only the main window scope holds
				// commands.
				Assert.False(Ui.Find<ComboBox>(d, "mCommandEditor").Enabled);
				Ui.ChooseKey(d, "F6");
				GoToRow(d, 1);
				// Choosing F5 keeps the Ctrl of the default Ctrl+J, giving Ctrl+F5.
				Ui.ChooseKey(d, "F5");
				// Leaving the second edited row before OK checks that earlier rows are saved too.
				GoToRow(d, 0);
				Click(d, "mOK");
			}));
			// OK must update the shared database in memory as well as the file.
			Assert.Equal(Keys.F5 | Keys.Control, CustomizedCommandDatabase.Shared.LookupShortcutKeys(new ToolsConfigureHotKeysCommand()));
			string saved = File.ReadAllText(Path.Combine(mFolder, "Shortcuts.xml"));
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				Assert.Equal(edited, Rows(d));
				Ui.ChooseKey(d, "F9");
				Click(d, "mCancel");
			}));
			// Cancel after an edit must leave the file byte for byte as it was.
			Assert.Equal(saved, File.ReadAllText(Path.Combine(mFolder, "Shortcuts.xml")));
			Ui.Run(main => Ui.OpenDialog(main, d => Assert.Equal(edited, Rows(d))));
		}

		[Fact]
		public void UnlistedCommandsAddsTheChosenCommandWithoutKeys()
		{
			Write("Macros/Tidy.macro", "");
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				// Only Tidy is listed because the configure command has Ctrl+J and the list takes
				// commands without keys.
				Ui.When(f => f is NoShortcutCommands, f =>
				{
					ListBox list = Ui.Find<ListBox>(f, "mCommands");
					Assert.Equal(new[] { "Play Back Macro: Tidy" }, list.Items.Cast<object>().Select(i => i.ToString()));
					list.SelectedIndex = 0;
					Click(f, "mOK");
				});
				Click(d, "mAddCommand");
				DataGridView grid = Ui.Find<DataGridView>(d, "mCommands");
				Assert.Equal(new[] { "Configure Hot Keys... = Ctrl+J", "Play Back Macro: Tidy = None" }, Rows(d));
				Assert.Equal(new[] { 1 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));

				// OK with nothing selected leaves SelectedCommand null, so no row is added.
				Ui.When(f => f is NoShortcutCommands, f => Click(f, "mOK"));
				Click(d, "mAddCommand");
				Assert.Equal(2, grid.Rows.Count);
			}));
		}

		[Fact]
		public void ResetToFactoryDefaultsAsksFirst()
		{
			Write("Macros/Tidy.macro", "");
			Save(CustomizedCommandDatabase.MainWindowScope, new ToolsConfigureHotKeysCommand(), Keys.F5);
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				Func<string> question = Ui.Answer("No");
				Click(d, "mFactory");
				Assert.Equal("Are you sure you want to reset the hot key settings to the factory defaults?", question());
				Assert.Equal(new[] { "Configure Hot Keys... = F5" }, Rows(d));
				Ui.Answer("Yes");
				Click(d, "mFactory");
				Assert.Equal(new[] { "Configure Hot Keys... = Ctrl+J", "Play Back Macro: Tidy = None" }, Rows(d));
			}));
		}

		[Fact]
		public void TheSortIsKeptForTheNextOpening()
		{
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				DataGridView grid = Ui.Find<DataGridView>(d, "mCommands");
				System.Drawing.Point header = grid.PointToScreen(grid.GetColumnDisplayRectangle(1, true).Location);
				Ui.Click(header.X + 5, header.Y + 5);
				Ui.Pump(() => grid.SortOrder != SortOrder.None);
				Click(d, "mCancel");
			}));
			Ui.Run(main => Ui.OpenDialog(main, d =>
			{
				DataGridView grid = Ui.Find<DataGridView>(d, "mCommands");
				Assert.Equal("Shortcut", grid.SortedColumn.Name);
				Assert.Equal(SortOrder.Ascending, grid.SortOrder);
			}));
		}

		[Fact]
		public void ParseKeysReadsKeyNamesAndStoredValues()
		{
			// "J, Control" is the enum's flags text, the form Export writes for Keys.
			Assert.Equal(Keys.F5, CustomizedCommand.ParseKeys("F5"));
			Assert.Equal(Keys.D1, CustomizedCommand.ParseKeys("D1"));
			Assert.Equal(Keys.J | Keys.Control, CustomizedCommand.ParseKeys("J, Control"));
			Assert.Equal(Keys.None, CustomizedCommand.ParseKeys("None"));
			Assert.Equal(Keys.None, CustomizedCommand.ParseKeys(""));
		}

		[Fact]
		public void LookupsGoByScopeAndArgumentAndSurviveExportAndLoad()
		{
			CustomizedCommandDatabase db = new CustomizedCommandDatabase();
			db.AddIfMissing(Macro("Tidy"), CustomizedCommandDatabase.MainWindowScope, Keys.F6);
			db.AddIfMissing(Macro("Tidy"), CustomizedCommandDatabase.XmlEditorScope, Keys.F7);
			// Ignored: the XML Editor scope already has Tidy, so F7 stays.
			db.AddIfMissing(Macro("Tidy"), CustomizedCommandDatabase.XmlEditorScope, Keys.F8);
			CustomizedCommandDatabase loaded = new CustomizedCommandDatabase();
			loaded.LoadFrom(db.Export());
			// Without a scope the lookup uses the main window scope.
			Assert.Equal(Keys.F6, loaded.LookupShortcutKeys(Macro("Tidy")));
			Assert.Equal(Keys.F7, loaded.LookupShortcutKeys(Macro("Tidy"), CustomizedCommandDatabase.XmlEditorScope));
			Assert.Equal(Keys.None, loaded.LookupShortcutKeys(Macro("Other")));
			Assert.Equal(Keys.None, loaded.LookupShortcutKeys(new ToolsConfigureHotKeysCommand()));
		}

		[Fact]
		public void AnUnreadableBindingsFileIsReportedAndTheDefaultsApply()
		{
			// XElement.Parse throws on this text, and TryLoad reports it with the file path in the
			// message.
			Write("Shortcuts.xml", "not xml");
			Func<string> report = Ui.Answer("OK");
			Ui.Run(main =>
			{
				Ui.Answer("OK");
				Ui.OpenDialog(main, d => Assert.Equal(new[] { "Configure Hot Keys... = Ctrl+J" }, Rows(d)));
			});
			Assert.StartsWith("The keyboard shortcuts could not be read from " + Path.Combine(mFolder, "Shortcuts.xml"), report());
		}
	}
}
