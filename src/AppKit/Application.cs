using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The running program.
	/// </summary>
	public class Application
	{
		public static readonly Application Shared = new Application();

		public Editor PrimaryEditor { get; set; }
		public MdiEditor PrimaryMdiEditor { get { return PrimaryEditor as MdiEditor; } }

		/// <summary>
		/// Where the program keeps its bindings, settings, Macros/ and TextGallery.txt.
		/// </summary>
		public string DataFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AppHotKeyKit");
	}

	/// <summary>
	/// The base of the program's main window.
	/// </summary>
	public class Editor : Form
	{
	}

	public class MdiEditor : Editor
	{
		public MacroController MacroController { get; set; }
	}

	public class MacroController
	{
		/// <summary>
		/// The macros saved in Macros/ of the data folder, one file each, named by the file name
		/// less its extension.
		/// </summary>
		public StringList MacroNames
		{
			get
			{
				StringList names = new StringList();
				string folder = Path.Combine(Application.Shared.DataFolder, "Macros");
				if (Directory.Exists(folder))
				{
					foreach (string file in Directory.GetFiles(folder))
						names.Add(Path.GetFileNameWithoutExtension(file));
				}
				names.Sort();
				return names;
			}
		}

		/// <summary>
		/// Adds a playback command, without keys, to the main window scope for each macro the
		/// database lacks.
		/// </summary>
		public void AddMissingMacrosToShortcuts(CustomizedCommandDatabase db)
		{
			foreach (string name in MacroNames)
				db.AddIfMissing(new ToolsPlaybackSpecificMacroCommand { DefaultArgument = name }, CustomizedCommandDatabase.MainWindowScope, Keys.None);
		}
	}

	/// <summary>
	/// The program's settings, one "key=value" line each in Settings.txt of the data folder.
	/// </summary>
	public static class Registry
	{
		private static string SettingsFile { get { return Path.Combine(Application.Shared.DataFolder, "Settings.txt"); } }

		private static Dictionary<string, string> Load()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(SettingsFile))
			{
				foreach (string line in File.ReadAllLines(SettingsFile))
				{
					int split = line.IndexOf('=');
					if (split > 0) values[line.Substring(0, split)] = line.Substring(split + 1);
				}
			}
			return values;
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void Set(string key, string value)
		{
			Dictionary<string, string> values = Load();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			Directory.CreateDirectory(Application.Shared.DataFolder);
			File.WriteAllLines(SettingsFile, lines);
		}
	}

	/// <summary>
	/// The program's message boxes.
	/// </summary>
	public class UserAssistent
	{
		private IWin32Window mOwner;
		private string mMessage;

		public UserAssistent()
		{
		}

		public UserAssistent(IWin32Window owner)
		{
			mOwner = owner;
		}

		public void Format(string format, params object[] args)
		{
			mMessage = string.Format(format, args);
		}

		/// <summary>
		/// Asks the message. True on Yes.
		/// </summary>
		public bool ConfirmYesNo()
		{
			return Show(mMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public void ConfirmOK(string message)
		{
			Show(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Shows the message as an error, followed by the last exception's message.
		/// </summary>
		public void ReportException()
		{
			string text = mMessage;
			if (ExecContext.LastException != null) text += "\n\n" + ExecContext.LastException.Message;
			Show(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(mOwner, text, System.Windows.Forms.Application.ProductName, buttons, icon);
		}
	}
}
