// Stand-ins for the rest of the host program that the plug-in touches: the plug-in base class,
// logging, the macro library's key converter, the save-remap dialog, the tab menu, the shared tab
// item, the advanced-lighting event arguments, device capabilities and the plug-in's fallback top
// view.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Keys = System.Windows.Forms.Keys;
using Ixtelin.Synapse3.Common;
using Contract.MappingsLib;

namespace Ixtelin.Synapse3.Configurator.Plugins
{
    /// <summary>What the host program calls on a plug-in.</summary>
    public abstract class PluginBase
    {
        public PluginModel GetSetPluginModel { get; set; }
        public virtual UserControl GetUiContent() { return null; }
        public virtual ICustomizeView GetCustomizeView() { return null; }
        public virtual void OnPluginStart() { }
        public virtual void OnPluginStop() { }
        public virtual void OnPluginStateChanged(bool isMaximized, TabControl tab) { }
    }
}

namespace Ixtelin.Synapse3.Logging
{
    public static class RzLogger
    {
        public static void WriteLine(string message) { Trace.WriteLine(message); }
        public static void WriteLogs(string message) { Trace.WriteLine(message); }
        public static void UIPerformanceTimeLog(string message) { Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + message); }
    }
}

namespace Synapse3.Macros.Common.Utilities
{
    /// <summary>Modifier flags and their names for the keys that the hook reports.</summary>
    public static class RzKeyConverter
    {
        private static readonly Dictionary<Keys, Modifier> modifierKeys = new Dictionary<Keys, Modifier>
        {
            { Keys.ControlKey, Modifier.Ctrl }, { Keys.LControlKey, Modifier.Ctrl }, { Keys.RControlKey, Modifier.RightCtrl },
            { Keys.ShiftKey, Modifier.Shift }, { Keys.LShiftKey, Modifier.Shift }, { Keys.RShiftKey, Modifier.RightShift },
            { Keys.Menu, Modifier.Alt }, { Keys.LMenu, Modifier.Alt }, { Keys.RMenu, Modifier.RightAlt },
            { Keys.LWin, Modifier.Win }, { Keys.RWin, Modifier.RightWin }
        };

        private static readonly (Modifier flag, string name)[] names =
        {
            (Modifier.Ctrl, "Ctrl"), (Modifier.RightCtrl, "Right Ctrl"), (Modifier.Shift, "Shift"), (Modifier.RightShift, "Right Shift"),
            (Modifier.Alt, "Alt"), (Modifier.RightAlt, "Right Alt"), (Modifier.Win, "Win"), (Modifier.RightWin, "Right Win")
        };

        /// <summary>The modifier flag of a modifier key's virtual-key code; 0 for any other key.</summary>
        public static int GetRzModifierForMappings(int virtualKey)
        {
            return modifierKeys.TryGetValue((Keys)virtualKey, out var flag) ? (int)flag : 0;
        }

        /// <summary>"Ctrl + Shift + " and so on for the flags set; empty when none is.</summary>
        public static string GetRzModifierName(int modifier)
        {
            string text = string.Empty;
            foreach (var (flag, name) in names)
            {
                if (((Modifier)modifier).HasFlag(flag))
                    text += name + " + ";
            }
            return text;
        }
    }
}

namespace Ixtelin.Synapse3.SaveRemappedButton
{
    /// <summary>Asks whether to save a changed key; result is "Save", "DontSave" or "Cancel".</summary>
    public class MainWindow : Window
    {
        public string result;

        public MainWindow()
        {
            var panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            foreach (var (text, value) in new[] { ("Save", "Save"), ("Don't save", "DontSave"), ("Cancel", "Cancel") })
            {
                var button = new Button { Content = text, Margin = new Thickness(8) };
                button.Click += (s, e) => { result = value; DialogResult = true; };
                panel.Children.Add(button);
            }
            Content = panel;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}

namespace Ixtelin.Synapse3.DynamicTabMenuControl
{
    /// <summary>The host's main tab menu; its DataContext is a TabMenuVM, whose current plug-in's name it shows.</summary>
    public class TabMenu : UserControl
    {
        public TabMenu()
        {
            var name = new TextBlock();
            name.SetBinding(TextBlock.TextProperty, new Binding("CurentPlugin.Name"));
            Content = name;
        }
    }
}

namespace Ixtelin.Synapse3.ViewModel
{
    public class TabMenuVM : ObservableObjectModel
    {
        private PluginModel curentPlugin;
        /// <summary>Setting it opens that plug-in in the host.</summary>
        public PluginModel CurentPlugin { get => curentPlugin; set => Set(ref curentPlugin, value); }
    }
}

namespace Ixtelin.Synapse3.CommonResources.Common
{
    /// <summary>The host's styled tab item.</summary>
    public class RzTabItem : TabItem { }
}

namespace Ixtelin.Synapse3.AdvancedLightingEffects
{
    public class EffectModeEventArgs : EventArgs { }
}

namespace Ixtelin.Synapse3.Common
{
    /// <summary>What the host knows about a device model.</summary>
    public class DeviceHelper
    {
        /// <summary>Whether the device keeps profiles in on-board memory; the stand-in devices do not.</summary>
        public bool IsOBMSupported { get; private set; }

        public static DeviceHelper GetDeviceInstance(Contract.Common.Device device) { return new DeviceHelper(); }
    }
}

namespace Ixtelin.Synapse3.Charlotte5CustomizeView
{
    /// <summary>The device's top view picture; the stand-in draws nothing.</summary>
    public class Charlotte5CustomizeView : UserControl, ICustomizeView
    {
        public void AssignmentBinding() { }
    }
}
