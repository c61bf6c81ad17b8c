// Stand-in for the host program's assignment models (Ixtelin.Synapse3.Model): the key list, the
// editor model of each assignment type and their choice lists, with the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Contract.Common;
using Contract.InterdeviceLib;
using Contract.KeymappingsLib;
using Contract.LightingEffectsLib;
using Contract.MacroLib;
using Ixtelin.Synapse3.Common;
using Newtonsoft.Json;

namespace Ixtelin.Synapse3.Model
{
    /// <summary>The editor model of one assignment type.</summary>
    public interface IBaseModel
    {
        bool Compare(IBaseModel other);
        void UpdateTranslations();
    }

    /// <summary>Models compare equal when they are of one type and hold the same values.</summary>
    public abstract class BaseModel : ObservableObjectModel, IBaseModel
    {
        public bool Compare(IBaseModel other)
        {
            return other != null && other.GetType() == GetType()
                && JsonConvert.SerializeObject(this) == JsonConvert.SerializeObject(other);
        }

        /// <summary>Choice lists are built from the host's strings when a model is made; nothing to redo here.</summary>
        public virtual void UpdateTranslations() { }

        /// <summary>The text of each action of an enum, once for an action and its aliases.</summary>
        protected static IEnumerable<string> Texts(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Distinct().Select(UtilityFunctions.GetLocalizedValue);
        }
    }

    public class AssignmentFunctions : ObservableObjectModel
    {
        private bool isSelected;
        private bool isDisabled;
        /// <summary>The function's fixed name, such as "KEYBOARD FUNCTION".</summary>
        public string FunctionKey { get; set; }
        /// <summary>The function's name as the host shows it.</summary>
        public string FunctionName { get; set; }
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        public bool IsDisabled { get => isDisabled; set => Set(ref isDisabled, value); }
    }

    public class TurboModeModel : ObservableObjectModel
    {
        private bool isEnabled;
        private int turboSpeed;
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }
        public int TurboSpeed { get => turboSpeed; set => Set(ref turboSpeed, value); }
    }

    /// <summary>One key of the device, as the key list file describes it, with its current assignment.</summary>
    public class ButtonModel : ObservableObjectModel
    {
        private string assignment, assignmentValue, defaultValue;
        private bool isFocused, isMapped, isDisabled, isMacro, isVisible = true, isInterDeviceNotConnected;
        public string ButtonKey { get; set; }
        public string HID { get; set; }
        public string PageID { get; set; }
        public List<AssignmentFunctions> FunctionList { get; set; } = new List<AssignmentFunctions>();
        public string Assignment { get => assignment; set => Set(ref assignment, value); }
        public string AssignmentValue { get => assignmentValue; set => Set(ref assignmentValue, value); }
        public string DefaultValue { get => defaultValue; set => Set(ref defaultValue, value); }
        public bool IsFocused { get => isFocused; set => Set(ref isFocused, value); }
        public bool IsMapped { get => isMapped; set => Set(ref isMapped, value); }
        public bool IsDisabled { get => isDisabled; set => Set(ref isDisabled, value); }
        public bool IsMacro { get => isMacro; set => Set(ref isMacro, value); }
        public bool IsVisible { get => isVisible; set => Set(ref isVisible, value); }
        public bool IsInterDeviceNotConnected { get => isInterDeviceNotConnected; set => Set(ref isInterDeviceNotConnected, value); }
        [JsonIgnore]
        public IBaseModel ButtonAssignmentModel { get; set; }
        public TurboModeModel TurboModeKeyboard { get; set; } = new TurboModeModel();
        public TurboModeModel TurboModeMouse { get; set; } = new TurboModeModel();
    }

    public class ButtonGroup : ObservableObjectModel
    {
        private string groupImage;
        private bool isGroupVisible = true;
        public string GroupImage { get => groupImage; set => Set(ref groupImage, value); }
        public bool IsGroupVisible { get => isGroupVisible; set => Set(ref isGroupVisible, value); }
        public List<ButtonModel> ButtonList { get; set; } = new List<ButtonModel>();
    }

    public class DefaultModel : BaseModel
    {
        public string DefaultKey { get; set; }

        /// <summary>Re-reads the default key's text for the named button; the stand-in host keeps it as set.</summary>
        public void UpdateTranslations(string buttonActionName) { }
    }

    public class DisableModel : BaseModel { }

    public class HypershiftModel : BaseModel { }

    public class KeyboardFunctionModel : BaseModel
    {
        private string rebindKeyTo;
        public string RebindKeyTo { get => rebindKeyTo; set => Set(ref rebindKeyTo, value); }
        public TurboModeModel TurboMode { get; set; }
    }

    public class TextFunctionModel : BaseModel
    {
        private string textValue;
        public string TextValue { get => textValue; set => Set(ref textValue, value); }
    }

    public class FunctionItem
    {
        public string Function { get; set; }
    }

    public class MouseFunctionModel : BaseModel
    {
        private FunctionItem selectedFunction;

        /// <summary>Starts with the first entry selected, as the host's editor does.</summary>
        public MouseFunctionModel() { selectedFunction = Functions[0]; }

        public List<FunctionItem> Functions { get; set; } = Texts(typeof(MouseAssignmentType))
            .Select(text => new FunctionItem { Function = text }).ToList();
        public FunctionItem SelectedFunction { get => selectedFunction; set => Set(ref selectedFunction, value); }
        public TurboModeModel TurboMode { get; set; }
    }

    public class MultimediaModel : BaseModel
    {
        private FunctionItem selectedFunction;

        public MultimediaModel() { selectedFunction = MultimediaFunctions[0]; }

        /// <summary>The actions a key can be saved with: the first ten, PlayPause … WebSearch.</summary>
        public List<FunctionItem> MultimediaFunctions { get; set; } = Texts(typeof(MultimediaAssignmentType)).Take(10)
            .Select(text => new FunctionItem { Function = text }).ToList();
        public FunctionItem SelectedFunction { get => selectedFunction; set => Set(ref selectedFunction, value); }
    }

    public class CharmItem
    {
        public string Name { get; set; }
    }

    public class Windows8CharmsModel : BaseModel
    {
        private CharmItem selectedCharm;

        public Windows8CharmsModel() { selectedCharm = CharmsList[0]; }

        public List<CharmItem> CharmsList { get; set; } = Texts(typeof(Windows8CharmsAssignmentType))
            .Select(text => new CharmItem { Name = text }).ToList();
        public CharmItem SelectedCharm { get => selectedCharm; set => Set(ref selectedCharm, value); }
    }

    public class ShortcutItem
    {
        public string Shourtcut { get; set; }
    }

    public class WindowsShortcutsModel : BaseModel
    {
        private ShortcutItem selectedShortcut;

        public WindowsShortcutsModel() { selectedShortcut = ShortcutsList[0]; }

        /// <summary>The shortcuts a key can be saved with: the first fourteen, ShowDesktop … Run.</summary>
        public List<ShortcutItem> ShortcutsList { get; set; } = Texts(typeof(WindowsShortcutAssignmentType)).Take(14)
            .Select(text => new ShortcutItem { Shourtcut = text }).ToList();
        public ShortcutItem SelectedShortcut { get => selectedShortcut; set => Set(ref selectedShortcut, value); }
    }

    /// <summary>Compares by Type, so that a copied model's pick matches its list.</summary>
    public class SensitivityTypeItem
    {
        public string Type { get; set; }

        public override bool Equals(object obj) { return obj is SensitivityTypeItem other && other.Type == Type; }
        public override int GetHashCode() { return Type?.GetHashCode() ?? 0; }
    }

    public class SensitivityStage : ObservableObjectModel
    {
        private bool isXYSensitivityEnabled;
        private int xValue, yValue;
        public bool IsXYSensitivityEnabled { get => isXYSensitivityEnabled; set => Set(ref isXYSensitivityEnabled, value); }
        public int XValue { get => xValue; set => Set(ref xValue, value); }
        public int YValue { get => yValue; set => Set(ref yValue, value); }
    }

    public class SensitivityModel : BaseModel
    {
        private SensitivityTypeItem selectedType;

        /// <param name="isHyperShift">whether the model edits the Hypershift layer</param>
        public SensitivityModel(bool isHyperShift)
        {
            IsHyperShift = isHyperShift;
        }

        public bool IsHyperShift { get; set; }
        public List<SensitivityTypeItem> SensitivityTypes { get; set; } = Texts(typeof(SensitivityAssignmentType))
            .Select(text => new SensitivityTypeItem { Type = text }).ToList();
        public SensitivityTypeItem SelectedType { get => selectedType; set => Set(ref selectedType, value); }
        public SensitivityStage Stage { get; set; } = new SensitivityStage();
        public List<SensitivityStage> SensitivityStages { get; set; } = new List<SensitivityStage>();
    }

    public class PlaybackOption
    {
        public int Id { get; set; }
        public string Option { get; set; }
    }

    public class MacrosConfigrationModel : BaseModel
    {
        private Macro selectedMacro, newMacro;
        private PlaybackOption selectedPlybackOption = new PlaybackOption();
        private short repeatCount = 1;

        /// <summary>The playback choices, by the id of their MacroPlaybackOption; the plug-in adds id 4, play sequence.</summary>
        public ObservableCollection<PlaybackOption> PlaybackOptions { get; set; } = new ObservableCollection<PlaybackOption>(
            Enum.GetValues(typeof(PlayBackOptionsEnum)).Cast<PlayBackOptionsEnum>().Distinct()
                .Select(o => new PlaybackOption { Id = (int)o, Option = UtilityFunctions.GetLocalizedValue(o) }));
        public List<Macro> AvailableMacros { get; set; } = new List<Macro>();
        public Macro SelectedMacro { get => selectedMacro; set => Set(ref selectedMacro, value); }
        public Macro NewMacro { get => newMacro; set => Set(ref newMacro, value); }
        public PlaybackOption SelectedPlybackOption { get => selectedPlybackOption; set => Set(ref selectedPlybackOption, value); }
        public short RepeatCount { get => repeatCount; set => Set(ref repeatCount, value); }
    }

    public class LaunchProgramsModel : BaseModel
    {
        private string programPath, siteAddress;
        private bool selectedProgram, selectedWebsite;
        public string ProgramPath { get => programPath; set => Set(ref programPath, value); }
        public string SiteAddress { get => siteAddress; set => Set(ref siteAddress, value); }
        public bool SelectedProgram { get => selectedProgram; set => Set(ref selectedProgram, value); }
        public bool SelectedWebsite { get => selectedWebsite; set => Set(ref selectedWebsite, value); }
        /// <summary>The full path of the program as it is launched.</summary>
        public string FileName { get; set; }
    }

    public class SwitchProfileModel : BaseModel
    {
        private Profile selectedProfile;
        private InterDevice_ProfileNavigationAssignment selectedProfileAction;
        private LightingEffects selectedLightPac;
        private bool switchLightpacsProfile;
        public List<Profile> AllProfiles { get; set; } = new List<Profile>();
        public Profile SelectedProfile { get => selectedProfile; set => Set(ref selectedProfile, value); }
        public InterDevice_ProfileNavigationAssignment SelectedProfileAction { get => selectedProfileAction; set => Set(ref selectedProfileAction, value); }
        public LightingEffects SelectedLightPac { get => selectedLightPac; set => Set(ref selectedLightPac, value); }
        public List<LightingEffects> LightPacs { get; set; } = new LightingEffectsClient().LoadLightPacsSync();
        public bool SwitchLightpacsProfile { get => switchLightpacsProfile; set => Set(ref switchLightpacsProfile, value); }
        [JsonIgnore]
        public bool IsCallBackFromEdit { get; set; }
    }

    public class SwitchLightingModel : BaseModel
    {
        private LightingEffects selectedLightpac;
        public List<LightingEffects> AllLightpacs { get; set; }
        public LightingEffects SelectedLightpac { get => selectedLightpac; set => Set(ref selectedLightpac, value); }
    }

    /// <summary>Compares by Option: the plug-in reopens a key with a new option of the saved text.</summary>
    public class InterdeviceOptions
    {
        public string Option { get; set; }

        public override bool Equals(object obj) { return obj is InterdeviceOptions other && other.Option == Option; }
        public override int GetHashCode() { return Option?.GetHashCode() ?? 0; }
    }

    public class InterdeviceModel : BaseModel
    {
        private ConnectedDevice selectedDevice;
        private InterdeviceOptions selectedOption;
        private SensitivityModel objSensitivityModel;
        private List<Profile> deviceProfiles = new List<Profile>();
        private Profile selectedProfile;
        private Keymapping selectedKeyMappingProfile;
        private InterDevice_ProfileNavigationAssignment selectedProfileAction;
        private LightingEffects selectedLightPac;
        private bool switchLightpacsProfile, switchLightpacsKeymap;

        /// <param name="isHyperShift">whether the model edits the Hypershift layer</param>
        public InterdeviceModel(bool isHyperShift)
        {
            ObjSensitivityModel = new SensitivityModel(isHyperShift);
            selectedDevice = new ConnectedDevice { Device = new Device() };
        }

        public ObservableCollection<ConnectedDevice> ConnectedDevices { get; set; } = new ObservableCollection<ConnectedDevice>();
        /// <summary>Selecting a connected device lists its profiles in DeviceProfiles, from the device service.</summary>
        public ConnectedDevice SelectedDevice
        {
            get => selectedDevice;
            set
            {
                Set(ref selectedDevice, value);
                DeviceProfiles = value?.Enabled == true ? new ProfileControllerClient().GetProfilesByDeviceHandle(value.Device.Handle) : new List<Profile>();
            }
        }
        public bool IsSelectedDeviceMapped { get; set; }
        public bool ValuesToBeLoaded { get; set; }
        /// <summary>The host's texts of the three options, which the plug-in compares SelectedOption.Option with.</summary>
        public List<InterdeviceOptions> Options { get; set; } = new[] { "INTERDEVICE_OPTION_SENSITIVITY", "INTERDEVICE_OPTION_SWITCHKEYMAP", "INTERDEVICE_OPTION_SWITCHPROFILE" }
            .Select(key => new InterdeviceOptions { Option = Application.Current?.TryFindResource(key)?.ToString() }).ToList();
        public InterdeviceOptions SelectedOption { get => selectedOption; set => Set(ref selectedOption, value); }

        /// <summary>A change of its type or stage is raised here as "IsSensitivityChanged".</summary>
        public SensitivityModel ObjSensitivityModel
        {
            get => objSensitivityModel;
            set
            {
                if (objSensitivityModel != null)
                {
                    objSensitivityModel.PropertyChanged -= SensitivityChanged;
                    objSensitivityModel.Stage.PropertyChanged -= SensitivityChanged;
                }
                objSensitivityModel = value;
                if (value != null)
                {
                    value.PropertyChanged += SensitivityChanged;
                    value.Stage.PropertyChanged += SensitivityChanged;
                }
            }
        }

        public List<Profile> DeviceProfiles { get => deviceProfiles; set => Set(ref deviceProfiles, value); }
        public Profile SelectedProfile { get => selectedProfile; set => Set(ref selectedProfile, value); }
        public List<Keymapping> KeyMappingProfiles { get; set; } = new List<Keymapping>();
        public Keymapping SelectedKeyMappingProfile { get => selectedKeyMappingProfile; set => Set(ref selectedKeyMappingProfile, value); }
        public InterDevice_ProfileNavigationAssignment SelectedProfileAction { get => selectedProfileAction; set => Set(ref selectedProfileAction, value); }
        public LightingEffects SelectedLightPac { get => selectedLightPac; set => Set(ref selectedLightPac, value); }
        public bool ShowKeymaps { get; set; }
        public bool SwitchLightpacsProfile { get => switchLightpacsProfile; set => Set(ref switchLightpacsProfile, value); }
        public bool SwitchLightpacsKeymap { get => switchLightpacsKeymap; set => Set(ref switchLightpacsKeymap, value); }
        [JsonIgnore]
        public bool IsCallBackFromEdit { get; set; }

        private void SensitivityChanged(object sender, PropertyChangedEventArgs e) { OnPropertyChanged("IsSensitivityChanged"); }
    }
}

namespace Ixtelin.Synapse3.Model
{
    /// <summary>A profile's gaming-mode settings.</summary>
    public class GamingModeModel : ObservableObjectModel
    {
        private int gamingModeState;
        private bool isDisableWindowsKey, isDisableAltTab, isDisableAltF4;
        public int GamingModeState { get => gamingModeState; set => Set(ref gamingModeState, value); }
        public bool IsDisableWindowsKey { get => isDisableWindowsKey; set => Set(ref isDisableWindowsKey, value); }
        public bool IsDisableAltTab { get => isDisableAltTab; set => Set(ref isDisableAltTab, value); }
        public bool IsDisableAltF4 { get => isDisableAltF4; set => Set(ref isDisableAltF4, value); }
    }

    /// <summary>A profile's function-key row mode: multimedia keys first, or F1–F12 first.</summary>
    public class FunctionKeyModeModel : ObservableObjectModel
    {
        private bool isMultimediaEnabled;
        public bool IsMultimediaEnabled { get => isMultimediaEnabled; set => Set(ref isMultimediaEnabled, value); }
    }

    public class BrightnessModel : ObservableObjectModel
    {
        private bool isAnimation;
        public bool IsAnimation { get => isAnimation; set => Set(ref isAnimation, value); }
    }

    /// <summary>A profile's lighting settings, which the lighting panel shows.</summary>
    public class LightingModel : ObservableObjectModel { }
}
