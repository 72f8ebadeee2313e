/*
 * Turns commands into system-wide hotkeys: HotkeyRouter gives each registered command its own
 * HotkeyComponent, and each component owns a hidden message-only window that is registered with
 * User32 for one key combination. When that window receives a message whose WParam matches the
 * component's id, the component raises Pressed. The router then takes the Command from the
 * component's Tag and passes it to CommandRouter with its responder. Disposing the router
 * unregisters and disposes every component it still holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
namespace TELTATRO.AppHotKeyKit
{
    // リソース文字列
    abstract class LocalizedStrings : StringManager
    {
        /// <summary>
        /// Every lookup passes typeof(LocalizedStrings), so strings are keyed by this type, and the
        /// S subclass shares the same entries.
        /// </summary>
        public static new string Get( int id, string s )
        {
            return StringManager.Get( typeof(LocalizedStrings), id, s );
        }
        
        public static new string Get( StringList langs, int id, string s )
        {
            return StringManager.Get( langs, typeof(LocalizedStrings), id, s );
        }
        
        public static new string GetSL( int id, string s )
        {
            return StringManager.GetSL( typeof(LocalizedStrings), id, s );
        }
    }
    abstract class S : LocalizedStrings { }
    /// <summary>
    /// Owns the components in mHotkeys; a component is added only after its key registered
    /// successfully.
    /// </summary>
    public class HotkeyRouter : Controller, IDisposable
    {
        private IResponder mResponder;
        private List<HotkeyComponent> mHotkeys = new List<HotkeyComponent>();
        public HotkeyRouter( IResponder resp ) { mResponder = resp; }
        public new void Dispose() {
            foreach ( HotkeyComponent hk in mHotkeys ) hk.Dispose();
            mHotkeys.Clear();
        }

        // 使用するコマンドを指定。
        public void RegisterCommand( Command cmd ) {
            RegisterCommand( cmd, cmd.ShortcutKeys );
        }
        
        // 使用しなくなったコマンドを指定。
        public void UnregisterCommand( Type cmdType ) {
            // Iterates over a copy so that entries can be removed from mHotkeys inside the loop;
            // the match is on the exact type, so subclasses of cmdType stay registered.
            foreach ( HotkeyComponent hk in mHotkeys.ToArray()) {
                if ( hk.Tag is Command && hk.Tag.GetType() == cmdType) {
                    hk.Unregister();
                    mHotkeys.Remove( hk );
                    hk.Dispose();
                }
            }
        }

        // 使用するコマンドを指定。
        public void RegisterCommand( Command cmd, Keys keys ) {
            HotkeyComponent hk = new HotkeyComponent();
            hk.Tag = cmd;
            // Register throws before Add, so a key that fails is never kept in mHotkeys; its
            // component is disposed.
            try {
                hk.Register( keys );
            } catch {
                hk.Dispose();
                throw;
            }
            mHotkeys.Add( hk );
            // The handler is attached only after a successful Add, so a failed key never leads to
            // an invocation.
            hk.Pressed += new EventHandler( hk_Pressed);
        }
        
        public bool TryRegisterCommand( CustomizedCommandDatabase db, Command cmd ) {
            // Cleared first so that a failure reported later is never a stale exception from an
            // earlier call.
            ExecContext.LastException = null;
            try {
                Keys key = db.LookupShortcutKeys( cmd );
                // A command with no assigned shortcut counts as success, with nothing registered.
                if ( key == Keys.None ) {
                    return true;
                }
                RegisterCommand( cmd, key );
                return true;
            } catch ( Exception e ) {
                ExecContext.LastException = e;
                return false;
            }
        }
        
        public bool TryRegisterCommandWithUI( CustomizedCommandDatabase db, Command cmd ) {
            if ( TryRegisterCommand( db, cmd ) ) return true;
            // The key is looked up again only to show it in the message, for example
            // "Ctrl+Shift+F5".
            Keys key = db.LookupShortcutKeys( cmd );
            KeysConverter kc = new KeysConverter();
            string keystr = kc.ConvertToString( key );
            UserAssistent ua = new UserAssistent();
            ua.Format( LocalizedStrings.Get( 1, "Failed to register the hotkey:\n\n\t{0} = {1}\n\nProbably already registered by another application.\n\nUse the menu option \"Tools\\Configure Hot Keys...\" to change the assigned shortcut." ), cmd.MenuTitle, keystr );
            ua.ReportException();
            return false;
        }
        private void hk_Pressed( object sender, EventArgs e ) {
            // Tag always holds the Command set in RegisterCommand, so the cast matches.
            Command cmd = (Command)( ( HotkeyComponent ) sender ).Tag;
            CommandRouter.TryInvoke( mResponder, this, cmd );
        }
    }
    /// <summary>
    /// Bit flags OR-ed together in Register; for example, Control plus Shift gives 0x2 | 0x4 = 6.
    /// </summary>
    public enum Modifiers { MOD_ALT = 0X1, MOD_CONTROL = 0X2, MOD_SHIFT = 0X4, MOD_WIN = 0X8 }
    public delegate void MessageEventHandler( object Sender, ref Message msg, ref bool Handled );
    public class HotkeyComponent : IDisposable
    {
        protected Keys m_sKeys;
        protected bool mIsRegistered;
        public bool IsRegistered { get { return mIsRegistered; } }
        /// <summary>
        /// Every instance of one type gets the same id, but each component registers through its
        /// own window, and hotkey ids are scoped to the window handle.
        /// </summary>
        public int RegisterId { get { return GetType().GetHashCode(); } }
        protected object mTag;
        protected DummyWindowWithEvent m_Window = new DummyWindowWithEvent();

        public object Tag { get { return mTag; } set { mTag = value; } }

        public HotkeyComponent() {
            m_Window.ProcessMessage += new MessageEventHandler( MessageEvent);
        }
        public void Dispose() {
            if ( mIsRegistered ) Unregister();
            m_Window.Dispose();
        }
        public event EventHandler Pressed;
        protected void MessageEvent( object sender, ref Message m, ref bool handled ) {
            // Set handled so that NativeWindowWithEvent skips the default window procedure for
            // this message.
            if ( m.Msg == 0X0312 && m.WParam == ( IntPtr ) RegisterId ) {
                handled = true;
                if ( Pressed != null ) Pressed( this, EventArgs.Empty );
            }
        }

        public void Register(Keys keys) {
            // Re-registering replaces the previous key on the same id and window.
            if (mIsRegistered) Unregister();
            int modifiers = 0;
            Keys originalKeys = keys;

            // Each modifier bit is stripped from keys so that only the key code remains as vk; for
            // example, Ctrl+Shift+F5 gives modifiers 6 and vk Keys.F5. The Windows-key flag is
            // never set here.
            if ((keys & Keys.Alt) == Keys.Alt) {
                modifiers |= (int) Modifiers.MOD_ALT;
                keys = keys & ~Keys.Alt;
            }
            if ((keys & Keys.Shift) == Keys.Shift) {
                modifiers |= (int) Modifiers.MOD_SHIFT;
                keys = keys & ~Keys.Shift;
            }
            if ((keys & Keys.Control) == Keys.Control) {
                modifiers |= (int) Modifiers.MOD_CONTROL;
                keys = keys & ~Keys.Control;
            }
            if (! User32.RegisterHotKey(m_Window.Handle, RegisterId, modifiers, (int) keys )) {
                // Reports originalKeys, because keys has lost its modifier bits by this point.
                throw new AppKitException(String.Format(LocalizedStrings.Get(2, "Failed to register hotkey: {0}"), originalKeys.ToString()) );
            }
            mIsRegistered = true;
        }

        /// <summary>
        /// Swallows any failure and leaves mIsRegistered unchanged when Register throws before
        /// setting it.
        /// </summary>
        public bool TryRegister(Keys key) {
            try {
                Register(key);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public bool Unregister() {
            if ( ! mIsRegistered ) return true;
            // The flag is cleared before the native call, so a failed native unregister still
            // leaves the component marked unregistered; the return value is the only sign of that
            // failure.
            mIsRegistered = false;
            return  User32.UnregisterHotKey( m_Window.Handle, RegisterId);
        }
    }

    /// <summary>
    /// Thin P/Invoke declarations of the Win32 hotkey API; a false return means the call failed.
    /// </summary>
    public class User32
    {
        [System.Runtime.InteropServices.DllImport("User32")]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [System.Runtime.InteropServices.DllImport("User32")]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
    /// <summary>
    /// P/Invoke declarations for the global atom and global memory functions.
    /// </summary>
    public class Kernel32
    {
        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public static extern int GlobalAddAtom(string Name);

        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public static extern int GlobalDeleteAtom(int atom);

        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [System.Runtime.InteropServices.DllImport("Kernel32")]
        public static extern bool GlobalUnlock(IntPtr hMem);
    }
    public class NativeWindowWithEvent : NativeWindow
    {
        public event MessageEventHandler ProcessMessage;

        protected override void WndProc(ref Message m) {
            // Without a subscriber, or when the subscriber leaves bHandled false, messages go to
            // the default procedure.
            if (ProcessMessage != null) {
                bool bHandled = false;
                ProcessMessage( this, ref m, ref bHandled );
                if (! bHandled) base.WndProc(ref m);
            } else
                base.WndProc( ref m );
        }
    }
    public class DummyWindowWithEvent : NativeWindowWithEvent, IDisposable
    {
        public DummyWindowWithEvent() {
            // Default CreateParams give an invisible window, whose handle only serves to receive
            // the hotkey messages.
            // Mono's CreateHandle throws on a null caption, so it gets an empty one.
            CreateParams cp = new CreateParams { Caption = string.Empty };
            CreateHandle( cp );
        }
        public new void Dispose() {
            // Mono's DestroyWindow takes a handle's NativeWindow for a control's and throws on this
            // plain one, so under Mono the window leaves NativeWindow's table first.
            if ( Type.GetType( "Mono.Runtime" ) != null ) typeof( NativeWindow ).GetMethod( "RemoveFromTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).Invoke( null, new object[] { this } );
            // The zero check skips DestroyHandle when no handle exists.
            if ( Handle != IntPtr.Zero ) DestroyHandle();
        }
    }
}
