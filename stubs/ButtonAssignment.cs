// Stand-ins for the host program's assignment editors (Ixtelin.Synapse3.ButtonAssignment) and the
// helpers around them: the editor factory, the keyboard-function recorder state, and the
// switch-profile, function-list and inter-device helpers. The editors are plain UserControls built
// in code, whose lists, boxes and check boxes are bound to the model in their DataContext; the host
// program's own drawing is left out.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Contract.InterdeviceLib;
using Contract.LightingEffectsLib;
using Contract.MappingsLib;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;

namespace Ixtelin.Synapse3.ButtonAssignment
{
    /// <summary>An editor shown for one assignment type.</summary>
    public interface BtnAssignmentScreenInterface
    {
    }

    public class DefaultButtonAssignment : UserControl, BtnAssignmentScreenInterface { }
    public class HypershiftControl : UserControl, BtnAssignmentScreenInterface { }
    public class DisableControl : UserControl, BtnAssignmentScreenInterface { }

    /// <summary>An editor or panel made of labelled rows, each bound to the model in DataContext.</summary>
    public abstract class EditorRows : UserControl
    {
        private readonly StackPanel rows = new StackPanel();

        protected EditorRows() { Content = rows; }

        /// <summary>
        /// A ComboBox listing the path <paramref name="items"/> (null: the caller sets ItemsSource),
        /// showing <paramref name="display"/>; the pick goes TwoWay to the path <paramref name="selected"/>.
        /// </summary>
        protected ComboBox Choice(string label, string items, string display, string selected)
        {
            var box = new ComboBox { DisplayMemberPath = display };
            // ItemsSource is bound first, so that a new DataContext brings the list before the pick.
            if (items != null)
                box.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items));
            box.SetBinding(Selector.SelectedItemProperty, new Binding(selected) { Mode = BindingMode.TwoWay });
            return Row(label, box);
        }

        /// <summary>A ComboBox of the profile actions that <paramref name="actions"/> gives, picking SelectedProfileAction.</summary>
        protected void ActionChoice(Binding actions)
        {
            var box = new ComboBox { DisplayMemberPath = "Value", SelectedValuePath = "Key" };
            box.SetBinding(ItemsControl.ItemsSourceProperty, actions);
            box.SetBinding(Selector.SelectedValueProperty, new Binding("SelectedProfileAction") { Mode = BindingMode.TwoWay });
            Row("Action", box);
        }

        /// <summary>A TextBox that updates the path on every change.</summary>
        protected TextBox Text(string label, string path)
        {
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, new Binding(path) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return Row(label, box);
        }

        /// <summary>A CheckBox or RadioButton bound TwoWay to the path, through the converter when one is given.</summary>
        protected T Toggle<T>(T box, string path, IValueConverter converter = null) where T : ToggleButton
        {
            box.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path) { Converter = converter });
            return Row(null, box);
        }

        protected T Row<T>(string label, T element) where T : UIElement
        {
            if (label != null)
                rows.Children.Add(new TextBlock { Text = label });
            rows.Children.Add(element);
            return element;
        }

        private static readonly InterDevice_ProfileNavigationAssignment[] profileActions =
        {
            InterDevice_ProfileNavigationAssignment.SwitchToSpecifiedProfile, InterDevice_ProfileNavigationAssignment.NextProfile,
            InterDevice_ProfileNavigationAssignment.PreviousProfile, InterDevice_ProfileNavigationAssignment.CycleProfiles,
            InterDevice_ProfileNavigationAssignment.LastProfile
        };

        private static readonly InterDevice_ProfileNavigationAssignment[] keymapActions =
        {
            InterDevice_ProfileNavigationAssignment.SwitchKeyMappingModeProfile, InterDevice_ProfileNavigationAssignment.NextImage,
            InterDevice_ProfileNavigationAssignment.PreviousImage, InterDevice_ProfileNavigationAssignment.CycleImages,
            InterDevice_ProfileNavigationAssignment.LastImage
        };

        /// <summary>The actions of the switch-profile option, or of the switch-keymap one, with their texts.</summary>
        protected static List<KeyValuePair<InterDevice_ProfileNavigationAssignment, string>> Actions(bool keymap)
        {
            return (keymap ? keymapActions : profileActions)
                .Select(a => new KeyValuePair<InterDevice_ProfileNavigationAssignment, string>(a, UtilityFunctions.GetLocalizedValue(a))).ToList();
        }
    }

    public class MouseFunction : EditorRows, BtnAssignmentScreenInterface
    {
        public MouseFunction() { Choice("Function", "Functions", "Function", "SelectedFunction"); }
    }

    public class MultiMedia : EditorRows, BtnAssignmentScreenInterface
    {
        public MultiMedia() { Choice("Function", "MultimediaFunctions", "Function", "SelectedFunction"); }
    }

    public class Windows8Charms : EditorRows, BtnAssignmentScreenInterface
    {
        public Windows8Charms() { Choice("Charm", "CharmsList", "Name", "SelectedCharm"); }
    }

    public class WindowsShortCuts : EditorRows, BtnAssignmentScreenInterface
    {
        public WindowsShortCuts() { Choice("Shortcut", "ShortcutsList", "Shourtcut", "SelectedShortcut"); }
    }

    /// <summary>Shows the MacrosConfigrationModel in DataContext.</summary>
    public class AssignMacro : EditorRows, BtnAssignmentScreenInterface
    {
        public AssignMacro()
        {
            Choice("Macro", "AvailableMacros", "Name", "SelectedMacro");
            Choice("Playback", "PlaybackOptions", "Option", "SelectedPlybackOption");
            Text("Repeat count", "RepeatCount");
        }
    }

    /// <summary>Shows the SwitchProfileModel in DataContext.</summary>
    public class SwitchProfile : EditorRows, BtnAssignmentScreenInterface
    {
        public SwitchProfile()
        {
            ActionChoice(new Binding { Source = Actions(false) });
            Choice("Profile", "AllProfiles", "Name", "SelectedProfile");
            Choice("Light pack", "LightPacs", "Name", "SelectedLightPac");
            Toggle(new CheckBox { Content = "Switch the light pack too" }, "SwitchLightpacsProfile");
        }
    }

    /// <summary>Shows the SwitchLightingModel in DataContext.</summary>
    public class SwitchLighting : EditorRows, BtnAssignmentScreenInterface
    {
        public SwitchLighting() { Choice("Light pack", "AllLightpacs", "Name", "SelectedLightpac"); }
    }

    public class TextFunction : EditorRows, BtnAssignmentScreenInterface
    {
        private readonly TextBox textBox;

        public TextFunction()
        {
            textBox = Text(null, "TextValue");
        }

        public bool IsTextBoxFocused() { return textBox.IsKeyboardFocused; }
    }

    /// <summary>Launches a program or opens a website: a choice of the two, each with its box.</summary>
    public class LaunchProgram : EditorRows, BtnAssignmentScreenInterface
    {
        private readonly TextBox websiteBox;

        public LaunchProgram()
        {
            Toggle(new RadioButton { Content = "Program" }, "SelectedProgram");
            Text(null, "ProgramPath").IsReadOnly = true;
            // The program is picked from the disk: its full path is both the path shown and the
            // FileName that is launched.
            Row(null, new Button { Content = "Browse..." }).Click += (s, e) =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Programs (*.exe)|*.exe" };
                if (dialog.ShowDialog() == true)
                {
                    ((LaunchProgramsModel)DataContext).FileName = dialog.FileName;
                    ((LaunchProgramsModel)DataContext).ProgramPath = dialog.FileName;
                }
            };
            Toggle(new RadioButton { Content = "Website" }, "SelectedWebsite");
            websiteBox = Text(null, "SiteAddress");
        }

        public bool IsWebsiteBoxFocused() { return websiteBox.IsKeyboardFocused; }
    }

    /// <summary>X/Y sensitivity as the sensitivity editors show it.</summary>
    public class MouseDPIModel
    {
        public bool IsXYSensitivity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        internal static MouseDPIModel Of(SensitivityStage stage)
        {
            return new MouseDPIModel { IsXYSensitivity = stage?.IsXYSensitivityEnabled ?? false, X = stage?.XValue ?? 0, Y = stage?.YValue ?? 0 };
        }
    }

    /// <summary>Shows the SensitivityModel in DataContext.</summary>
    public class SensitivityType : EditorRows, BtnAssignmentScreenInterface
    {
        public SensitivityType()
        {
            Choice("Sensitivity", "SensitivityTypes", "Type", "SelectedType");
            Toggle(new CheckBox { Content = "X/Y sensitivity" }, "Stage.IsXYSensitivityEnabled");
            Text("X", "Stage.XValue");
            Text("Y", "Stage.YValue");
        }

        public MouseDPIModel GetMouseDPIModel => MouseDPIModel.Of((DataContext as SensitivityModel)?.Stage);
    }

    /// <summary>Shows the InterdeviceModel in DataContext: the device, the option and what the option acts on.</summary>
    public class InterDevice : EditorRows, BtnAssignmentScreenInterface
    {
        public InterDevice()
        {
            Choice("Device", "ConnectedDevices", "Device.Name", "SelectedDevice");
            Choice("Option", "Options", "Option", "SelectedOption");
            var sensitivity = Row(null, new SensitivityType());
            sensitivity.SetBinding(DataContextProperty, new Binding("ObjSensitivityModel"));
            ActionChoice(new Binding("SelectedOption.Option") { Converter = new ActionsOfOption() });
            Choice("Profile", "DeviceProfiles", "Name", "SelectedProfile");
            Choice("Keymap", "KeyMappingProfiles", "Name", "SelectedKeyMappingProfile");
            Choice("Light pack", null, "Name", "SelectedLightPac").ItemsSource = new LightingEffectsClient().LoadLightPacsSync();
            Toggle(new CheckBox { Content = "Switch the light pack with the profile" }, "SwitchLightpacsProfile");
            Toggle(new CheckBox { Content = "Switch the light pack with the keymap" }, "SwitchLightpacsKeymap");
        }

        public MouseDPIModel GetMouseDPIModel => MouseDPIModel.Of((DataContext as InterdeviceModel)?.ObjSensitivityModel?.Stage);

        /// <summary>The actions of an option's text: none for the sensitivity option.</summary>
        private class ActionsOfOption : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                bool Is(string key) => Equals(value, Application.Current.TryFindResource(key)?.ToString());
                return Is("INTERDEVICE_OPTION_SWITCHPROFILE") ? Actions(false) : Is("INTERDEVICE_OPTION_SWITCHKEYMAP") ? Actions(true) : null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
        }
    }

    /// <summary>
    /// The keyboard-function editor: a panel whose TextBlock "txtKeyCode" shows the recorded key,
    /// bound TwoWay to the model's RebindKeyTo, so the key the plug-in writes there goes to the model.
    /// </summary>
    public class KeyboardFunction : UserControl, BtnAssignmentScreenInterface
    {
        private readonly TextBlock txtKeyCode = new TextBlock { Name = "txtKeyCode", Focusable = true };

        public KeyboardFunction()
        {
            txtKeyCode.SetBinding(TextBlock.TextProperty, new Binding("RebindKeyTo") { Mode = BindingMode.TwoWay });
            var panel = new StackPanel();
            NameScope.SetNameScope(panel, new NameScope());
            panel.Children.Add(txtKeyCode);
            panel.RegisterName(txtKeyCode.Name, txtKeyCode);
            Content = panel;
        }

        public void SetFocus() { txtKeyCode.Focus(); }
    }

    public static class ButtonAssignmentFactory
    {
        private static readonly (string resource, Func<BtnAssignmentScreenInterface> create)[] editors =
        {
            ("Function_DEFAULT", () => new DefaultButtonAssignment()),
            ("Function_MOUSE_FUNCTION", () => new MouseFunction()),
            ("Function_KEYBOARD_FUNCTION", () => new KeyboardFunction()),
            ("Function_Text", () => new TextFunction()),
            ("Function_SENSITIVITY", () => new SensitivityType()),
            ("Function_INTERDEVICE", () => new InterDevice()),
            ("Function_MACRO", () => new AssignMacro()),
            ("Function_SWITCH_PROFILE", () => new SwitchProfile()),
            ("Function_Switch", () => new SwitchLighting()),
            ("Function_LAUNCH_PROGRAM", () => new LaunchProgram()),
            ("Function_MULTIMEDIA", () => new MultiMedia()),
            ("Function_WINDOWS_8_CHARMS", () => new Windows8Charms()),
            ("Function_WINDOWS_SHORTCUTS", () => new WindowsShortCuts()),
            ("Function_DISABLE", () => new DisableControl()),
            ("Function_IXTELIN_HYPERSHIFT", () => new HypershiftControl())
        };

        /// <summary>The editor for a function name (the host's Function_* string, in any case), or null.</summary>
        public static BtnAssignmentScreenInterface CreateandReturnObj(string functionName)
        {
            foreach (var (resource, create) in editors)
            {
                if (string.Equals(Application.Current.TryFindResource(resource)?.ToString(), functionName, StringComparison.OrdinalIgnoreCase))
                    return create();
            }
            return null;
        }
    }

    public class ButtonKeyAssignment
    {
        public string ButtonKey { get; set; }
        public bool IsHyperShift { get; set; }
    }

    /// <summary>
    /// State of the keyboard-function editor: the key texts per button and layer; enable/disable
    /// switch the editor's Save and Cancel buttons.
    /// </summary>
    public class KeyboardFunctionCommon
    {
        private readonly Action enableSave;
        private readonly Action disableSave;
        private readonly Dictionary<(string, bool), string> assignmentValues = new Dictionary<(string, bool), string>();

        public KeyboardFunctionCommon(Action enableSave, Action disableSave)
        {
            this.enableSave = enableSave;
            this.disableSave = disableSave;
        }

        /// <summary>The stand-in editor has no other mode than recording a key.</summary>
        public bool IsKeyRecordingSelected() { return true; }

        /// <summary>The key itself reaches the model through txtKeyCode's binding; this switches Save.</summary>
        public void SetTextBoxKey(string keyText)
        {
            if (string.IsNullOrEmpty(keyText))
                disableSave();
            else
                enableSave();
        }

        public void SetKeyboardFunctionAssignmentValue(Mapping mapping, string text, string buttonKey)
        {
            assignmentValues[(buttonKey, mapping.IsHyperShift)] = text;
        }

        /// <summary>The key's text on the layer; with no key given, of the key the ButtonAction setting holds, the one picked in the list.</summary>
        public string GetKeyboardFunctionAssignmentValue(ButtonKeyAssignment key)
        {
            string buttonKey = key.ButtonKey ?? ApplicationSetting.GetApplicationSettingInstance().ButtonAction;
            return assignmentValues.TryGetValue((buttonKey, key.IsHyperShift), out var text) ? text : string.Empty;
        }

        /// <summary>Completes the key group of a keyboard mapping before it is saved.</summary>
        public void UpdateKeyboardFunctionMapping(Mapping mapping)
        {
            if (mapping.KeyGroup.TurboMode == null)
                mapping.KeyGroup.TurboMode = new Contract.MappingsLib.TurboMode();
        }
    }
}

namespace Ixtelin.Synapse3.SwitchProfile
{
    public static class SwitchProfileHelper
    {
        /// <summary>
        /// The switch-profile assignment of a key as the editor reads it: the navigation action's
        /// text, or "name|profile id[|light pack id]" for a fixed profile.
        /// </summary>
        public static string GetAssignmentFromSwitchProfileButtonModel(ButtonModel button)
        {
            if (!(button?.ButtonAssignmentModel is SwitchProfileModel model))
                return button?.AssignmentValue;
            if (model.SelectedProfileAction != InterDevice_ProfileNavigationAssignment.SwitchToSpecifiedProfile || model.SelectedProfile == null)
                return UtilityFunctions.GetLocalizedValue(model.SelectedProfileAction);
            string value = model.SelectedProfile.Name + "|" + model.SelectedProfile.ProfileId;
            if (model.SwitchLightpacsProfile && model.SelectedLightPac != null)
                value += "|" + model.SelectedLightPac.Guid;
            return value;
        }
    }
}

namespace Ixtelin.Synapse3.ButtonAssignmentFunctionHelper
{
    public static class ButtonAssignmentFunctionHelper
    {
        /// <summary>Hides the functions of host modules that are not installed; the stand-in host has every module.</summary>
        public static void HideFunctionBasedOnModulesInstalled(ObservableCollection<ButtonGroup> groups) { }
    }
}

namespace Ixtelin.Synapse3.InterdeviceControl
{
    public static class InterdeviceHelper
    {
        /// <summary>The plugged devices that a key can act on: all but the current one unless asked for.</summary>
        public static ObservableCollection<ConnectedDevice> GetConnectedDevices(bool includeCurrentDevice)
        {
            var settings = ApplicationSetting.GetApplicationSettingInstance();
            return new ObservableCollection<ConnectedDevice>(settings.PlugedDevices
                .Where(d => includeCurrentDevice || d.Handle != settings.CurrentDevice?.Handle)
                .Select(d => new ConnectedDevice { Device = UtilityFunctions.ConvertDevice(d), Enabled = true }));
        }
    }
}
