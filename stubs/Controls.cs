// Stand-ins for the host program's panels that the plug-in's view holds (profile drop-down,
// gaming mode, function keys, brightness, lighting, performance, display, turbo) and the view
// models behind them. They are plain UserControls with the members the plug-in calls; the
// profile drop-down lists and picks the plug-in's profiles and the turbo panel edits its model,
// while the other panels' own drawing and device work belong to the host program.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Contract.Common;

namespace Ixtelin.Synapse3.ProfileControl
{
    /// <summary>
    /// The profile drop-down: it lists the profiles of the plug-in's view model in DataContext
    /// (GetCharlotte4.GetProfileList, by ProfileNameLocal) and a pick sets GetCharlotte4.SelectedProfile,
    /// unless InvokeProfileActions answers true, which keeps the current profile.
    /// </summary>
    public class ProfileDropdown : UserControl
    {
        private static readonly DependencyProperty SelectedProfileProperty =
            DependencyProperty.Register("SelectedProfile", typeof(object), typeof(ProfileDropdown));

        private readonly ComboBox profiles = new ComboBox { DisplayMemberPath = "ProfileNameLocal" };
        /// <summary>Set while the drop-down itself changes the shown profile, so that it does not act on that.</summary>
        private bool busy;

        public event Action ReloadProfiles;
        public event Action<bool> ResetProfile;
        public event Func<bool> InvokeProfileActions;

        public ProfileDropdown()
        {
            profiles.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("GetCharlotte4.GetProfileList"));
            SetBinding(SelectedProfileProperty, new Binding("GetCharlotte4.SelectedProfile") { Mode = BindingMode.TwoWay });
            profiles.SelectionChanged += Profiles_SelectionChanged;
            Content = profiles;
        }

        /// <summary>Shows the profile of that ProfileNameLocal as picked, without acting on it.</summary>
        public void SetProfile(string name)
        {
            bool wasBusy = busy;
            busy = true;
            profiles.SelectedItem = profiles.Items.Cast<object>().FirstOrDefault(p => Equals(TypeDescriptor.GetProperties(p)["ProfileNameLocal"]?.GetValue(p), name));
            busy = wasBusy;
        }

        private void Profiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object current = GetValue(SelectedProfileProperty);
            if (busy || profiles.SelectedItem == null || profiles.SelectedItem == current)
                return;
            busy = true;
            if (InvokeProfileActions?.Invoke() == true)
                profiles.SelectedItem = current;
            else
                SetCurrentValue(SelectedProfileProperty, profiles.SelectedItem);
            busy = false;
        }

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
            txtTurboSpeed.SetBinding(TextBox.TextProperty, new Binding("TurboSpeed") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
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
