/*
 * Shows a dialog for binding keyboard shortcuts to commands, one command scope at a time. On init
 * it builds the grid columns and fills the key list from the fields of the Keys enum. It then
 * loads a CustomizedCommandDatabase from saved bindings, adds any missing gallery commands, and
 * fills the grid for the selected scope. Picking a row copies that command's stored keys into the
 * modifier checkboxes and the key list. Changing those controls only refreshes the row's Shortcut
 * cell and the conflict box; AssignKeys writes the choice into the database on RowLeave and before
 * validation. Accepting with OK saves the database and loads an exported copy into the shared
 * database, and the grid's sort column and order are kept in Registry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using TELTATRO.AppKit;

namespace TELTATRO.AppHotKeyKit
{
	/// <summary>
	/// Edits a private database copy; the shared database is reloaded from it only when the dialog
	/// is accepted with OK.
	/// </summary>
	public class ConfigureHotKeysDialog : Dialog
	{
		/// <summary>
		/// Working copy, replaced wholesale by LoadDatabase and LoadEmptyDatabase; each grid row's
		/// Tag is a CustomizedCommand taken from it.
		/// </summary>
		private CustomizedCommandDatabase mDatabase;
		/// <summary>
		/// Passed to AddCommandsToDatabaseIfMissing; left null when the parameterless constructor
		/// is used.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<GalleryItemData> mTextGallery;
		/// <summary>
		/// True while UpdateKeysUI pushes a row's stored keys into the checkboxes, so
		/// OnValueChanged does not warn about modifier changes the dialog made itself.
		/// </summary>
		private bool _loading;

		#region UI Controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button mCancel;
		private System.Windows.Forms.CheckBox mControl;
		private System.Windows.Forms.DataGridView mCommands;
		private System.Windows.Forms.CheckBox mShift;
		private System.Windows.Forms.CheckBox mAlt;
		private System.Windows.Forms.ListBox mKeys;
		private System.Windows.Forms.Button mOK;
		private System.Windows.Forms.Button mFactory;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button mAddCommand;
		private CustomComboBox mCommandEditor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbConflict;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		#endregion

		/// <summary>
		/// The modifier checkbox captions are not set here; the constructor sets them as fixed
		/// English text.
		/// </summary>
		public override void InitLocalizedStrings()
		{
			base.InitLocalizedStrings();

			Text = S.Get(19, "Keyboard Shortcuts");
			label3.Text = S.Get(18, "Other commands using shortcut:");
			label2.Text = S.Get(17, "Key Assignment");
			mAddCommand.Text = S.Get(15, "Unlisted Commands");
			groupBox2.Text = S.Get(14, "Options");
			groupBox1.Text = S.Get(13, "Modifier Key Assignment");
			mFactory.Text = S.Get(12, "Reset to Factory Defaults");
			mOK.Text = SharedStrings.DialogOK;
			mCancel.Text = SharedStrings.DialogCancel;
			label1.Text = S.Get(27, "Command Scope:");
		
		}

		public ConfigureHotKeysDialog()
		{
			// Must run first, since every control field used below is created here.
			InitializeComponent();

			mAlt.Text = "Alt Key";
			mShift.Text = "Shift Key";
			mControl.Text = "Control Key";
		} // end constructor

		public ConfigureHotKeysDialog(System.Collections.ObjectModel.ObservableCollection<GalleryItemData> xmlTextGallery)
			: this()
		{
			mTextGallery = xmlTextGallery;
		}

		// ___________________________________________________________________________________

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			// Commits the keys of the row being left, before the selection moves to another row.
			mCommands.RowLeave += new DataGridViewCellEventHandler(mCommands_RowLeave);
			mKeys.ScrollAlwaysVisible = true;
			mCommands.AllowUserToDeleteRows = false;
			mCommands.AllowUserToResizeColumns = false;
			mCommands.AllowUserToAddRows = false;
			mCommands.BorderStyle = BorderStyle.Fixed3D;
			mCommands.AllowUserToResizeRows = false;
			mCommands.MultiSelect = true;
			mCommands.RowHeadersVisible = false;
			mCommands.BackgroundColor = System.Drawing.Color.White;
			mCommands.GridColor = mCommands.BackgroundColor;
			mCommands.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// This later assignment wins, so only one row can be selected; the handlers read
			// SelectedRows[0].
			mCommands.MultiSelect = false;

			DialogItemList keysList;

			#region prepare grid for first use
			{
				// The column names matter: "Shortcut" is written through Cells["Shortcut"], and a
				// saved sort column name is looked up in Columns. The Filler column takes up the
				// remaining width.
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.Name = "Option";
				column.HeaderText = S.Get(3, "Option");
				column.ReadOnly = true;
				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				mCommands.Columns.Add(column);

				DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
				column2.Name = "Shortcut";
				column2.HeaderText = S.Get(4, "Shortcut");
				column2.ReadOnly = true;
				column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				mCommands.Columns.Add(column2);

				DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
				column3.Name = "Filler";
				column3.HeaderText = "";
				column3.ReadOnly = true;
				column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				mCommands.Columns.Add(column3);
			}
			#endregion
			#region fill keys selection list
			{
				keysList = new DialogItemList();
				// GetFields on an enum yields its public static members plus the instance field
				// value__, which the IsSpecialName test skips.
				foreach (FieldInfo field in typeof(Keys).GetFields())
				{
					if (field.IsSpecialName) continue;
					// The skipped names cover modifier keys and masks, mouse buttons, volume keys,
					// IME keys and some alias names; for example, Next and Prior share values with
					// PageDown and PageUp.
					if (field.Name == "EraseEof") continue;
					if (field.Name == "Modifiers") continue;
					if (field.Name == "KeyCode") continue;
					if (field.Name == "NoName") continue;
					if (field.Name == "Packet") continue;
					if (field.Name == "LButton") continue;
					if (field.Name == "RButton") continue;
					if (field.Name == "Sleep") continue;
					if (field.Name == "VolumeDown") continue;
					if (field.Name == "VolumeMute") continue;
					if (field.Name == "VolumeUp") continue;
					if (field.Name == "XButton1") continue;
					if (field.Name == "XButton2") continue;
					if (field.Name == "Apps") continue;
					if (field.Name == "Next") continue;
					if (field.Name == "Prior") continue;
					if (field.Name == "Capital") continue;
					if (field.Name == "CapsLock") continue;
					if (field.Name == "Alt") continue;
					if (field.Name == "Shift") continue;
					if (field.Name == "ShiftKey") continue;
					if (field.Name == "LShiftKey") continue;
					if (field.Name == "RShiftKey") continue;
					if (field.Name == "Control") continue;
					if (field.Name == "ControlKey") continue;
					if (field.Name == "LControlKey") continue;
					if (field.Name == "RControlKey") continue;
					if (field.Name.StartsWith("IME")) continue;

					// The item's value is the enum field name, which ParseKeys later turns back
					// into a Keys value.
					DialogItem item = new DialogItem(field.Name);
					if (field.Name.StartsWith("Oem"))
					{
						// Oem names are labelled with the text after "Oem", so OemMinus gets a
						// label built from "Minus".
						item.Label = CoreKit.StringHelpers.Capitalize(field.Name.Substring(3));
					}
					if (field.Name == "D0")
					{
						item.Label = "Digit 0";
					}
					else if (field.Name == "D1")
					{
						item.Label = "Digit 1";
					}
					else if (field.Name == "D2")
					{
						item.Label = "Digit 2";
					}
					else if (field.Name == "D3")
					{
						item.Label = "Digit 3";
					}
					else if (field.Name == "D4")
					{
						item.Label = "Digit 4";
					}
					else if (field.Name == "D5")
					{
						item.Label = "Digit 5";
					}
					else if (field.Name == "D6")
					{
						item.Label = "Digit 6";
					}
					else if (field.Name == "D7")
					{
						item.Label = "Digit 7";
					}
					else if (field.Name == "D8")
					{
						item.Label = "Digit 8";
					}
					else if (field.Name == "D9")
					{
						item.Label = "Digit 9";
					}
					// Numbered names such as Oem1 or Oem102 receive a label but are never added to
					// the list.
					if (!Regex.IsMatch(field.Name, "Oem[0-9]+")) keysList.Add(item);

				} // end for
				// Sorting by label puts the items out of enum order, so UpdateKeysUI finds a key
				// by scanning the items rather than by index.
				keysList.SortOnLabels();

				mKeys.Items.AddRange(keysList.ToArray());
				#region read bindings from disk

				// Must follow the key list fill, because LoadTable selects a row and the key list
				// is then searched for that row's key.
				LoadDatabase();

				#endregion
			}
			#endregion
		}

		/// <summary>
		/// Does nothing when no row is selected. On RowLeave the old row is still the selected one,
		/// so the keys currently shown are stored on the command being left.
		/// </summary>
		private void AssignKeys()
		{
			if (mCommands.SelectedRows.Count > 0)
			{
				CustomizedCommand c = (CustomizedCommand)mCommands.SelectedRows[0].Tag;
				c.ShortcutKeys = GetSelectedShortcut();
			}
		}

		void mCommands_RowLeave(object sender, DataGridViewCellEventArgs e)
		{
			AssignKeys();
		}

		/// <summary>
		/// Selects the first row and shows its keys when the dialog appears.
		/// </summary>
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
			mCommands.ClearSelection();
			mCommands.Rows[0].Selected = true;
			UpdateKeysUI();
		}

		/// <summary>
		/// Builds a database without TryLoad, which drops every saved binding. The scope combo is
		/// not rebound, so the grid reloads for the scope that is already selected.
		/// </summary>
		protected void LoadEmptyDatabase()
		{
			mDatabase = new CustomizedCommandDatabase();
			mDatabase.AddCommandsToDatabaseIfMissing(mTextGallery);
			if (AppKit.Application.Shared.PrimaryEditor != null && AppKit.Application.Shared.PrimaryMdiEditor.MacroController != null)
			{
				// Adds entries for recorded macros when an editor with a macro controller exists.
				AppKit.Application.Shared.PrimaryMdiEditor.MacroController.AddMissingMacrosToShortcuts(mDatabase);
			}
			LoadTable();
		}

		/// <summary>
		/// The combo is bound to UIEditorNames pairs: Key is the scope id passed to the database,
		/// and Value is the name that is displayed. With one scope or none, the combo is disabled.
		/// </summary>
		protected void LoadDatabase()
		{
			mDatabase = new CustomizedCommandDatabase();
			mDatabase.TryLoad(UA);
			mDatabase.AddCommandsToDatabaseIfMissing(mTextGallery);

			mCommandEditor.DataSource = new System.Windows.Forms.BindingSource(mDatabase.UIEditorNames, null);
			mCommandEditor.DisplayMember = "Value";
			if (mCommandEditor.Items.Count <= 1)
				mCommandEditor.Enabled = false;
			LoadTable();

		}

		/// <summary>
		/// Rebuilds the grid for the scope whose key is held by the selected combo item.
		/// </summary>
		public void LoadTable()
		{
			ClearList(mCommands);

			// Stale commands are gathered here and removed after the loop, because the database
			// collection being enumerated must not change during the foreach.
			List<CustomizedCommand> toDelete = new List<CustomizedCommand>();
			foreach (CustomizedCommand cmd in mDatabase[((KeyValuePair<string, string>)mCommandEditor.SelectedItem).Key])
			{
				Keys keys = mDatabase.LookupShortcutKeys(cmd.Command, ((KeyValuePair<string, string>)mCommandEditor.SelectedItem).Key);
				string strKeys = FormatKeys(keys);
				string menuTitle = cmd.Command.MenuTitle.Replace("&", string.Empty);
				#region look for text editing tags

				// The test is made on the displayed, localized scope name, so it only matches when
				// that text equals the localized "XML Editor".
				if (mCommandEditor.Text == S.Get(5, "XML Editor"))
				{
					bool result = false;
					if (cmd.Command.DefaultArgument != null)
					{
						// A DefaultArgument that parses as true adds the extend-selection suffix.
						// Otherwise, a text-insert command shows its text: a title "Insert" with
						// the argument "abc" becomes "Insert: abc".
						if (bool.TryParse(cmd.Command.DefaultArgument.ToString(), out result) && result)
						{
							menuTitle = string.Format(S.Get(6, "{0} - Extend Selection"), menuTitle);
						}
						else if (cmd.Command.ToString().Contains("TextInsertCommand") && !string.IsNullOrWhiteSpace(cmd.Command.DefaultArgument.ToString()))
						{
							menuTitle = menuTitle + ": " + cmd.Command.DefaultArgument.ToString();
						}
					}
				}

				#endregion

				if (cmd.Command is ToolsPlaybackSpecificMacroCommand)
				{
					// A playback command whose macro name is no longer in MacroNames is skipped,
					// and it is removed from the database after the loop.
					if (AppKit.Application.Shared.PrimaryMdiEditor.MacroController.MacroNames.Contains(cmd.Command.DefaultArgument.ToString()))
					{
						menuTitle += ": " + cmd.Command.DefaultArgument;
					}
					else
					{
						toDelete.Add(cmd);
						continue;
					}
				}

				DataGridViewRow row = AddRow(mCommands, new object[] { menuTitle, KeysHelper.RemoveOemFromDisplay(strKeys) });
				// Every handler reads the command back from this Tag.
				row.Tag = cmd;
			}

			foreach (CustomizedCommand cmd in toDelete)
			{
				mDatabase.Remove(cmd, ((KeyValuePair<string, string>)mCommandEditor.SelectedItem).Key);
			}

			mCommands.ClearSelection();
			mCommands.Rows[0].Selected = true;

			// The saved order text goes through Enum.Parse; a missing order becomes "None", and
			// the grid is then left unsorted. The sort runs after the first row is selected, so
			// that row can move.
			string sortColumn = Registry.GetString("Shortcuts/SortColumn", string.Empty);
			if (!string.IsNullOrEmpty(sortColumn))
			{
				SortOrder sortOrder = (SortOrder)Enum.Parse(typeof(SortOrder), Registry.GetString("Shortcuts/SortOrder", null) ?? "None");
				if (sortOrder != SortOrder.None) mCommands.Sort(mCommands.Columns[sortColumn], (sortOrder == SortOrder.Ascending) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
			}
		} // end LoadTable

		protected string FormatKeys(Keys keys)
		{
			return KeysHelper.ToString(keys);
		}

		protected override bool OnControlClicked(Control c)
		{
			#region factory defaults

			// Resets only after a yes answer. Returning true marks the click as handled either
			// way.
			if (c == mFactory)
			{
				UA.Format(S.Get(7, "Are you sure you want to reset the hot key settings to the factory defaults?"));
				if (UA.ConfirmYesNo())
				{
					LoadEmptyDatabase();
				}
				return true;
			}

			#endregion
			#region add command

			if (c == mAddCommand)
			{
				using (NoShortcutCommands dialog = new NoShortcutCommands())
				{
					if (dialog.Run(this) == DialogResult.OK)
					{
						// The chosen command is added to the current scope with no keys.
						// SetRegistry runs before LoadTable, so the reload restores the current
						// sort.
						mDatabase.AddIfMissing(dialog.SelectedCommand, ((KeyValuePair<string, string>)mCommandEditor.SelectedItem).Key, Keys.None);

						SetRegistry();

						LoadTable();

						foreach (DataGridViewRow row in mCommands.Rows)
						{
							// Finds the new row by reference equality on Command, then selects it
							// and scrolls it into view.
							if (((CustomizedCommand)row.Tag).Command == dialog.SelectedCommand)
							{
								// Mono keeps the first row selected beside it, even without MultiSelect.
								mCommands.ClearSelection();
								row.Selected = true;
								mCommands.FirstDisplayedScrollingRowIndex = row.Index;
								break;
							}
						}
					}
				}
			}

			#endregion

			return base.OnControlClicked(c);
		}

		/// <summary>
		/// Records the sort only while the grid is sorted; an unsorted grid leaves the earlier
		/// registry values in place.
		/// </summary>
		private void SetRegistry()
		{
			if (mCommands.SortOrder != SortOrder.None)
			{
				Registry.Set("Shortcuts/SortOrder", mCommands.SortOrder.ToString());
				Registry.Set("Shortcuts/SortColumn", mCommands.SortedColumn.Name);
			}
		}

		protected override void OnValueChanged(Control c)
		{
			// UpdateKeysUI reloads the stored keys, which clears a modifier that was checked with
			// no key selected.
			if (CheckNoneModifiers() && !_loading)
			{
				UA.ConfirmOK(S.Get(23, "Assign a key to the command before assigning a modifier."));
				UpdateKeysUI();
			}

			// All three modifier branches do the same work: rebuild the shortcut, refresh the
			// conflict list and update the row's cell. The database is not written until
			// AssignKeys runs.
			if (c == mControl)
			{
				DataGridViewRow selectedRow = mCommands.SelectedRows[0];
				CustomizedCommand command = (CustomizedCommand)selectedRow.Tag;
				Keys keys = GetSelectedShortcut();
				GetShortcutConflict(keys, command);
				selectedRow.Cells["Shortcut"].Value = KeysHelper.RemoveOemFromDisplay(KeysHelper.ToString(keys));
			}
			else if (c == mShift)
			{
				DataGridViewRow selectedRow = mCommands.SelectedRows[0];
				CustomizedCommand command = (CustomizedCommand)selectedRow.Tag;
				Keys keys = GetSelectedShortcut();
				GetShortcutConflict(keys, command);
				selectedRow.Cells["Shortcut"].Value = KeysHelper.RemoveOemFromDisplay(KeysHelper.ToString(keys));
			}
			else if (c == mAlt)
			{
				DataGridViewRow selectedRow = mCommands.SelectedRows[0];
				CustomizedCommand command = (CustomizedCommand)selectedRow.Tag;
				Keys keys = GetSelectedShortcut();
				GetShortcutConflict(keys, command);
				selectedRow.Cells["Shortcut"].Value = KeysHelper.RemoveOemFromDisplay(KeysHelper.ToString(keys));
			}
			else
			{
				base.OnValueChanged(c);
			}
		}

		/// <summary>
		/// Combines the listed key with the checked modifiers; for example, F5 with Shift checked
		/// gives Keys.F5 | Keys.Shift.
		/// </summary>
		private Keys GetSelectedShortcut()
		{
			Keys keys = CustomizedCommand.ParseKeys(GetControlString(mKeys));
			if (mControl.Checked)
				keys = keys | Keys.Control;
			if (mShift.Checked)
				keys = keys | Keys.Shift;
			if (mAlt.Checked)
				keys = keys | Keys.Alt;
			return keys;
		}

		protected override void OnSelectedIndexChanged(Control c)
		{
			if (c == mCommands)
			{
				// Brackets the UI refresh so that the checkbox changes it causes do not trigger
				// the warning.
				_loading = true;
				UpdateKeysUI();
				_loading = false;
			}
			else if (c == mKeys)
			{
				DataGridViewRow selectedRow = mCommands.SelectedRows[0];
				CustomizedCommand command = (CustomizedCommand)selectedRow.Tag;
				Keys keys = GetSelectedShortcut();
				GetShortcutConflict(keys, command);
				selectedRow.Cells["Shortcut"].Value = KeysHelper.RemoveOemFromDisplay(KeysHelper.ToString(keys));
			}
			else if (c == mCommandEditor)
			{
				// Saves the current sort, then rebuilds the grid for the newly chosen scope.
				SetRegistry();
				LoadTable();
				base.OnSelectedIndexChanged(c);
			}
			else
			{
				base.OnSelectedIndexChanged(c);
			}
		}
		/// <summary>
		/// Lists every other command, in any known scope, that is bound to the same shortcut.
		/// </summary>
		private void GetShortcutConflict(Keys keys, CustomizedCommand curcmd)
		{
			CoreKit.StringList result = new CoreKit.StringList();

			// Only scopes present in UIEditorNames are searched. Keys.None never conflicts, and
			// shortcuts are matched by their formatted text.
			foreach (String uiEditorName in mDatabase.ShortcutControls)
			{
				foreach (CustomizedCommand cmd in mDatabase[uiEditorName])
				{
					if (mDatabase.UIEditorNames.ContainsKey(uiEditorName))
					{
						Keys cmdKeys = mDatabase.LookupShortcutKeys(cmd.Command, uiEditorName);
						if (keys != Keys.None && KeysHelper.ToString(cmdKeys) == KeysHelper.ToString(keys))
						{
							// A command with the same type text and DefaultArgument as the current
							// one is left out, in every scope.
							if (cmd.Command.ToString() != curcmd.Command.ToString() || cmd.Command.DefaultArgument != curcmd.Command.DefaultArgument)
								result.Add(String.Format(cmd.Command.MenuTitle.Replace("&",string.Empty) + " ({0}) ", mDatabase.UIEditorNames[uiEditorName]));
						}
					}
				}
			}

			// Each entry reads "Title (Scope) " and the entries are joined with commas; an empty
			// result clears the box.
			tbConflict.Text = result.ToString(',');
		}

		/// <summary>
		/// True when a modifier is checked but the key list gives Keys.None.
		/// </summary>
		private bool CheckNoneModifiers()
		{
			if (CustomizedCommand.ParseKeys(GetControlString(mKeys)) == Keys.None)
				if (mControl.Checked || mAlt.Checked || mShift.Checked)
					return true;
			return false;
		}
		/// <summary>
		/// Splits the stored keys into modifier flags and a base key; for example, Control|Shift|F5
		/// checks Control and Shift and selects F5. If no list item matches, the earlier list
		/// selection stays.
		/// </summary>
		protected void UpdateKeysUI()
		{
			if (mCommands.SelectedRows.Count > 0)
			{
				CustomizedCommand cmd = (CustomizedCommand)mCommands.SelectedRows[0].Tag;
				Keys keys = mDatabase.LookupShortcutKeys(cmd.Command, ((KeyValuePair<string, string>)mCommandEditor.SelectedItem).Key);
				GetShortcutConflict(keys, cmd);

				mControl.Checked = (keys & Keys.Control) != Keys.None;
				mAlt.Checked = (keys & Keys.Alt) != Keys.None;
				mShift.Checked = (keys & Keys.Shift) != Keys.None;

				Keys key = keys;
				key &= ~Keys.Shift;
				key &= ~Keys.Alt;
				key &= ~Keys.Control;

				int index = 0;
				foreach (DialogItem item in mKeys.Items)
				{
					if (CustomizedCommand.ParseKeys((string)item.Value) == key)
					{
						mKeys.SelectedIndex = index;
						break;
					}
					++index;
				}
			}
		}
		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			// Commits the current row's choice, since accepting with OK does not trigger
			// RowLeave.
			AssignKeys();

			base.OnValidateInput(e);
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			base.OnAcceptInput(e);

			// Saves to disk and copies the result into the shared database only for OK; the sort
			// is stored whatever the result.
			if (RootDialog.DialogResult == DialogResult.OK)
			{
				mDatabase.Save();
				CustomizedCommandDatabase.Shared.LoadFrom(mDatabase.Export());
			}

			SetRegistry();
		}

		protected override void Dispose(bool disposing)
		{
			// Frees the designer-created components before the base dialog disposes itself.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mCancel = new System.Windows.Forms.Button();
			this.mControl = new System.Windows.Forms.CheckBox();
			this.mCommands = new System.Windows.Forms.DataGridView();
			this.mShift = new System.Windows.Forms.CheckBox();
			this.mAlt = new System.Windows.Forms.CheckBox();
			this.mKeys = new System.Windows.Forms.ListBox();
			this.mOK = new System.Windows.Forms.Button();
			this.mFactory = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.mAddCommand = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mCommandEditor = new TELTATRO.AppKit.CustomComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbConflict = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.mCommands)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mCommandEditor)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(503, 447);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(79, 23);
			this.mCancel.TabIndex = 7;
			this.mCancel.Text = "Cancel";
			// 
			// mControl
			// 
			this.mControl.AutoSize = true;
			this.mControl.Location = new System.Drawing.Point(3, 3);
			this.mControl.Name = "mControl";
			this.mControl.Size = new System.Drawing.Size(15, 14);
			this.mControl.TabIndex = 1;
			this.mControl.UseVisualStyleBackColor = true;
			// 
			// mCommands
			// 
			this.mCommands.AllowUserToAddRows = false;
			this.mCommands.AllowUserToDeleteRows = false;
			this.mCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mCommands.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.mCommands.Location = new System.Drawing.Point(3, 30);
			this.mCommands.Name = "mCommands";
			this.mCommands.ReadOnly = true;
			this.mCommands.Size = new System.Drawing.Size(430, 208);
			this.mCommands.TabIndex = 0;
			// 
			// mShift
			// 
			this.mShift.AutoSize = true;
			this.mShift.Location = new System.Drawing.Point(144, 3);
			this.mShift.Name = "mShift";
			this.mShift.Size = new System.Drawing.Size(15, 14);
			this.mShift.TabIndex = 2;
			this.mShift.UseVisualStyleBackColor = true;
			// 
			// mAlt
			// 
			this.mAlt.AutoSize = true;
			this.mAlt.Location = new System.Drawing.Point(285, 3);
			this.mAlt.Name = "mAlt";
			this.mAlt.Size = new System.Drawing.Size(15, 14);
			this.mAlt.TabIndex = 3;
			this.mAlt.UseVisualStyleBackColor = true;
			// 
			// mKeys
			// 
			this.mKeys.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mKeys.FormattingEnabled = true;
			this.mKeys.IntegralHeight = false;
			this.mKeys.Location = new System.Drawing.Point(445, 22);
			this.mKeys.Name = "mKeys";
			this.mKeys.Size = new System.Drawing.Size(131, 411);
			this.mKeys.TabIndex = 4;
			// 
			// mOK
			// 
			this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOK.Location = new System.Drawing.Point(418, 447);
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size(79, 23);
			this.mOK.TabIndex = 6;
			this.mOK.Text = "OK";
			// 
			// mFactory
			// 
			this.mFactory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.mFactory.Location = new System.Drawing.Point(163, 19);
			this.mFactory.Name = "mFactory";
			this.mFactory.Size = new System.Drawing.Size(258, 23);
			this.mFactory.TabIndex = 5;
			this.mFactory.Text = "Reset to Factory Defaults";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.AutoSize = true;
			this.groupBox1.Controls.Add(this.tableLayoutPanel2);
			this.groupBox1.Location = new System.Drawing.Point(3, 283);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(430, 39);
			this.groupBox1.TabIndex = 14;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Modifier Key Assignment";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanel2.Controls.Add(this.mAlt, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.mShift, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.mControl, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(424, 20);
			this.tableLayoutPanel2.TabIndex = 22;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tableLayoutPanel3);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(3, 328);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(430, 80);
			this.groupBox2.TabIndex = 15;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Options";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.mAddCommand, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.mFactory, 1, 0);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(424, 61);
			this.tableLayoutPanel3.TabIndex = 7;
			// 
			// mAddCommand
			// 
			this.mAddCommand.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mAddCommand.Location = new System.Drawing.Point(3, 19);
			this.mAddCommand.Name = "mAddCommand";
			this.mAddCommand.Size = new System.Drawing.Size(154, 23);
			this.mAddCommand.TabIndex = 6;
			this.mAddCommand.Text = "Unlisted Commands";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 13);
			this.label1.TabIndex = 16;
			this.label1.Text = "Command Scope:";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(445, 3);
			this.label2.Margin = new System.Windows.Forms.Padding(3);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(82, 13);
			this.label2.TabIndex = 17;
			this.label2.Text = "Key Assignment";
			// 
			// mCommandEditor
			// 
			this.mCommandEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mCommandEditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mCommandEditor.EnableAsIsItem = true;
			this.mCommandEditor.EnableDefaultItem = true;
			this.mCommandEditor.FormattingEnabled = true;
			this.mCommandEditor.Location = new System.Drawing.Point(3, 3);
			this.mCommandEditor.Name = "mCommandEditor";
			this.mCommandEditor.Size = new System.Drawing.Size(430, 21);
			this.mCommandEditor.TabIndex = 18;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 241);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(159, 13);
			this.label3.TabIndex = 19;
			this.label3.Text = "Other commands using shortcut:";
			// 
			// tbConflict
			// 
			this.tbConflict.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbConflict.Location = new System.Drawing.Point(3, 257);
			this.tbConflict.Name = "tbConflict";
			this.tbConflict.ReadOnly = true;
			this.tbConflict.Size = new System.Drawing.Size(430, 20);
			this.tbConflict.TabIndex = 20;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.mCommandEditor, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tbConflict, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.mCommands, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 4);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 22);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(436, 411);
			this.tableLayoutPanel1.TabIndex = 21;
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel4.ColumnCount = 2;
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel4.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel1, 0, 1);
			this.tableLayoutPanel4.Controls.Add(this.mKeys, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.label2, 1, 0);
			this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 5);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 2;
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel4.Size = new System.Drawing.Size(579, 436);
			this.tableLayoutPanel4.TabIndex = 22;
			// 
			// ConfigureHotKeysDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(594, 483);
			this.Controls.Add(this.tableLayoutPanel4);
			this.Controls.Add(this.mOK);
			this.Controls.Add(this.mCancel);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(469, 315);
			this.Name = "ConfigureHotKeysDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Keyboard Shortcuts";
			((System.ComponentModel.ISupportInitialize)(this.mCommands)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mCommandEditor)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
} // end namespace
