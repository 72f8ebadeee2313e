using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A command of the program: its menu entry, its default keys and its icons.
	/// </summary>
	public abstract class Command
	{
		public virtual string MenuTitle { get { return GetType().Name; } }
		public virtual Keys ShortcutKeys { get { return Keys.None; } }
		public virtual string ToolTipText { get { return MenuTitle; } }
		public virtual object LargeImage { get { return null; } }
		public virtual Image Image { get { return null; } }
		public object DefaultArgument { get; set; }

		/// <summary>
		/// The manifest resource of that full name in the command's own assembly.
		/// </summary>
		protected Image LoadImage(string name)
		{
			return new Bitmap(GetType().Assembly.GetManifestResourceStream(name));
		}

		/// <summary>
		/// The resource named relative to the type's namespace in the type's assembly.
		/// </summary>
		protected Image LoadImage(Type type, string name)
		{
			return new Bitmap(type.Assembly.GetManifestResourceStream(type, name));
		}
	}

	/// <summary>
	/// Marks a command of the Tools menu.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ToolsCommandGroupAttribute : Attribute
	{
		/// <summary>
		/// One command of each type that carries the attribute.
		/// </summary>
		public static List<Command> CreateCommands()
		{
			List<Command> commands = new List<Command>();
			foreach (Type type in typeof(ToolsCommandGroupAttribute).Assembly.GetTypes())
			{
				if (type.IsDefined(typeof(ToolsCommandGroupAttribute), false))
					commands.Add((Command)Activator.CreateInstance(type));
			}
			return commands;
		}
	}

	/// <summary>
	/// Plays back one macro. DefaultArgument is the macro's name.
	/// </summary>
	public class ToolsPlaybackSpecificMacroCommand : Command
	{
		public override string MenuTitle { get { return "Play Back Macro"; } }
	}

	/// <summary>
	/// Inserts one snippet of the XML text gallery. DefaultArgument is its text.
	/// </summary>
	public class TextInsertCommand : Command
	{
		public override string MenuTitle { get { return "Insert Text"; } }
	}

	/// <summary>
	/// One snippet of the XML text gallery.
	/// </summary>
	public class GalleryItemData
	{
		public GalleryItemData(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}

	public class Controller
	{
	}

	/// <summary>
	/// Runs the commands handed to it and says whether it handled them.
	/// </summary>
	public interface IResponder
	{
		bool HandleCommand(object sender, Command cmd);
	}

	public static class CommandRouter
	{
		/// <summary>
		/// Hands the command to the responder. A failure is kept in ExecContext.LastException and
		/// reported, and the call returns false.
		/// </summary>
		public static bool TryInvoke(IResponder responder, object sender, Command cmd)
		{
			try
			{
				return responder.HandleCommand(sender, cmd);
			}
			catch (Exception e)
			{
				ExecContext.LastException = e;
				UserAssistent ua = new UserAssistent();
				ua.Format("The command \"{0}\" failed.", cmd.MenuTitle);
				ua.ReportException();
				return false;
			}
		}
	}

	public static class ExecContext
	{
		/// <summary>
		/// The last failure of a command's run or registration.
		/// </summary>
		public static Exception LastException;
	}

	public class AppKitException : Exception
	{
		public AppKitException(string message) : base(message)
		{
		}
	}
}
