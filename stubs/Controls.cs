// Stand-ins for the host program's panels that the plug-in's view holds (profile drop-down,
// gaming mode, function keys, brightness, lighting, performance, display, turbo) and the view
// models behind them. They are plain UserControls with the members the plug-in calls; the
// profile drop-down lists, picks, resets and adds the plug-in's profiles, the gaming-mode,
// function-key and turbo panels edit their models, and the graphics-mode button asks for a
// switch, while the other panels' own drawing and device work belong to the host program.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Contract.Common;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;

namespace Ixtelin.Synapse3.ProfileControl
{
    /// <summary>
    /// The profile drop-down: it lists the profiles of the plug-in's view model in DataContext
    /// (GetCharlotte4.GetProfileList, by ProfileNameLocal) and a pick sets GetCharlotte4.SelectedProfile,
    /// unless InvokeProfileActions answers true, which keeps the current profile. A change of
    /// SelectedProfile made elsewhere is shown without being acted on. Reset puts the factory
    /// mappings back for the shown profile and raises ResetProfile; New adds a profile to the
    /// current device and raises ReloadProfiles.
    /// </summary>
    public class ProfileDropdown : UserControl
    {
        private static readonly DependencyProperty SelectedProfileProperty =
            DependencyProperty.Register("SelectedProfile", typeof(object), typeof(ProfileDropdown),
                new PropertyMetadata((d, e) => ((ProfileDropdown)d).Show(e.NewValue)));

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
            // A new or refilled list shows the bound profile again.
            ((INotifyCollectionChanged)profiles.Items).CollectionChanged += (s, e) => Show(GetValue(SelectedProfileProperty));
            var reset = new Button { Content = "Reset" };
            reset.Click += Reset_Click;
            var add = new Button { Content = "New" };
            add.Click += New_Click;
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(profiles);
            panel.Children.Add(reset);
            panel.Children.Add(add);
            Content = panel;
        }

        /// <summary>Shows the profile of that ProfileNameLocal as picked, without acting on it.</summary>
        public void SetProfile(string name)
        {
            Show(profiles.Items.Cast<object>().FirstOrDefault(p => Equals(p.Property("ProfileNameLocal"), name)));
        }

        /// <summary>Shows the profile as picked, without acting on it.</summary>
        private void Show(object profile)
        {
            bool wasBusy = busy;
            busy = true;
            profiles.SelectedItem = profile;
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

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            if (!(GetValue(SelectedProfileProperty).Property("DeviceProfile") is Profile profile))
                return;
            new Contract.MappingsLib.MappingClient().Reset(profile);
            ResetProfile?.Invoke(true);
        }

        private void New_Click(object sender, RoutedEventArgs e)
        {
            new ProfileControllerClient().Add(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
            ReloadProfiles?.Invoke();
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

    /// <summary>Check boxes bound to the GamingModeModel in DataContext; each click raises UpdateDisableKeys with their states.</summary>
    public class GamingMode : Ixtelin.Synapse3.ButtonAssignment.EditorRows
    {
        public event UpdateDisableKeysHandler UpdateDisableKeys;
        public Profile GetSetProfile { get; set; }

        public GamingMode()
        {
            var state = Toggle(new CheckBox { Content = "Gaming mode" }, "GamingModeState", new EnabledState());
            var windowsKey = Toggle(new CheckBox { Content = "Disable Windows key" }, "IsDisableWindowsKey");
            var altTab = Toggle(new CheckBox { Content = "Disable Alt+Tab" }, "IsDisableAltTab");
            var altF4 = Toggle(new CheckBox { Content = "Disable Alt+F4" }, "IsDisableAltF4");
            foreach (var box in new[] { state, windowsKey, altTab, altF4 })
            {
                box.Click += (s, e) => UpdateDisableKeys?.Invoke((int)(state.IsChecked == true ? GamingModeState.Enabled : GamingModeState.Disabled),
                    windowsKey.IsChecked == true, altTab.IsChecked == true, altF4.IsChecked == true, false);
            }
        }

        /// <summary>A GamingModeState as the check box's state.</summary>
        private class EnabledState : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) { return Equals(value, (int)GamingModeState.Enabled); }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return (int)(Equals(value, true) ? GamingModeState.Enabled : GamingModeState.Disabled);
            }
        }

        public void OnLoad() { }
        public void Unload() { }
    }
}

namespace Ixtelin.Synapse3.CommonFunctionKeyControl
{
    /// <summary>A check box bound to IsMultimediaEnabled of the FunctionKeyModeModel in DataContext; a click raises FunctionKeyModeChanged.</summary>
    public class FunctionKeyModeControl : Ixtelin.Synapse3.ButtonAssignment.EditorRows
    {
        public event Action FunctionKeyModeChanged;
        public Profile GetSetProfile { get; set; }

        public FunctionKeyModeControl()
        {
            Toggle(new CheckBox { Content = "Multimedia keys first (F1–F12 on Hypershift)" }, "IsMultimediaEnabled").Click += (s, e) => FunctionKeyModeChanged?.Invoke();
        }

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
    /// <summary>A button that asks the MuxControlWithRefreshRateVM of the view model in DataContext to switch the graphics mode.</summary>
    public class ScreenRefreshControl : UserControl
    {
        public ScreenRefreshControl()
        {
            var button = new Button { Content = "Switch graphics mode" };
            button.Click += (s, e) => (DataContext.Property("MuxControlWithRefreshRateVM") as MuxControlWithRefreshRateVM)?.SwitchGraphicsMode();
            Content = button;
        }

        public void OnLoad() { }
        public void Unload() { }
    }

    public class MuxControlWithRefreshRateVM
    {
        public event Action GpuModeChanged;
        public void OnLoad() { }
        public void Unload() { }

        /// <summary>A new graphics mode takes a restart: the plug-in asks for one when this is raised.</summary>
        public void SwitchGraphicsMode() { GpuModeChanged?.Invoke(); }

        /// <summary>The current graphics mode stays.</summary>
        public void Cancel() { }

        /// <summary>Restarting the machine into the new mode is the host program's.</summary>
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
