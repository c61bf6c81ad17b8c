// Stand-ins for the host program's assignment editors (Ixtelin.Synapse3.ButtonAssignment) and the
// helpers around them: the editor factory, the keyboard-function recorder state, and the
// switch-profile, function-list and inter-device helpers. The editors are plain UserControls that
// show their model; the host program draws them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Contract.InterdeviceLib;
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
    public class MouseFunction : UserControl, BtnAssignmentScreenInterface { }
    public class MultiMedia : UserControl, BtnAssignmentScreenInterface { }
    public class Windows8Charms : UserControl, BtnAssignmentScreenInterface { }
    public class WindowsShortCuts : UserControl, BtnAssignmentScreenInterface { }
    public class AssignMacro : UserControl, BtnAssignmentScreenInterface { }
    public class SwitchProfile : UserControl, BtnAssignmentScreenInterface { }
    public class SwitchLighting : UserControl, BtnAssignmentScreenInterface { }

    public class TextFunction : UserControl, BtnAssignmentScreenInterface
    {
        private readonly TextBox textBox = new TextBox();

        public TextFunction()
        {
            textBox.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("TextValue"));
            Content = textBox;
        }

        public bool IsTextBoxFocused() { return textBox.IsKeyboardFocused; }
    }

    public class LaunchProgram : UserControl, BtnAssignmentScreenInterface
    {
        private readonly TextBox websiteBox = new TextBox();

        public LaunchProgram()
        {
            websiteBox.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("SiteAddress"));
            Content = websiteBox;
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
    public class SensitivityType : UserControl, BtnAssignmentScreenInterface
    {
        public MouseDPIModel GetMouseDPIModel => MouseDPIModel.Of((DataContext as SensitivityModel)?.Stage);
    }

    /// <summary>Shows the InterdeviceModel in DataContext.</summary>
    public class InterDevice : UserControl, BtnAssignmentScreenInterface
    {
        public MouseDPIModel GetMouseDPIModel => MouseDPIModel.Of((DataContext as InterdeviceModel)?.ObjSensitivityModel?.Stage);
    }

    /// <summary>The keyboard-function editor: a panel whose TextBlock "txtKeyCode" shows the recorded key.</summary>
    public class KeyboardFunction : UserControl, BtnAssignmentScreenInterface
    {
        private readonly TextBlock txtKeyCode = new TextBlock { Name = "txtKeyCode", Focusable = true };

        public KeyboardFunction()
        {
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
    /// State of the keyboard-function editor: the key texts per button and layer, and the key being
    /// recorded; enable/disable switch the editor's Save and Cancel buttons.
    /// </summary>
    public class KeyboardFunctionCommon
    {
        private readonly Action enableSave;
        private readonly Action disableSave;
        private readonly Dictionary<(string, bool), string> assignmentValues = new Dictionary<(string, bool), string>();
        private string recordedKey;

        public KeyboardFunctionCommon(Action enableSave, Action disableSave)
        {
            this.enableSave = enableSave;
            this.disableSave = disableSave;
        }

        /// <summary>The stand-in editor has no other mode than recording a key.</summary>
        public bool IsKeyRecordingSelected() { return true; }

        public void SetTextBoxKey(string keyText)
        {
            recordedKey = keyText;
            if (string.IsNullOrEmpty(keyText))
                disableSave();
            else
                enableSave();
        }

        public void SetKeyboardFunctionAssignmentValue(Mapping mapping, string text, string buttonKey)
        {
            assignmentValues[(buttonKey, mapping.IsHyperShift)] = text;
        }

        public string GetKeyboardFunctionAssignmentValue(ButtonKeyAssignment key)
        {
            return assignmentValues.TryGetValue((key.ButtonKey, key.IsHyperShift), out var text) ? text : string.Empty;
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
