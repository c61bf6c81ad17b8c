/*
 * Builds the editor model for a button's assignment from a chosen function name and a saved
 * assignment string. The choice is matched against localized resource texts to pick one branch,
 * and that branch creates the matching model and parses the assignment into it. Many assignments
 * are pipe-delimited fields. Each branch except the macro one stores a live model in
 * GetSetObjIBaseModel and a result of Copy in oldButtonActionBaseModel as the baseline. Some
 * branches then subscribe a PropertyChanged handler on the live model, and the profile and
 * lighting branches report through the shared CanSwitchProfiles.Tag. A choice that matches nothing
 * falls back to a DefaultModel.
 */
namespace Ixtelin.Charlotte4.UI
{
	using Contract.Common;
	using Contract.InterdeviceLib;
	using Ixtelin.Synapse3.ButtonAssignment;
	using Ixtelin.Synapse3.Common;
	using Ixtelin.Synapse3.Model;
	using Ixtelin.Synapse3.ViewModel;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Updates the assignment UI logic
        /// </summary>
        /// <param name="choice"><see cref="string"/></param>
        /// <param name="assignment"><see cref="IBaseModel"/></param>
        public void UpdateAssignmentUI(string choice, string assignment)
        {
            // Reset the shared status tag and hide the message first, so nothing left from a
            // previous choice stays on screen; only the switch profile and switch lighting
            // branches set the tag again below.
            CanSwitchProfiles.Tag = CanSwitchProfilesMessage.None;
            InvalidOBMFunctionMsg.Visibility = Visibility.Collapsed;

            // Each branch upper-cases both the choice and the localized resource text, so matching
            // ignores case but follows the current resource dictionary. Branches are tested in
            // order and the first match wins. Every resource key tested before the match must
            // exist, because ToString is called directly on the TryFindResource result.
            if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_DEFAULT").ToString().ToUpper())))
            {
                DefaultModel model = new DefaultModel();

                // An empty assignment keeps the model's own default key; any other text becomes
                // the key unchanged.
                if (assignment != string.Empty)
                {
                    model.DefaultKey = assignment;
                }

                GetSetObjIBaseModel = model;
                // The baseline is the result of Copy, not the reference held in
                // GetSetObjIBaseModel, so edits made through the live model do not go to this
                // field.
                oldButtonActionBaseModel = model.Copy<DefaultModel>() as IBaseModel;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_MOUSE_FUNCTION").ToString().ToUpper())))
            {
                MouseFunctionModel model = new MouseFunctionModel();

                if (assignment != string.Empty)
                {
                    // The saved function name is compared ignoring case with the invariant
                    // culture. When no entry matches, Find returns its default and nothing is
                    // selected.
                    model.SelectedFunction = model.Functions.Find(a => a.Function.Equals(assignment, StringComparison.InvariantCultureIgnoreCase));
                }

                GetSetObjIBaseModel = model;
                // The baseline is taken before MouseModel_PropertyChanged is subscribed on the
                // live model, so setting SelectedFunction above raises nothing to that handler.
                oldButtonActionBaseModel = model.Copy<MouseFunctionModel>() as IBaseModel;
                (GetSetObjIBaseModel as MouseFunctionModel).PropertyChanged += MouseModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_KEYBOARD_FUNCTION").ToString().ToUpper())))
            {
                KeyboardFunctionModel model = new KeyboardFunctionModel();
                // This branch ignores the assignment argument. The value comes from the keyboard
                // helper, keyed by the current button action name and by the selected profile's
                // dual-mode flag, which is passed as IsHyperShift.
                model.RebindKeyTo = _keyboardFunctionCommon.GetKeyboardFunctionAssignmentValue(new ButtonKeyAssignment
                {
                    ButtonKey = objCharlotte5VM.GetCharlotte4.ButtonActionName,
                    IsHyperShift = objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode
                });

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<KeyboardFunctionModel>() as IBaseModel;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_Text").ToString().ToUpper())))
            {
                TextFunctionModel model = new TextFunctionModel();

                if (assignment != string.Empty)
                {
                    // Text assignments are stored verbatim, with no splitting or trimming.
                    model.TextValue = assignment;
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<TextFunctionModel>() as IBaseModel;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_SENSITIVITY").ToString().ToUpper())))
            {
                SensitivityModel model = new SensitivityModel(false);

                // if received assignment Sensitivity type has values specified
                if (assignment != string.Empty)
                {
                    // Field 0 is the sensitivity type name, matched ignoring case. When it equals
                    // the clutch resource text, fields 1 to 3 hold the XY flag, X and Y; for
                    // example, the clutch text followed by True, 800 and 400 enables XY
                    // sensitivity with X 800 and Y 400.
                    string[] assignmentValue = assignment.Split('|');
                    model.SelectedType = model.SensitivityTypes.Find(a => a.Type.ToUpper() == assignmentValue[0].ToUpper());

                    // Only the clutch type reads fields 1 to 3. Convert throws FormatException if
                    // the flag or the numbers are not valid text.
                    if (assignmentValue[0].ToUpper() == Application.Current.TryFindResource("Sensitivity_Clutch").ToString().ToUpper())
                    {
                        model.Stage.IsXYSensitivityEnabled = Convert.ToBoolean(assignmentValue[1]);
                        model.Stage.XValue = Convert.ToInt32(assignmentValue[2]);
                        model.Stage.YValue = Convert.ToInt32(assignmentValue[3]);
                    }
                }
                else
                {
                    // With no saved assignment, the entry at index 4 is selected, so
                    // SensitivityTypes must hold at least five entries.
                    model.SelectedType = model.SensitivityTypes[4];
                }

                // The live model keeps the values parsed above, and
                // SensitivityModel_PropertyChanged is subscribed only after the baseline is
                // stored.
                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<SensitivityModel>() as IBaseModel;
                (GetSetObjIBaseModel as SensitivityModel).PropertyChanged += SensitivityModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_INTERDEVICE").ToString().ToUpper())))
            {
                // The selected profile's dual-mode flag is passed to the constructor before any
                // parsing.
                InterdeviceModel model = new InterdeviceModel(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);

                // assignment includes deviceId, edition id, and associated selected mapping
                model.ConnectedDevices = Ixtelin.Synapse3.InterdeviceControl.InterdeviceHelper.GetConnectedDevices(false);

                // Both lightpac switches start off; only a six-field SWITCHKEYMAP or SWITCHPROFILE
                // assignment turns one on.
                model.SwitchLightpacsKeymap = false;
                model.SwitchLightpacsProfile = false;
                if (assignment != string.Empty)
                {
                    // re-populate combo box list if the device is not in the existing list
                    model.ValuesToBeLoaded = true;
                    // Layout: field 0 is the product id, field 1 the edition id, field 2 the
                    // option text and field 3 the sub-type; later fields depend on the option. The
                    // ids go through Convert.ToUInt16, which throws OverflowException above 65535.
                    string[] assignmentValue = assignment.Split('|');
                    // A saved device that is not connected is added as a disabled entry, so the
                    // combo box can still show and select it.
                    if (!model.ConnectedDevices.Any(p => (p.Device.Product_ID == System.Convert.ToUInt16(assignmentValue[0]) &&
                                                              p.Device.Edition_ID == System.Convert.ToUInt16(assignmentValue[1]))))
                    {
                        // if already removed add it 
                        Contract.Common.Device selectedDevice = new Contract.Common.Device()
                        {
                            Product_ID = System.Convert.ToUInt16(assignmentValue[0]),
                            Edition_ID = System.Convert.ToUInt16(assignmentValue[1]),
                            Name = string.Empty
                        };

                        // Device resources are added before the name lookup, because the name key
                        // is built as productId_editionId; product 67 with edition 1 gives the key
                        // 67_1.
                        UtilityFunctions.AddDeviceResources(selectedDevice);

                        selectedDevice.Name = Application.Current.TryFindResource(selectedDevice.Product_ID + "_" + selectedDevice.Edition_ID)?.ToString();
                        if (string.IsNullOrEmpty(selectedDevice.Name))
                        {
                            // FindResource, unlike TryFindResource, throws when the key is
                            // missing, so the DeviceNotFound resource must exist.
                            selectedDevice.Name = Application.Current.FindResource("DeviceNotFound").ToString();
                        }

                        ConnectedDevice td = new ConnectedDevice()
                        {
                            Device = selectedDevice,
                            Enabled = false
                        };

                        model.ConnectedDevices.Add(td);
                        // The list is re-sorted after the add with ConnectedDevice.CompareTo, so
                        // the added entry takes its sorted place rather than staying at the end.
                        UtilityFunctions.Sort(model.ConnectedDevices, (a, b) => a.CompareTo(b));
                    }

                    // get the selected device from the combo box
                    model.SelectedDevice = model.ConnectedDevices.FirstOrDefault(p => (p.Device.Product_ID == System.Convert.ToUInt16(assignmentValue[0]) &&
                                                                                       p.Device.Edition_ID == System.Convert.ToUInt16(assignmentValue[1])));
                    // Any non-empty assignment marks the device as mapped, whether it was found
                    // connected or added above.
                    model.IsSelectedDeviceMapped = true;

                    // get the associated options
                    model.SelectedOption = new InterdeviceOptions
                    {
                        Option = assignmentValue[2].ToString()
                    };

                    // Option texts are compared exactly, with case, against the resource text,
                    // unlike the case-insensitive choice match.
                    if (model.SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                    {
                        // do the sensitivity model mapping here
                        model.ObjSensitivityModel.SelectedType = model.ObjSensitivityModel.SensitivityTypes.Find(a => a.Type.ToUpper() == assignmentValue[3].ToUpper());

                        // Nested sensitivity uses the same layout as the sensitivity branch but
                        // shifted by three: field 3 is the type and fields 4 to 6 are the flag, X
                        // and Y.
                        if (assignmentValue[3].ToUpper() == Application.Current.TryFindResource("Sensitivity_Clutch").ToString().ToUpper())
                        {
                            model.ObjSensitivityModel.Stage.IsXYSensitivityEnabled = System.Convert.ToBoolean(assignmentValue[4]);
                            model.ObjSensitivityModel.Stage.XValue = System.Convert.ToInt32(assignmentValue[5]);
                            model.ObjSensitivityModel.Stage.YValue = System.Convert.ToInt32(assignmentValue[6]);
                        }
                    }
                    else if (model.SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString())
                    {
                        // update the keymaping interdevice actions
                        switch (assignmentValue[3])
                        {
                            case "SWITCHKEYMAP": // select the keymapping from the menu and the associated light pack
                                // Field 4 must be a GUID string, or the Guid constructor throws
                                // FormatException. Only Id is set, so the model holds a keymapping
                                // identified by GUID alone.
                                model.SelectedKeyMappingProfile = new Contract.KeymappingsLib.Keymapping { Id = new Guid(assignmentValue[4]) };
                                model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.SwitchKeyMappingModeProfile;

                                // if lightpacs need to be changed when keymapping is updated
                                if (assignmentValue.Length == 6)
                                {
                                    // update the model with selected lightpac and within 
                                    model.SelectedLightPac = new Contract.LightingEffectsLib.LightingEffects { Guid = new Guid(assignmentValue[5]) };
                                    // Exactly six fields means field 5 is a lightpac GUID; any
                                    // other count leaves SwitchLightpacsKeymap false.
                                    model.SwitchLightpacsKeymap = true;
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.SwitchKeyMappingModeProfile;
                                }
                                break;

                            case "KEYMAPNAVIGATION":
                                // Field 4 is compared with the localized name of each navigation
                                // action. If none matches, SelectedProfileAction is left
                                // unchanged.
                                if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.NextImage))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.NextImage;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.PreviousImage))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.PreviousImage;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.LastImage))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.LastImage;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.CycleImages))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.CycleImages;
                                }
                                // A sub-type other than the two literals here leaves the keymap
                                // action unchanged.
                                break;
                        }
                    }
                    else if (model.SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString())
                    {
                        // The sub-type literals are fixed strings, while the navigation text in
                        // field 4 is compared with localized values.
                        switch (assignmentValue[3])
                        {
                            // The navigation choices are matched the same way as the keymap ones,
                            // and an unmatched field 4 leaves the action unchanged.
                            case "PROFILENAVIGATION":
                                if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.NextProfile))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.NextProfile;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.PreviousProfile))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.PreviousProfile;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.LastProfile))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.LastProfile;
                                }
                                else if (assignmentValue[4] == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.CycleProfiles))
                                {
                                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.CycleProfiles;
                                }
                                break;

                            case "SWITCHPROFILE":// select the profile from the menu and the associated light pack

                                model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.SwitchToSpecifiedProfile;
                                // Field 4 is the target profile GUID, stored on a new Profile that
                                // carries only ProfileId.
                                model.SelectedProfile = new Contract.Common.Profile() { ProfileId = new Guid(assignmentValue[4]) };

                                // if lightpacs need to be changed when keymapping is updated
                                if (assignmentValue.Length == 6)
                                {
                                    // update the model with selected lightpac and within 
                                    model.SelectedLightPac = new Contract.LightingEffectsLib.LightingEffects { Guid = new Guid(assignmentValue[5]) };
                                    // A sixth field gives the lightpac GUID, as in the keymap
                                    // case, but here it turns on SwitchLightpacsProfile.
                                    model.SwitchLightpacsProfile = true;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // mark as not mapped
                    model.SelectedDevice = model.ConnectedDevices.FirstOrDefault();
                    // With no assignment, the first connected device is preselected, or null if
                    // none is connected; the action is None and the device is unmapped.
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.None;
                    model.IsSelectedDeviceMapped = false;
                }

                // Both fields receive Copy results of the local model, and the handler below is
                // subscribed on the copy held in GetSetObjIBaseModel, not on the local model.
                GetSetObjIBaseModel = model.Copy<InterdeviceModel>() as InterdeviceModel;

                oldButtonActionBaseModel = model.Copy<InterdeviceModel>() as InterdeviceModel;
                (GetSetObjIBaseModel as InterdeviceModel).PropertyChanged += InterdeviceModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_MACRO").ToString().ToUpper()))
            {
                // UpdateMacroSettings handles macros; this method sets neither GetSetObjIBaseModel
                // nor oldButtonActionBaseModel for them.
                UpdateMacroSettings(assignment);
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_SWITCH_PROFILE").ToString().ToUpper()))
            {
                SwitchProfileModel model = new SwitchProfileModel();
                // Profiles are loaded for the current device's handle, and the open profile is
                // removed by the list's equality comparison, so a button cannot switch to the
                // profile it belongs to.
                model.AllProfiles = objProfileControllerClient.GetProfilesByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                model.AllProfiles.Remove(objCurrentSelectedProfile);
                model.SwitchLightpacsProfile = false;

                if (model.AllProfiles.Count > 0)
                {
                    // Sorting by name and then taking index 0 preselects the alphabetically first
                    // profile; with no other profiles, SelectedProfile stays unset.
                    model.AllProfiles = model.AllProfiles.OrderBy(q => q.Name).ToList();
                    model.SelectedProfile = model.AllProfiles[0];
                }

                // Navigation actions are matched against their localized names. Any other
                // non-empty text is parsed as fields, where field 1 is the target profile GUID and
                // an optional field 2 is a lightpac GUID.
                if (assignment == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.NextProfile))
                {
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.NextProfile;
                }
                else if (assignment == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.PreviousProfile))
                {
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.PreviousProfile;
                }
                else if (assignment == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.LastProfile))
                {
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.LastProfile;
                }
                else if (assignment == UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.CycleProfiles))
                {
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.CycleProfiles;
                }
                else if (!string.IsNullOrEmpty(assignment))
                {
                    string[] assignmentValue = assignment.Split('|');
                    // A GUID not among the remaining profiles, such as the open profile's own,
                    // leaves SelectedProfile null, and the handler below is then not subscribed.
                    // Field 0 is ignored here.
                    model.SelectedProfile = model.AllProfiles.FirstOrDefault(P => P.ProfileId == new Guid(assignmentValue[1]));
                    model.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.SwitchToSpecifiedProfile;

                    // Three or more fields turn on the lightpac switch; a GUID not found in
                    // LightPacs leaves SelectedLightPac null.
                    if (assignmentValue.Count() > 2)
                    {
                        model.SwitchLightpacsProfile = true;
                        model.SelectedLightPac = model.LightPacs.FirstOrDefault(x => x.Guid == new Guid(assignmentValue[2]));
                    }
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<SwitchProfileModel>() as IBaseModel;

                // With no other profile to switch to, the tag carries CouldNotSwitchProfile.
                CanSwitchProfiles.Tag = model.AllProfiles.Count > 0 ? CanSwitchProfilesMessage.None : CanSwitchProfilesMessage.CouldNotSwitchProfile;

                // The handler is subscribed only when a profile is selected, so a model with no
                // selection raises nothing to SwitchProfileModel_PropertyChanged.
                if (model.SelectedProfile != null)
                {
                    (GetSetObjIBaseModel as SwitchProfileModel).PropertyChanged += SwitchProfileModel_PropertyChanged;
                }
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_Switch").ToString().ToUpper()))
            {
                SwitchLightingModel model = new SwitchLightingModel();
                // The model takes the objLightPacks reference held by this control, so it lists
                // the same lightpacs that control holds.
                model.AllLightpacs = objLightPacks;

                if (model.AllLightpacs != null && model.AllLightpacs.Count > 0)
                {
                    // The active lightpac is preselected with a synchronous call, made only when
                    // at least one lightpac exists.
                    model.SelectedLightpac = effectsClient.GetActiveLightPacSync();
                }

                // A saved assignment is a lightpac name matched exactly. It replaces the active
                // preselection, with null when no name matches and the first entry when several
                // share the name.
                if (assignment != string.Empty && objLightPacks != null)
                {
                    IEnumerable<Contract.LightingEffectsLib.LightingEffects> lightPac = from P in objLightPacks
                                                                                        where P.Name == assignment
                                                                                        select P;
                    model.SelectedLightpac = lightPac.FirstOrDefault();
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<SwitchLightingModel>() as IBaseModel;

                // An empty or null lightpac list sets the CouldNotSwitchLightpac message.
                CanSwitchProfiles.Tag = model.AllLightpacs != null && model.AllLightpacs.Count > 0 ? CanSwitchProfilesMessage.None : CanSwitchProfilesMessage.CouldNotSwitchLightpac;

                if (model.SelectedLightpac != null)
                {
                    (GetSetObjIBaseModel as SwitchLightingModel).PropertyChanged += SwitchLightingModel_PropertyChanged;
                }
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_LAUNCH_PROGRAM").ToString().ToUpper()))
            {
                LaunchProgramsModel model = new LaunchProgramsModel();

                if (assignment != string.Empty)
                {
                    // Text ending in .exe, in any case, is treated as a program path, so both
                    // C:\Tools\App.EXE and app.exe select a program; any other text is treated as
                    // a site address.
                    if (assignment.ToLower().EndsWith(".exe"))
                    {
                        model.ProgramPath = assignment;
                        model.SelectedProgram = true;
                        model.SelectedWebsite = false;
                    }
                    else
                    {
                        model.SiteAddress = assignment;
                        model.SelectedProgram = false;
                        model.SelectedWebsite = true;
                    }
                }

                // The live model is a new instance filled property by property from the parsed
                // one.
                GetSetObjIBaseModel = new LaunchProgramsModel();
                oldButtonActionBaseModel = new LaunchProgramsModel();

                (GetSetObjIBaseModel as LaunchProgramsModel).ProgramPath = model.ProgramPath;
                (GetSetObjIBaseModel as LaunchProgramsModel).SelectedProgram = model.SelectedProgram;
                (GetSetObjIBaseModel as LaunchProgramsModel).SiteAddress = model.SiteAddress;
                (GetSetObjIBaseModel as LaunchProgramsModel).SelectedWebsite = model.SelectedWebsite;

                // This overwrites the blank instance set just above with a Copy result of the
                // parsed model.
                oldButtonActionBaseModel = model.Copy<LaunchProgramsModel>() as IBaseModel;
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_MULTIMEDIA").ToString().ToUpper()))
            {
                MultimediaModel model = new MultimediaModel();

                if (assignment != string.Empty)
                {
                    // Multimedia functions are matched by upper-casing both sides; no match leaves
                    // SelectedFunction at Find's default.
                    model.SelectedFunction = model.MultimediaFunctions.Find(a => a.Function.ToUpper() == assignment.ToUpper());
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<MultimediaModel>() as IBaseModel;
                (GetSetObjIBaseModel as MultimediaModel).PropertyChanged += MultimediaModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_WINDOWS_8_CHARMS").ToString().ToUpper()))
            {
                Windows8CharmsModel model = new Windows8CharmsModel();

                if (assignment != string.Empty)
                {
                    // Charms are matched by Name ignoring case with the invariant culture.
                    model.SelectedCharm = model.CharmsList.Find(a => a.Name.Equals(assignment, StringComparison.InvariantCultureIgnoreCase));
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<Windows8CharmsModel>() as IBaseModel;
                (GetSetObjIBaseModel as Windows8CharmsModel).PropertyChanged += Windows8CharmsModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals((Application.Current.TryFindResource("Function_WINDOWS_SHORTCUTS").ToString().ToUpper())))
            {
                WindowsShortcutsModel model = new WindowsShortcutsModel();

                if (assignment != string.Empty)
                {
                    // Shortcuts are matched on the Shourtcut property by upper-casing both sides.
                    model.SelectedShortcut = model.ShortcutsList.Find(a => a.Shourtcut.ToUpper() == assignment.ToUpper());
                }

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<WindowsShortcutsModel>() as IBaseModel;
                (GetSetObjIBaseModel as WindowsShortcutsModel).PropertyChanged += WindowsShortcutsModel_PropertyChanged;
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_DISABLE").ToString().ToUpper()))
            {
                // Disable ignores the assignment and subscribes no handler.
                DisableModel model = new DisableModel();

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<DisableModel>() as IBaseModel;
            }
            else if (choice.ToUpper().Equals(Application.Current.TryFindResource("Function_IXTELIN_HYPERSHIFT").ToString().ToUpper()))
            {
                HypershiftModel model = new HypershiftModel();

                GetSetObjIBaseModel = model;
                oldButtonActionBaseModel = model.Copy<HypershiftModel>() as IBaseModel;
                // The hypershift branch also shows the hypershift element; this method never
                // collapses it again.
                razerhypershift.Visibility = Visibility.Visible;
            }
            else
            {
                // An unmatched choice gets two separate fresh DefaultModel instances, and the
                // assignment is ignored.
                GetSetObjIBaseModel = new DefaultModel();
                oldButtonActionBaseModel = new DefaultModel();
            }
        }
    }
}
