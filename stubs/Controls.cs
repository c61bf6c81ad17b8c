// Stand-ins for the host program's panels that the plug-in's view holds (profile drop-down,
// gaming mode, function keys, brightness, lighting, performance, display, turbo) and the view
// models behind them. They are plain UserControls with the members the plug-in calls; the
// panels' own drawing and device work belong to the host program.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Contract.Common;

namespace Ixtelin.Synapse3.ProfileControl
{
    /// <summary>The profile drop-down: the host lists the profiles and calls back into the plug-in.</summary>
    public class ProfileDropdown : UserControl
    {
        public event Action ReloadProfiles;
        public event Action<bool> ResetProfile;
        public event Func<bool> InvokeProfileActions;

        public void SetProfile(string name) { }

        public bool IsProfileWindowFocused() { return IsKeyboardFocusWithin; }

        /// <summary>Whether the profile name is being edited here.</summary>
        public bool IsEditProfileInFocus() { return IsKeyboardFocusWithin; }

        public void LostProfileEditFocus() { }
    }

    /// <summary>One profile's row in the profile drop-down.</summary>
    public class ProfileDetails : UserControl { }
}

namespace Ixtelin.Synapse3.GamingModeControl
{
    public delegate void UpdateDisableKeysHandler(int state, bool windowsKey, bool isAltTabKey, bool isAltF4Key, bool isGameRunning);

    public class GamingMode : UserControl
    {
        public event UpdateDisableKeysHandler UpdateDisableKeys;
        public Profile GetSetProfile { get; set; }
        public void OnLoad() { }
        public void Unload() { }
    }
}

namespace Ixtelin.Synapse3.CommonFunctionKeyControl
{
    public class FunctionKeyModeControl : UserControl
    {
        public event Action FunctionKeyModeChanged;
        public Profile GetSetProfile { get; set; }
        public void OnLoad() { }
    }
}

namespace Ixtelin.Synapse3.CommonSystemBrightness
{
    public class SystemBrightnessControl : UserControl
    {
        public event Action UncheckBatterySlider;
        public Profile GetSetProfile { get; set; }
        public void OnLoad(bool hasLogoLighting) { }
        public void Unload() { }
    }
}

namespace Ixtelin.Synapse3.CommonSystemLighting
{
    public class SystemLightingVM
    {
        public Profile GetSetProfile { get; set; }
        public void OnLoad() { }
        public void UncheckBatterySlider() { }
    }
}

namespace Ixtelin.Synapse3.CombinedLightingEffects
{
    public class CombinedLightingEffectsControl : UserControl
    {
        public void OnLoad() { }
        public void Unload() { }
        public void UtilityFunctions_LanguageChanged() { }
    }
}

namespace Ixtelin.Synapse3.CommonPerformance
{
    public enum WattageModeEnum
    {
        Optimize
    }

    public class PerformanceModel
    {
        public bool isBalancedMode { get; set; }
        public bool isGamingMode { get; set; }
        public bool isProductivityMode { get; set; }
        public bool isUltrabookMode { get; set; }
        public bool isCustomMode { get; set; }
        public WattageModeEnum CPUWattageModeType { get; set; }
    }

    public class PerformanceControl : UserControl
    {
        public void OnLoad(PerformanceModel pluggedIn, PerformanceModel battery) { }
    }
}

namespace Ixtelin.Synapse3.CommonScreenRefresh
{
    public class ScreenRefreshControl : UserControl
    {
        public void OnLoad() { }
        public void Unload() { }
    }

    public class MuxControlWithRefreshRateVM
    {
        public event Action GpuModeChanged;
        public void OnLoad() { }
        public void Unload() { }
        public void Cancel() { }
        public void Restart() { }
    }
}

namespace Ixtelin.Synapse3.SystemGameModeControl
{
    public class GameModeControl : UserControl
    {
        public void OnLoad() { }
        public void Unload() { }
    }
}

namespace Ixtelin.Synapse3.SystemColorProfileControl
{
    public class ColorProfileControl : UserControl
    {
        public void OnLoad() { }
        public void Unload() { }
    }

    public class ColorProfileVM
    {
        public void OnLoad() { }
    }
}

namespace Ixtelin.Synapse3.TurboMode
{
    /// <summary>Turbo switch and speed, bound to the TurboModeModel in DataContext.</summary>
    public class TurboModeView : UserControl
    {
        private readonly TextBox txtTurboSpeed = new TextBox();

        public TurboModeView()
        {
            var chkEnableTurbo = new CheckBox();
            var singleTickSlider = new Slider { Minimum = 1, Maximum = 20 };
            chkEnableTurbo.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsEnabled"));
            txtTurboSpeed.SetBinding(TextBox.TextProperty, new Binding("TurboSpeed"));
            singleTickSlider.SetBinding(Slider.ValueProperty, new Binding("TurboSpeed"));
            var panel = new StackPanel();
            NameScope.SetNameScope(this, new NameScope());
            foreach (var (name, element) in new (string, FrameworkElement)[] { ("chkEnableTurbo", chkEnableTurbo), ("txtTurboSpeed", txtTurboSpeed), ("singleTickSlider", singleTickSlider) })
            {
                panel.Children.Add(element);
                RegisterName(name, element);
            }
            Content = panel;
        }

        public bool IsTextBoxFocused() { return txtTurboSpeed.IsKeyboardFocused; }
    }
}
