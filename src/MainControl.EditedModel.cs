/*
 * Keeps the model being edited in the button assignment panel apart from the one it was opened
 * with, and handles macro changes and closing that panel. Assigning GetSetObjIBaseModel builds a
 * fresh instance of the same concrete model type, copies the relevant properties into it and
 * rebinds the assignment content to that copy. For macro models the copy is also wired to
 * MacrosConfigurationModel_MacroChanged, which writes a new macro into the device's key mappings
 * or picks a playback option. btnCloseActionPanel_Click compares the edited copy with
 * oldButtonActionBaseModel and either asks to save or clears the editing state and hides the
 * panel.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Contract.MacroLib;
using Contract.MappingsLib;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.ViewModel;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ButtonAssignment;
using Contract.DefaultMappingsLib;

namespace Ixtelin.Charlotte4.UI
{
    using Ixtelin.Synapse3.TurboMode;
    using Ixtelin.Synapse3.CommonPerformance;

    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        #region ObjectProperty

        /// <summary>
        /// Gets or sets the Object of the base class which is used for the Binding
        /// </summary>
        public IBaseModel GetSetObjIBaseModel
        {
            get
            {
                // Returns the backing field directly, so callers get the copy built by the setter
                // rather than the instance they assigned.
                return this.getSetObjIBaseModel;
            }

            set
            {
                // Matching uses exact runtime types, so a subclass of a listed model matches no
                // branch; an unlisted type leaves the previous field value in place. The value
                // must be non-null, because GetType is called on it before any check.
                if (value.GetType() == typeof(DefaultModel))
                {
                    // Each branch creates a new object instead of storing the incoming one, so
                    // edits in the panel land on this instance while the caller keeps its own for
                    // later comparison.
                    this.getSetObjIBaseModel = new DefaultModel
                    {
                        DefaultKey = ((DefaultModel)value).DefaultKey
                    };
                }
                else if (value.GetType() == typeof(KeyboardFunctionModel))
                {
                    this.getSetObjIBaseModel = new KeyboardFunctionModel
                    {
                        RebindKeyTo = ((KeyboardFunctionModel)value).RebindKeyTo
                    };
                }
                else if (value.GetType() == typeof(TextFunctionModel))
                {
                    this.getSetObjIBaseModel = new TextFunctionModel
                    {
                        TextValue = ((TextFunctionModel)value).TextValue
                    };
                }
                else if (value.GetType() == typeof(MouseFunctionModel))
                {
                    this.getSetObjIBaseModel = new MouseFunctionModel
                    {
                        Functions = ((MouseFunctionModel)value).Functions,
                        SelectedFunction = ((MouseFunctionModel)value).SelectedFunction
                    };
                }
                else if (value.GetType() == typeof(SensitivityModel))
                {
                    // The sensitivity copy is built with the constructor flag false, and its Stage
                    // values are set one by one after construction on the Stage object the new
                    // model exposes.
                    this.getSetObjIBaseModel = new SensitivityModel(false)
                    {
                        SensitivityTypes = ((SensitivityModel)value).SensitivityTypes,
                        SelectedType = ((SensitivityModel)value).SelectedType
                    };
                    ((SensitivityModel)this.getSetObjIBaseModel).Stage.IsXYSensitivityEnabled = ((SensitivityModel)value).Stage.IsXYSensitivityEnabled;
                    ((SensitivityModel)this.getSetObjIBaseModel).Stage.XValue = ((SensitivityModel)value).Stage.XValue;
                    ((SensitivityModel)this.getSetObjIBaseModel).Stage.YValue = ((SensitivityModel)value).Stage.YValue;
                    ((SensitivityModel)this.getSetObjIBaseModel).SensitivityStages = ((SensitivityModel)value).SensitivityStages;
                }
                else if (value.GetType() == typeof(MacrosConfigrationModel))
                {
                    // Playback options, selection, macro list and repeat count are copied so the
                    // macro panel opens showing the same state as the source.
                    this.getSetObjIBaseModel = new MacrosConfigrationModel
                    {
                        PlaybackOptions = ((MacrosConfigrationModel)value).PlaybackOptions,
                        SelectedPlybackOption = ((MacrosConfigrationModel)value).SelectedPlybackOption,
                        SelectedMacro = ((MacrosConfigrationModel)value).SelectedMacro,
                        AvailableMacros = ((MacrosConfigrationModel)value).AvailableMacros,
                        RepeatCount = ((MacrosConfigrationModel)value).RepeatCount
                    };
                    ((MacrosConfigrationModel)this.getSetObjIBaseModel).PropertyChanged += MacrosConfigurationModel_MacroChanged;
                }
                else if (value.GetType() == typeof(LaunchProgramsModel))
                {
                    this.getSetObjIBaseModel = new LaunchProgramsModel
                    {
                        ProgramPath = ((LaunchProgramsModel)value).ProgramPath,
                        SiteAddress = ((LaunchProgramsModel)value).SiteAddress
                    };
                }
                else if (value.GetType() == typeof(MultimediaModel))
                {
                    this.getSetObjIBaseModel = new MultimediaModel
                    {
                        MultimediaFunctions = ((MultimediaModel)value).MultimediaFunctions,
                        SelectedFunction = ((MultimediaModel)value).SelectedFunction
                    };
                }
                else if (value.GetType() == typeof(Windows8CharmsModel))
                {
                    this.getSetObjIBaseModel = new Windows8CharmsModel
                    {
                        CharmsList = ((Windows8CharmsModel)value).CharmsList,
                        SelectedCharm = ((Windows8CharmsModel)value).SelectedCharm
                    };
                }
                else if (value.GetType() == typeof(WindowsShortcutsModel))
                {
                    this.getSetObjIBaseModel = new WindowsShortcutsModel()
                    {
                        ShortcutsList = ((WindowsShortcutsModel)value).ShortcutsList,
                        SelectedShortcut = ((WindowsShortcutsModel)value).SelectedShortcut
                    };
                }
                else if (value.GetType() == typeof(SwitchProfileModel))
                {
                    this.getSetObjIBaseModel = new SwitchProfileModel
                    {
                        AllProfiles = ((SwitchProfileModel)value).AllProfiles,
                        SelectedProfile = ((SwitchProfileModel)value).SelectedProfile,
                        SelectedProfileAction = ((SwitchProfileModel)value).SelectedProfileAction,
                        SelectedLightPac = ((SwitchProfileModel)value).SelectedLightPac,
                        SwitchLightpacsProfile = ((SwitchProfileModel)value).SwitchLightpacsProfile
                    };
                }
                else if (value.GetType() == typeof(SwitchLightingModel))
                {
                    this.getSetObjIBaseModel = new SwitchLightingModel
                    {
                        AllLightpacs = ((SwitchLightingModel)value).AllLightpacs,
                        SelectedLightpac = ((SwitchLightingModel)value).SelectedLightpac
                    };
                }
                else if (value.GetType() == typeof(DisableModel))
                    this.getSetObjIBaseModel = new DisableModel();
                else if (value.GetType() == typeof(HypershiftModel))
                    this.getSetObjIBaseModel = new HypershiftModel();
                else if (value.GetType() == typeof(InterdeviceModel))
                {
                    // The interdevice copy is also built with the constructor flag false, then
                    // receives every listed device, profile, keymap, lighting and sensitivity
                    // setting from the source.
                    this.getSetObjIBaseModel = new InterdeviceModel(false)
                    {
                        ConnectedDevices = ((InterdeviceModel)value).ConnectedDevices,
                        SelectedDevice = ((InterdeviceModel)value).SelectedDevice,
                        IsSelectedDeviceMapped = ((InterdeviceModel)value).IsSelectedDeviceMapped,
                        SelectedProfile = ((InterdeviceModel)value).SelectedProfile,
                        DeviceProfiles = ((InterdeviceModel)value).DeviceProfiles,
                        KeyMappingProfiles = ((InterdeviceModel)value).KeyMappingProfiles,
                        SelectedKeyMappingProfile = ((InterdeviceModel)value).SelectedKeyMappingProfile,
                        ObjSensitivityModel = ((InterdeviceModel)value).ObjSensitivityModel,
                        SelectedOption = ((InterdeviceModel)value).SelectedOption,
                        ValuesToBeLoaded = ((InterdeviceModel)value).ValuesToBeLoaded,
                        SelectedProfileAction = ((InterdeviceModel)value).SelectedProfileAction,
                        SelectedLightPac = ((InterdeviceModel)value).SelectedLightPac,
                        ShowKeymaps = ((InterdeviceModel)value).ShowKeymaps,
                        SwitchLightpacsProfile = ((InterdeviceModel)value).SwitchLightpacsProfile,
                        SwitchLightpacsKeymap = ((InterdeviceModel)value).SwitchLightpacsKeymap,
                        Options = ((InterdeviceModel)value).Options
                    };
                }
                 
                // The panel is rebound only when it exists; the getter returns the newly built
                // copy, which becomes the DataContext.
                if (this.ButtonAssignmentContent != null)
                {
                    this.ButtonAssignmentContent.DataContext = this.GetSetObjIBaseModel;
                }
            }
        }

        #endregion

        #region ObjectMethods
        /// <summary>
        /// Reacts to two property names raised by the edited macro model: NewMacro stores the macro
        /// in the device mappings and returns, while SelectedMacro picks a default playback option.
        /// Other names are ignored.
        /// </summary>
        private void MacrosConfigurationModel_MacroChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "NewMacro")
            {
                // Mappings are reloaded for the current device's handle on every new macro, and
                // the whole list is written back at the end of this branch.
                DeviceInfo deviceinfo = ApplicationSetting.GetApplicationSettingInstance().CurrentDevice;
                objKeyMappingList = objMappingClient.GetByDeviceHandle(deviceinfo.Handle);

                ButtonModel objButtonModel = new ButtonModel();

                // Scans button groups in order and stops at the first group holding a focused
                // button; that button identifies the key being remapped.
                foreach (var list in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                {
                    objButtonModel = list.ButtonList.Where(obj => obj.IsFocused).FirstOrDefault();
                    if (objButtonModel != null)
                        break;
                }
                // Selects mappings whose HID id and page equal the focused button's HID and PageID
                // converted to UInt16, so for example a button with HID 30 on page 7 matches only
                // mappings with those two values.
                var filteredMappings = objKeyMappingList.MappingList.Where(
                    (Mapping p) => (p.KeyInput.HID_Id == Convert.ToUInt16(objButtonModel.HID) && p.KeyInput.HID_Page == Convert.ToUInt16(objButtonModel.PageID))
                ).ToList();
                // The first matching mapping is the default choice when no Hypershift-specific one
                // is preferred.
                var selectedMapping = filteredMappings.FirstOrDefault();

                // When the profile is in dual mode and a matching Hypershift mapping exists, that
                // one is edited instead of the first match.
                if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
                {
                    if (filteredMappings.Where(p => p.IsHyperShift).Count() > 0)
                    {
                        selectedMapping = filteredMappings.Where(p => p.IsHyperShift).FirstOrDefault();
                    }
                }

                // If nothing matched, no mapping is changed but the reloaded list is still sent
                // back through Set.
                if (selectedMapping != null)
                {
                    selectedMapping.IsDefault = false;
                    selectedMapping.MappingGroup = MappingGroup.Macro;
                    selectedMapping.MacroGroup = new MacroGroup();
                    // The mapping refers to the macro by its Guid inside a new MacroGroup, with
                    // press-and-hold playback set here regardless of the option chosen in the
                    // panel.
                    selectedMapping.MacroGroup.Id = ((MacrosConfigrationModel)sender).NewMacro.Guid;
                    selectedMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.PressAndHold;
                    // The dual-mode toggle state marks the mapping as Hypershift; an unchecked
                    // toggle leaves the existing flag as it was.
                    if (Convert.ToBoolean(btnDualModeToggle.IsChecked))
                        selectedMapping.IsHyperShift = true;
                }
                objMappingClient.Set(objKeyMappingList);
                return;
            }

            if (e.PropertyName == "SelectedMacro")
            {
                // Playback settings are updated for the chosen macro before a playback option is
                // selected from the same options list.
                UpdateMacroPlaybackSettings(((MacrosConfigrationModel)sender).SelectedMacro, ((MacrosConfigrationModel)sender).PlaybackOptions);
                // On-the-fly macros take the option whose Id is 4, which is null if no such option
                // exists; any other macro type takes the first option in the list.
                if (((MacrosConfigrationModel)sender).SelectedMacro.Type == MacroType.OnTheFly)
                    ((MacrosConfigrationModel)sender).SelectedPlybackOption = ((MacrosConfigrationModel)sender).PlaybackOptions.Where(p => p.Id == 4).FirstOrDefault();
                else
                    ((MacrosConfigrationModel)sender).SelectedPlybackOption = ((MacrosConfigrationModel)sender).PlaybackOptions[0];
            }
        }

        /// <summary>
        /// When button assignment close panel btn is clicked.
        /// </summary>
        private void btnCloseActionPanel_Click(object sender, RoutedEventArgs e)
        {
            // Unsaved changes are detected by comparing the edited copy with the model saved when
            // the panel opened; a difference shows the save prompt and leaves the panel open. A
            // null edited model skips the check and closes.
            if (this.getSetObjIBaseModel != null && !this.getSetObjIBaseModel.Compare(this.oldButtonActionBaseModel))
            {
                this.ShowSaveRemappedWindow();
            }
            else
            {
                // Closing clears the edited model, its baseline and the last selected button
                // through the fields directly, so the setter's copying and rebinding do not run
                // here.
                RemoveHooks();
                this.getSetObjIBaseModel = null;
                this.oldButtonActionBaseModel = null;
                this.lastSelectedButtonModel = null;

                ButtonModel objButtonModel = null;
                // Finds the focused button the same way as the macro handler, taking the first
                // focused button in the first group that has one.
                foreach (var list in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                {
                    objButtonModel = list.ButtonList.Where(obj => obj.IsFocused).FirstOrDefault();
                    if (objButtonModel != null)
                        break;
                }
                if (objButtonModel != null)
                {
                    // Missing turbo models for keyboard and mouse are filled with new defaults
                    // before the button is rebound, so the binding update never sees null turbo
                    // settings.
                    if (objButtonModel.TurboModeKeyboard == null)
                    {
                        objButtonModel.TurboModeKeyboard = new TurboModeModel();
                    }
                    if (objButtonModel.TurboModeMouse == null)
                    {
                        objButtonModel.TurboModeMouse = new TurboModeModel();
                    }
                    // Unfocusing the button comes before UpdateAssignmentBinding, so the rebinding
                    // reflects the unfocused state.
                    objButtonModel.IsFocused = false;
                    this.UpdateAssignmentBinding(objButtonModel);

                }
                Charlotte5VM viewModel = (Charlotte5VM)this.DataContext;
                // The panel is collapsed only if it is currently shown, so a second close click
                // does nothing here.
                if (viewModel.GetCharlotte4.IsButtonActionVisible)
                {
                    isCancelRemap = false;
                    viewModel.GetCharlotte4.IsButtonActionVisible = false;
                    // The shared utility gets the panel, the button list and action panel
                    // visibility flags, null and 227, after the action panel flag has been set to
                    // false.
                    Ixtelin.Synapse3.Common.UtilityFunctions.ShowHideButtonMapping(pnlButtonAssignments, false, viewModel.GetCharlotte4.IsButtonListVisible,
                        viewModel.GetCharlotte4.IsButtonActionVisible, null, 227);
                    ShowHideButtonActions(Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// Sets the close button, assignment content, save and cancel buttons to the same
        /// visibility so they always appear and hide together.
        /// </summary>
        private void ShowHideButtonActions(Visibility visibility)
        {
            this.btnCloseActionPanel.Visibility = visibility;
            this.ButtonAssignmentContent.Visibility = visibility;
            this.btnSave.Visibility = visibility;
            this.btnButtonAssignmentCancel.Visibility = visibility;
        }
        #endregion
    }
}
