// Stand-in for the global keyboard/mouse hook library (Gma.System.MouseKeyHook). The real library
// hooks the operating system's input; this one hooks no other program: from its creation until
// Dispose it raises its events for this application's own keyboard and mouse input, read from the
// UI thread's messages (ComponentDispatcher.ThreadFilterMessage).
using System;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Gma.System.MouseKeyHook
{
    public class KeyEventArgsExt : KeyEventArgs
    {
        public KeyEventArgsExt(Keys keyData, int scanCode, bool isExtended) : base(keyData)
        {
            ScanCode = scanCode;
            IsExtended = isExtended;
        }

        public int ScanCode { get; }
        public bool IsExtended { get; }
    }

    public interface IKeyboardMouseEvents : IDisposable
    {
        event EventHandler<KeyEventArgsExt> KeyDownExt;
        event EventHandler<KeyEventArgsExt> KeyUpExt;
        event MouseEventHandler MouseClick;
    }

    public static class Hook
    {
        /// <summary>Call it on the UI thread, whose messages it reads; Dispose it there too.</summary>
        public static IKeyboardMouseEvents GlobalEvents() { return new GlobalEventSource(); }

        private class GlobalEventSource : IKeyboardMouseEvents
        {
            public event EventHandler<KeyEventArgsExt> KeyDownExt;
            public event EventHandler<KeyEventArgsExt> KeyUpExt;
            public event MouseEventHandler MouseClick;

            public GlobalEventSource() { ComponentDispatcher.ThreadFilterMessage += OnMessage; }

            public void Dispose() { ComponentDispatcher.ThreadFilterMessage -= OnMessage; }

            /// <summary>
            /// Key messages carry the virtual key in wParam, the set-1 scan code in lParam bits 16-23
            /// and the extended flag in bit 24; a button-up is a click at x, y (lParam's low and high
            /// words). A key-down a subscriber handles goes no further.
            /// </summary>
            private void OnMessage(ref MSG msg, ref bool handled)
            {
                long lParam = msg.lParam.ToInt64();
                switch (msg.message)
                {
                    case 0x100: // WM_KEYDOWN
                    case 0x104: // WM_SYSKEYDOWN
                        var down = KeyArgs(msg.wParam, lParam);
                        KeyDownExt?.Invoke(this, down);
                        handled |= down.Handled;
                        break;
                    case 0x101: // WM_KEYUP
                    case 0x105: // WM_SYSKEYUP
                        KeyUpExt?.Invoke(this, KeyArgs(msg.wParam, lParam));
                        break;
                    case 0x202: // WM_LBUTTONUP
                    case 0x205: // WM_RBUTTONUP
                    case 0x208: // WM_MBUTTONUP
                        var button = msg.message == 0x202 ? MouseButtons.Left : msg.message == 0x205 ? MouseButtons.Right : MouseButtons.Middle;
                        MouseClick?.Invoke(this, new MouseEventArgs(button, 1, (short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF), 0));
                        break;
                }
            }

            /// <summary>Shift, Ctrl and Alt come as one key each; they are told apart as left and right, as a hook reports them.</summary>
            private static KeyEventArgsExt KeyArgs(IntPtr wParam, long lParam)
            {
                var key = (Keys)wParam.ToInt32();
                int scanCode = (int)((lParam >> 16) & 0xFF);
                bool extended = (lParam & (1 << 24)) != 0;
                if (key == Keys.ShiftKey)
                    key = scanCode == 0x36 ? Keys.RShiftKey : Keys.LShiftKey;
                else if (key == Keys.ControlKey)
                    key = extended ? Keys.RControlKey : Keys.LControlKey;
                else if (key == Keys.Menu)
                    key = extended ? Keys.RMenu : Keys.LMenu;
                return new KeyEventArgsExt(key, scanCode, extended);
            }
        }
    }
}
