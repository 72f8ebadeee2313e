/* Stand-in for Windows' User32 hot-key calls (RegisterHotKey, UnregisterHotKey) on X11, built into
 * libUser32.so where Mono finds it for DllImport("User32"). A combination is grabbed on the root
 * window of the X display; a press of it posts WM_HOTKEY to the window the way Mono's X11 driver
 * takes posted messages: a ClientMessage of type _SWF_PostMessageAtom with {hWnd, msg, wParam, 0}. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>

#define WM_HOTKEY 0x0312
#define MOD_ALT 0x1
#define MOD_CONTROL 0x2
#define MOD_SHIFT 0x4
#define MOD_WIN 0x8

typedef struct { intptr_t hwnd; int id; int keycode; unsigned mods; } HotKey;

static HotKey held[256];
static int count;
static Display *dpy;
static Atom post_atom;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int grab_failed;
static int (*previous_handler)(Display *, XErrorEvent *);

/* A failed grab (BadAccess: held by another client) must not end the process. */
static int on_error(Display *d, XErrorEvent *e)
{
    if (d != dpy) return previous_handler ? previous_handler(d, e) : 0;
    grab_failed = 1;
    return 0;
}

static KeySym keysym_of(int vk)
{
    if (vk >= 'A' && vk <= 'Z') return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9') return XK_0 + (vk - '0');
    if (vk >= 0x70 && vk <= 0x87) return XK_F1 + (vk - 0x70);
    switch (vk) {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x1B: return XK_Escape;
    case 0x20: return XK_space;
    case 0x21: return XK_Prior;
    case 0x22: return XK_Next;
    case 0x23: return XK_End;
    case 0x24: return XK_Home;
    case 0x25: return XK_Left;
    case 0x26: return XK_Up;
    case 0x27: return XK_Right;
    case 0x28: return XK_Down;
    case 0x2D: return XK_Insert;
    case 0x2E: return XK_Delete;
    }
    return NoSymbol;
}

static unsigned x_modifiers(int modifiers)
{
    return ((modifiers & MOD_ALT) ? Mod1Mask : 0) | ((modifiers & MOD_CONTROL) ? ControlMask : 0)
        | ((modifiers & MOD_SHIFT) ? ShiftMask : 0) | ((modifiers & MOD_WIN) ? Mod4Mask : 0);
}

static void post_hotkey(const HotKey *k)
{
    XEvent m = { 0 };
    m.xclient.type = ClientMessage;
    m.xclient.window = (Window)k->hwnd;
    m.xclient.message_type = post_atom;
    m.xclient.format = 32;
    m.xclient.data.l[0] = (long)k->hwnd;
    m.xclient.data.l[1] = WM_HOTKEY;
    m.xclient.data.l[2] = k->id;
    XSendEvent(dpy, (Window)k->hwnd, False, 0, &m);
}

/* Reads the grabbed key presses of this connection and posts them on. */
static void *pump(void *unused)
{
    for (;;) {
        struct pollfd p = { ConnectionNumber(dpy), POLLIN, 0 };
        poll(&p, 1, 50);
        pthread_mutex_lock(&lock);
        while (XPending(dpy)) {
            XEvent ev;
            XNextEvent(dpy, &ev);
            if (ev.type != KeyPress) continue;
            unsigned mods = ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
            for (int i = 0; i < count; i++)
                if (held[i].keycode == (int)ev.xkey.keycode && held[i].mods == mods) post_hotkey(&held[i]);
        }
        XFlush(dpy);
        pthread_mutex_unlock(&lock);
    }
    return unused;
}

int RegisterHotKey(intptr_t hwnd, int id, int modifiers, int vk)
{
    KeySym sym = keysym_of(vk);
    unsigned mods = x_modifiers(modifiers);
    int ok = 0;
    pthread_mutex_lock(&lock);
    if (!dpy && (dpy = XOpenDisplay(NULL)) != NULL) {
        pthread_t thread;
        post_atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
        pthread_create(&thread, NULL, pump, NULL);
    }
    int code = (dpy && sym != NoSymbol) ? XKeysymToKeycode(dpy, sym) : 0;
    for (int i = 0; i < count; i++)
        if (held[i].keycode == code && held[i].mods == mods) code = 0;
    if (code && count < 256) {
        grab_failed = 0;
        previous_handler = XSetErrorHandler(on_error);
        XGrabKey(dpy, code, mods, DefaultRootWindow(dpy), False, GrabModeAsync, GrabModeAsync);
        XSync(dpy, False);
        XSetErrorHandler(previous_handler);
        if (!grab_failed) {
            held[count++] = (HotKey){ hwnd, id, code, mods };
            ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < count;) {
        if (held[i].hwnd == hwnd && held[i].id == id) {
            XUngrabKey(dpy, held[i].keycode, held[i].mods, DefaultRootWindow(dpy));
            held[i] = held[--count];
            found = 1;
        } else {
            i++;
        }
    }
    if (found) XFlush(dpy);
    pthread_mutex_unlock(&lock);
    return found;
}
