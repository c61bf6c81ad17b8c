// Stand-in for the global keyboard/mouse hook library (Gma.System.MouseKeyHook). The real library
// hooks the operating system's input; this one installs no hook, so its events are never raised.
using System;
using System.Windows.Forms;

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
        public static IKeyboardMouseEvents GlobalEvents() { return new GlobalEventSource(); }

        private class GlobalEventSource : IKeyboardMouseEvents
        {
            public event EventHandler<KeyEventArgsExt> KeyDownExt { add { } remove { } }
            public event EventHandler<KeyEventArgsExt> KeyUpExt { add { } remove { } }
            public event MouseEventHandler MouseClick { add { } remove { } }
            public void Dispose() { }
        }
    }
}
