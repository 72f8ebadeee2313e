using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// One command's binding in one scope.
	/// </summary>
	public class CustomizedCommand
	{
		public CustomizedCommand(Command command, Keys keys)
		{
			Command = command;
			ShortcutKeys = keys;
		}

		public Command Command { get; private set; }
		public Keys ShortcutKeys { get; set; }

		/// <summary>
		/// A Keys field name or a stored value ("F5", "D1", "None", "J, Control"). Empty is
		/// Keys.None.
		/// </summary>
		public static Keys ParseKeys(string s)
		{
			return string.IsNullOrEmpty(s) ? Keys.None : (Keys)Enum.Parse(typeof(Keys), s);
		}
	}

	/// <summary>
	/// The bindings of the program's commands by scope, kept in Shortcuts.xml of the data folder.
	/// </summary>
	public class CustomizedCommandDatabase
	{
		public const string MainWindowScope = "MainWindow";
		public const string XmlEditorScope = "XmlEditor";

		/// <summary>
		/// The scopes of this program with their display names, in the order they are listed.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] Scopes =
		{
			new KeyValuePair<string, string>(MainWindowScope, "Main Window"),
			new KeyValuePair<string, string>(XmlEditorScope, "XML Editor"),
		};

		/// <summary>
		/// The running program's copy.
		/// </summary>
		public static readonly CustomizedCommandDatabase Shared = new CustomizedCommandDatabase();

		private Dictionary<string, List<CustomizedCommand>> mScopes = new Dictionary<string, List<CustomizedCommand>>();

		private static string FilePath { get { return Path.Combine(Application.Shared.DataFolder, "Shortcuts.xml"); } }

		/// <summary>
		/// Reads the saved bindings. No file gives false and leaves the database empty; an
		/// unreadable one is reported and gives false.
		/// </summary>
		public bool TryLoad(UserAssistent ua)
		{
			if (!File.Exists(FilePath)) return false;
			try
			{
				LoadFrom(File.ReadAllText(FilePath));
				return true;
			}
			catch (Exception e)
			{
				ExecContext.LastException = e;
				ua.Format("The keyboard shortcuts could not be read from {0}.", FilePath);
				ua.ReportException();
				return false;
			}
		}

		/// <summary>
		/// Adds each Tools command that has keys to the main window scope, and a text-insert
		/// command for each gallery item to the XML editor scope, each only if missing.
		/// </summary>
		public void AddCommandsToDatabaseIfMissing(IEnumerable<GalleryItemData> gallery)
		{
			foreach (Command cmd in ToolsCommandGroupAttribute.CreateCommands())
			{
				if (cmd.ShortcutKeys != Keys.None) AddIfMissing(cmd, MainWindowScope, cmd.ShortcutKeys);
			}
			if (gallery == null) return;
			foreach (GalleryItemData item in gallery)
				AddIfMissing(new TextInsertCommand { DefaultArgument = item.Text }, XmlEditorScope, Keys.None);
		}

		/// <summary>
		/// Scope key to display name, for each scope of this program that holds a command.
		/// </summary>
		public Dictionary<string, string> UIEditorNames
		{
			get
			{
				Dictionary<string, string> names = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> scope in Scopes)
				{
					if (this[scope.Key].Count > 0) names.Add(scope.Key, scope.Value);
				}
				return names;
			}
		}

		public List<string> ShortcutControls { get { return new List<string>(mScopes.Keys); } }

		public List<CustomizedCommand> this[string scope]
		{
			get
			{
				List<CustomizedCommand> commands;
				return mScopes.TryGetValue(scope, out commands) ? commands : new List<CustomizedCommand>();
			}
		}

		/// <summary>
		/// The entry of the same command type with the same argument text.
		/// </summary>
		private CustomizedCommand Find(Command cmd, string scope)
		{
			return this[scope].Find(c => c.Command.GetType() == cmd.GetType() && Convert.ToString(c.Command.DefaultArgument) == Convert.ToString(cmd.DefaultArgument));
		}

		public Keys LookupShortcutKeys(Command cmd, string scope)
		{
			CustomizedCommand found = Find(cmd, scope);
			return found == null ? Keys.None : found.ShortcutKeys;
		}

		public Keys LookupShortcutKeys(Command cmd)
		{
			return LookupShortcutKeys(cmd, MainWindowScope);
		}

		public void AddIfMissing(Command cmd, string scope, Keys keys)
		{
			if (cmd == null || Find(cmd, scope) != null) return;
			if (!mScopes.ContainsKey(scope)) mScopes.Add(scope, new List<CustomizedCommand>());
			mScopes[scope].Add(new CustomizedCommand(cmd, keys));
		}

		public void Remove(CustomizedCommand cmd, string scope)
		{
			this[scope].Remove(cmd);
		}

		/// <summary>
		/// The whole database as XML text.
		/// </summary>
		public string Export()
		{
			XElement root = new XElement("Shortcuts");
			foreach (KeyValuePair<string, List<CustomizedCommand>> scope in mScopes)
			{
				XElement element = new XElement("Scope", new XAttribute("Name", scope.Key));
				foreach (CustomizedCommand c in scope.Value)
				{
					element.Add(new XElement("Command",
						new XAttribute("Type", c.Command.GetType().FullName),
						new XAttribute("Keys", c.ShortcutKeys),
						c.Command.DefaultArgument == null ? null : new XAttribute("Argument", c.Command.DefaultArgument)));
				}
				root.Add(element);
			}
			return root.ToString();
		}

		/// <summary>
		/// Puts an export in place of the contents.
		/// </summary>
		public void LoadFrom(string text)
		{
			Dictionary<string, List<CustomizedCommand>> scopes = new Dictionary<string, List<CustomizedCommand>>();
			foreach (XElement scope in XElement.Parse(text).Elements("Scope"))
			{
				List<CustomizedCommand> commands = new List<CustomizedCommand>();
				foreach (XElement element in scope.Elements("Command"))
				{
					Command cmd = (Command)Activator.CreateInstance(typeof(Command).Assembly.GetType((string)element.Attribute("Type"), true));
					cmd.DefaultArgument = (string)element.Attribute("Argument");
					commands.Add(new CustomizedCommand(cmd, CustomizedCommand.ParseKeys((string)element.Attribute("Keys"))));
				}
				scopes[(string)scope.Attribute("Name")] = commands;
			}
			mScopes = scopes;
		}

		public void Save()
		{
			Directory.CreateDirectory(Application.Shared.DataFolder);
			File.WriteAllText(FilePath, Export());
		}
	}

	public static class KeysHelper
	{
		/// <summary>
		/// The readable form that KeysConverter writes, such as "Ctrl+Shift+F5".
		/// </summary>
		public static string ToString(Keys keys)
		{
			return new KeysConverter().ConvertToString(keys);
		}

		/// <summary>
		/// Drops the "Oem" prefix of the key names in such a text.
		/// </summary>
		public static string RemoveOemFromDisplay(string text)
		{
			return text.Replace("Oem", string.Empty);
		}
	}
}
