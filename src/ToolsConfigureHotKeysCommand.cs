/*
 * Declares a Tools-group command whose menu entry, shortcut (Ctrl+J), tooltip and images are
 * supplied through property overrides.
 */
namespace TELTATRO.AppHotKeyKit
{
	using System.Windows.Forms;
	using TELTATRO.AppKit;
	using TELTATRO.CoreKit;

	[ToolsCommandGroup]
	public class ToolsConfigureHotKeysCommand : Command
	{
		public override string				MenuTitle									{ get { return S.Get(25, "Configure Hot Keys..."); } }
		public override Keys				ShortcutKeys								{ get { return Keys.J | Keys.Control; } }
		public override string				ToolTipText									{ get { return S.Get(26, "Run the Configure Hot Keys Dialog"); } }
		
		public override object				LargeImage									{ get { return this.LoadImage("ConfigureHotKeys.LargeImage.png"); } }
		/// <summary>
		/// The small image is loaded with Editor's type as the lookup anchor, unlike the large
		/// image above, which uses this command's own lookup.
		/// </summary>
		public override System.Drawing.Image
											Image										{ get { return this.LoadImage(typeof(Editor), "ConfigureHotKeys.Image"); } }
			
		public ToolsConfigureHotKeysCommand()
		{
		}
		
		public ToolsConfigureHotKeysCommand(IUrl defaultArgument)
		{
			// The parameterless constructor does not assign DefaultArgument; only this overload
			// does.
			this.DefaultArgument = defaultArgument;
		}
		
	}
}
