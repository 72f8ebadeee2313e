using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A dialog of the program. It calls InitLocalizedStrings and OnDialogInit on load,
	/// OnDialogVisible when first shown, and forwards the events of its controls to the On...
	/// methods. Closing with OK validates the input, and closing with OK or Cancel accepts it.
	/// </summary>
	public class Dialog : Form
	{
		private UserAssistent mUA;
		private bool mAddingRow;

		public Dialog()
		{
			mUA = new UserAssistent(this);
		}

		public UserAssistent UA { get { return mUA; } }

		/// <summary>
		/// The outermost dialog.
		/// </summary>
		public Dialog RootDialog { get { return this; } }

		public virtual void InitLocalizedStrings()
		{
		}

		protected virtual void OnDialogInit(EventArgs e)
		{
		}

		protected virtual void OnDialogVisible(EventArgs e)
		{
		}

		/// <summary>
		/// A button was clicked. True when handled.
		/// </summary>
		protected virtual bool OnControlClicked(Control c)
		{
			return false;
		}

		protected virtual void OnValueChanged(Control c)
		{
		}

		protected virtual void OnSelectedIndexChanged(Control c)
		{
		}

		/// <summary>
		/// Closing with OK. Cancel keeps the dialog open.
		/// </summary>
		protected virtual void OnValidateInput(CancelEventArgs e)
		{
		}

		protected virtual void OnAcceptInput(EventArgs e)
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			ForwardEvents(this);
			InitLocalizedStrings();
			OnDialogInit(e);
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			OnDialogVisible(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (DialogResult == DialogResult.OK) OnValidateInput(e);
			if (!e.Cancel && (DialogResult == DialogResult.OK || DialogResult == DialogResult.Cancel)) OnAcceptInput(e);
		}

		private void ForwardEvents(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button) c.Click += delegate { OnControlClicked(c); };
				else if (c is CheckBox) ((CheckBox)c).CheckedChanged += delegate { OnValueChanged(c); };
				else if (c is ListBox) ((ListBox)c).SelectedIndexChanged += delegate { OnSelectedIndexChanged(c); };
				else if (c is ComboBox) ((ComboBox)c).SelectedIndexChanged += delegate { OnSelectedIndexChanged(c); };
				else if (c is DataGridView) ((DataGridView)c).SelectionChanged += delegate { if (!mAddingRow) OnSelectedIndexChanged(c); };
				ForwardEvents(c);
			}
		}

		/// <summary>
		/// Shows the dialog modally.
		/// </summary>
		public DialogResult Run(IWin32Window owner)
		{
			return ShowDialog(owner);
		}

		public void ClearList(DataGridView grid)
		{
			grid.Rows.Clear();
		}

		/// <summary>
		/// Adds a row. The selection that the grid gives its first row is not forwarded, since
		/// the caller fills the row in after this returns.
		/// </summary>
		public DataGridViewRow AddRow(DataGridView grid, object[] values)
		{
			mAddingRow = true;
			int index = grid.Rows.Add(values);
			mAddingRow = false;
			return grid.Rows[index];
		}

		/// <summary>
		/// The selected item's value as text, "" when none.
		/// </summary>
		public string GetControlString(ListBox listBox)
		{
			DialogItem item = listBox.SelectedItem as DialogItem;
			return item == null ? string.Empty : Convert.ToString(item.Value);
		}
	}

	/// <summary>
	/// Lists the commands without a shortcut: the Tools commands without keys and a playback
	/// command for each macro.
	/// </summary>
	public class NoShortcutCommands : Dialog
	{
		private ListBox mCommands = new ListBox();
		private Button mOK = new Button();
		private Button mCancel = new Button();

		public NoShortcutCommands()
		{
			Text = "Unlisted Commands";
			ClientSize = new Size(300, 300);
			mCommands.Name = "mCommands";
			mCommands.SetBounds(8, 8, 284, 250);
			mCommands.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			mOK.Name = "mOK";
			mOK.DialogResult = DialogResult.OK;
			mOK.SetBounds(128, 268, 79, 23);
			mOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			mCancel.Name = "mCancel";
			mCancel.DialogResult = DialogResult.Cancel;
			mCancel.SetBounds(213, 268, 79, 23);
			mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { mCommands, mOK, mCancel });
			AcceptButton = mOK;
			CancelButton = mCancel;
		}

		/// <summary>
		/// The command chosen when OK closed the dialog.
		/// </summary>
		public Command SelectedCommand { get; private set; }

		public override void InitLocalizedStrings()
		{
			mOK.Text = SharedStrings.DialogOK;
			mCancel.Text = SharedStrings.DialogCancel;
		}

		protected override void OnDialogInit(EventArgs e)
		{
			List<Command> commands = new List<Command>();
			foreach (Command cmd in ToolsCommandGroupAttribute.CreateCommands())
			{
				if (cmd.ShortcutKeys == Keys.None) commands.Add(cmd);
			}
			MdiEditor editor = Application.Shared.PrimaryMdiEditor;
			if (editor != null && editor.MacroController != null)
			{
				foreach (string name in editor.MacroController.MacroNames)
					commands.Add(new ToolsPlaybackSpecificMacroCommand { DefaultArgument = name });
			}
			foreach (Command cmd in commands)
			{
				DialogItem item = new DialogItem(cmd);
				item.Label = cmd.DefaultArgument == null ? cmd.MenuTitle : cmd.MenuTitle + ": " + cmd.DefaultArgument;
				mCommands.Items.Add(item);
			}
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			DialogItem item = mCommands.SelectedItem as DialogItem;
			if (DialogResult == DialogResult.OK && item != null) SelectedCommand = (Command)item.Value;
		}
	}

	/// <summary>
	/// A list entry: a value shown under a label.
	/// </summary>
	public class DialogItem
	{
		private string mLabel;

		public DialogItem(object value)
		{
			Value = value;
		}

		public object Value { get; private set; }

		/// <summary>
		/// The value's text until set.
		/// </summary>
		public string Label
		{
			get { return mLabel ?? Convert.ToString(Value); }
			set { mLabel = value; }
		}

		public override string ToString()
		{
			return Label;
		}
	}

	public class DialogItemList : List<DialogItem>
	{
		public void SortOnLabels()
		{
			Sort((a, b) => string.Compare(a.Label, b.Label, StringComparison.CurrentCulture));
		}
	}

	public class CustomComboBox : ComboBox, ISupportInitialize
	{
		public bool EnableAsIsItem { get; set; }
		public bool EnableDefaultItem { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public static class SharedStrings
	{
		public static string DialogOK { get { return "OK"; } }
		public static string DialogCancel { get { return "Cancel"; } }
	}
}
