/*
 * Drives the hotkey layer on the X display: routers and bare components take key combinations,
 * xdotool presses them, and the message loop is pumped until commands or press counts arrive. The
 * class is itself the responder, so dispatched commands land in mHandled in arrival order, and
 * IsFree tests a combination by trying to take it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using Xunit;

namespace TELTATRO.AppHotKeyKit.Tests
{
	public class HotkeyTests : IResponder
	{
		private readonly List<Command> mHandled = new List<Command>();

		public bool HandleCommand(object sender, Command cmd)
		{
			mHandled.Add(cmd);
			return true;
		}

		/// <summary>
		/// True when no one holds the combination.
		/// </summary>
		private static bool IsFree(Keys keys)
		{
			using (HotkeyComponent probe = new HotkeyComponent())
			{
				return probe.TryRegister(keys);
			}
		}

		[Fact]
		public void APressedHotKeyHandsItsCommandToTheResponder()
		{
			// Registered without keys, this command is reached through ctrl+j, its default
			// combination.
			Command own = new ToolsConfigureHotKeysCommand();
			Command other = new TextInsertCommand { DefaultArgument = "<b>" };
			using (HotkeyRouter router = new HotkeyRouter(this))
			{
				router.RegisterCommand(own);
				router.RegisterCommand(other, Keys.Home | Keys.Alt);
				Ui.Press("ctrl+j alt+Home");
				Ui.Pump(() => mHandled.Count == 2);
			}
			Assert.Equal(new[] { own, other }, mHandled);
		}

		[Fact]
		public void TryRegisterCommandTakesTheKeysFromTheDatabase()
		{
			CustomizedCommandDatabase db = new CustomizedCommandDatabase();
			Command cmd = new ToolsConfigureHotKeysCommand();
			using (HotkeyRouter router = new HotkeyRouter(this))
			using (HotkeyRouter second = new HotkeyRouter(this))
			{
				// With no database entry the call still succeeds, yet the next line shows ctrl+j
				// stays free: nothing is registered.
				Assert.True(router.TryRegisterCommand(db, cmd));
				Assert.True(IsFree(Keys.J | Keys.Control));
				db.AddIfMissing(cmd, CustomizedCommandDatabase.MainWindowScope, Keys.F7 | Keys.Control);
				Assert.True(router.TryRegisterCommand(db, cmd));
				// The first router already holds F7+Control, so this one fails and leaves the
				// error in ExecContext.LastException.
				Assert.False(second.TryRegisterCommand(db, cmd));
				Assert.IsType<AppKitException>(ExecContext.LastException);
				Assert.Equal("Failed to register hotkey: F7, Control", ExecContext.LastException.Message);
			}
		}

		[Fact]
		public void UnregisterCommandReleasesExactlyThatTypeAndDisposeReleasesAll()
		{
			HotkeyRouter router = new HotkeyRouter(this);
			router.RegisterCommand(new ToolsConfigureHotKeysCommand());
			router.RegisterCommand(new TextInsertCommand(), Keys.K | Keys.Control);
			// Matching is by exact type: the base Command type releases neither registration, so
			// ctrl+j stays held.
			router.UnregisterCommand(typeof(Command));
			Assert.False(IsFree(Keys.J | Keys.Control));
			router.UnregisterCommand(typeof(ToolsConfigureHotKeysCommand));
			Ui.Press("ctrl+j");
			// A one-second wait that should time out, showing the released key no longer reaches
			// the responder.
			Ui.Pump(() => mHandled.Count > 0, 1);
			Assert.Empty(mHandled);
			Assert.True(IsFree(Keys.J | Keys.Control));
			Assert.False(IsFree(Keys.K | Keys.Control));
			router.Dispose();
			Assert.True(IsFree(Keys.K | Keys.Control));
		}

		[Fact]
		public void HotkeyComponentMapsModifiersReplacesAndReleases()
		{
			using (HotkeyComponent hk = new HotkeyComponent())
			{
				int pressed = 0;
				hk.Pressed += delegate { pressed++; };
				hk.Register(Keys.F5 | Keys.Control | Keys.Shift);
				// Only the second press carries both modifiers, so the count reaches 1, not 2.
				Ui.Press("ctrl+F5 ctrl+shift+F5");
				Ui.Pump(() => pressed == 1);
				// Registering again replaces the earlier combination, which the next assert finds
				// free.
				hk.Register(Keys.F6 | Keys.Alt);
				Assert.True(IsFree(Keys.F5 | Keys.Control | Keys.Shift));
				Assert.False(IsFree(Keys.F6 | Keys.Alt));
				Ui.Press("alt+F6");
				Ui.Pump(() => pressed == 2);
				Assert.Equal(2, pressed);
				hk.Unregister();
				Assert.False(hk.IsRegistered);
				Assert.True(IsFree(Keys.F6 | Keys.Alt));
			}
		}
	}
}
