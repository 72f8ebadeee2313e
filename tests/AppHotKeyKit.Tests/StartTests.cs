using System.Windows.Forms;
using Xunit;

namespace TELTATRO.AppHotKeyKit.Tests
{
	public class StartTests
	{
		[Fact]
		public void CtrlJ_OpensTheKeyboardShortcutsDialog()
		{
			Ui.NewDataFolder();
			Ui.Run(main =>
			{
				string title = null;
				Ui.When(f => f is ConfigureHotKeysDialog, f => { title = f.Text; f.Close(); });
				Ui.Press("ctrl+j");
				Ui.Pump(() => title != null);
				Assert.Equal("Keyboard Shortcuts", title);
			});
		}
	}
}
