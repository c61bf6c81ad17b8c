/*
 * Handles the button-assignment panel of MainControl: cancelling or saving edits to the focused
 * button, answering the unsaved-changes popup, switching dual mode, filtering the button list and
 * shifting the texture grid on wheel scrolls. Cancel finds the first button whose IsFocused is
 * true in the selected profile's button groups. It resets the function list's selection to that
 * button's stored Assignment and rebuilds a pipe-separated value string from its assignment model
 * for DisplayUI. The popup handlers, the dual-mode toggle and UpdateMacroSettings share
 * getSetObjIBaseModel, the working model, and oldButtonActionBaseModel, its snapshot. Don't Save
 * restores the working model from the snapshot, Save runs SaveNewAssignments, and the dual-mode
 * toggle clears both before reloading key mappings and rebinding the list.
 */
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Contract.MappingsLib;
using Ixtelin.Synapse3.Model;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;
using Ixtelin.Synapse3.SaveRemappedButton;
using Ixtelin.Synapse3.Logging;
using Contract.Common;
using System.Windows.Input;
using Ixtelin.Synapse3.ProfileControl;
using Contract.LightingEffectsLib;
using Ixtelin.Synapse3.ButtonAssignment;

namespace Ixtelin.Charlotte4.UI
{
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        #region --- --- --- --- --- Event Handler --- --- --- --- ---


        /// <summary>
        /// Puts the panel back to the focused button's stored assignment. Hooks are removed first,
        /// then the list selection and DisplayUI are refreshed, and Cancel/Save are disabled last.
        /// When no button in any group is focused, only the hooks are removed.
        /// </summary>
        private void btnButtonAssignmentCancel_Click(object sender, RoutedEventArgs e)
        {
            // Remove Hook
            RemoveHooks();

            ButtonModel objButton = null;

            // Get current button being modified
            foreach (var objButtonGroup in this.objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
            {
                // FirstOrDefault takes the first focused button in a group, and the loop stops at
                // the first group that has one, so earlier groups in GetSetButtonGroup win if
                // several buttons are focused.
                objButton = objButtonGroup.ButtonList.Where(obj => obj.IsFocused == true).FirstOrDefault();

                if (objButton != null)
                    break;
            }

            if (objButton != null)
            {
                // A missing keyboard or mouse turbo model is replaced with a new TurboModeModel
                // before the panel is refreshed.
                if (objButton.TurboModeKeyboard == null)
                {
                    objButton.TurboModeKeyboard = new TurboModeModel();
                }

                if (objButton.TurboModeMouse == null)
                {
                    objButton.TurboModeMouse = new TurboModeModel();
                }

                // clear selection in button assignment list
                ButtonAssignmentFunctions.ItemsSource = objButton.FunctionList;

                String selectedItemToUpdate;

                // An item is selected when its FunctionName equals Assignment exactly. A
                // keyboard-type Assignment (matched to the "assignmentTypeKeyboard" resource,
                // ignoring case) instead selects the item whose name equals the "DEFAULT"
                // resource, ignoring spaces and case. When several items match, SelectedItem ends
                // on the last one.
                foreach (AssignmentFunctions item in ButtonAssignmentFunctions.Items)
                {
                    if (item.FunctionName == objButton.Assignment)
                    {
                        item.IsSelected = true;
                        ButtonAssignmentFunctions.SelectedItem = item;
                    }
                    else if (
                        objButton.Assignment.ToUpper() ==
                        Application.Current.TryFindResource("assignmentTypeKeyboard").ToString().ToUpper() &&
                        item.FunctionName.Replace(" ", "").ToUpper() ==
                        Application.Current.TryFindResource("DEFAULT").ToString().Replace(" ", "").ToUpper())
                    {
                        item.IsSelected = true;
                        ButtonAssignmentFunctions.SelectedItem = item;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }

                // clear selection in button assignment buttons, sensitivity, etc
                selectedItemToUpdate = "";
                // Assignment is compared with the resource text ignoring case, as in the check
                // above.
                if (objButton.Assignment.ToUpper() == Application.Current.TryFindResource("assignmentTypeKeyboard").ToString().ToUpper())
                {
                    // The keyboard case maps to the upper-cased "Function_DEFAULT" resource, and
                    // the loop below then compares FunctionName with it case-sensitively, unlike
                    // the space- and case-insensitive check above.
                    selectedItemToUpdate = Application.Current.TryFindResource("Function_DEFAULT").ToString().ToUpper();
                }
                else
                {
                    selectedItemToUpdate = objButton.Assignment;
                }

                // Items enumerates the same FunctionList objects set as ItemsSource, so this loop
                // sets the final IsSelected flags. SelectedItem keeps the value chosen in the loop
                // above.
                foreach (AssignmentFunctions item in objButton.FunctionList)
                {
                    if (item.FunctionName == selectedItemToUpdate)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }


                if (objButton.ButtonAssignmentModel != null)
                {
                    // GetType().Equals matches SensitivityModel exactly, not subclasses. The
                    // onthefly panel is shown only for a sensitivity assignment whose value equals
                    // the localized Ignore text.
                    if (objButton.ButtonAssignmentModel.GetType().Equals(typeof(SensitivityModel)) &&
                        objButton.AssignmentValue ==
                        UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Ignore))
                    {
                        onthefly.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        onthefly.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    if (objButton.ButtonAssignmentModel.GetType().Equals(typeof(SensitivityModel)) &&
                        objButton.AssignmentValue.ToUpper() ==
                        UtilityFunctions
                            .GetLocalizedValue(SensitivityAssignmentType.Default)
                            .ToUpper())
                    {
                        // Default sensitivity is shown as
                        // "<AssignmentValue>|<IsXYSensitivityEnabled>|<X>|<Y>". For example, with
                        // XY enabled and both stages at 800, the string ends "|True|800|800".
                        var value = objButton.AssignmentValue;
                        value += "|" + ((SensitivityModel)objButton.ButtonAssignmentModel).Stage.IsXYSensitivityEnabled
                            .ToString();
                        value += "|" + ((SensitivityModel)objButton.ButtonAssignmentModel).Stage.XValue.ToString();
                        value += "|" + ((SensitivityModel)objButton.ButtonAssignmentModel).Stage.YValue.ToString();
                        this.DisplayUI(objButton.Assignment, value);
                    }
                    else if (objButton.ButtonAssignmentModel.GetType().Equals(typeof(MacrosConfigrationModel)))
                    {
                        // Macro assignments are shown as "<AssignmentValue>|<playback
                        // Id>|<playback Option>|<RepeatCount>". UpdateMacroSettings reads index 1
                        // as the playback Id and index 3 as the repeat count.
                        var value = objButton.AssignmentValue;
                        value += "|" + ((MacrosConfigrationModel)objButton.ButtonAssignmentModel).SelectedPlybackOption.Id;
                        value += "|" + ((MacrosConfigrationModel)objButton.ButtonAssignmentModel).SelectedPlybackOption
                                     .Option;
                        value += "|" + ((MacrosConfigrationModel)objButton.ButtonAssignmentModel).RepeatCount.ToString();
                        this.DisplayUI(objButton.Assignment, value);
                    }
                    else if (objButton.ButtonAssignmentModel.GetType().Equals(typeof(SwitchProfileModel)))
                    {
                        // For switch-profile assignments, SwitchProfileHelper builds the whole
                        // value string from the button.
                        string value = Synapse3.SwitchProfile.SwitchProfileHelper.GetAssignmentFromSwitchProfileButtonModel(objButton);

                        this.DisplayUI(objButton.Assignment, value);
                    }
                    else if (objButton.ButtonAssignmentModel.GetType().Equals(typeof(InterdeviceModel)))
                    {
                        // Inter-device values start with "<Product_ID>|<Edition_ID>|<Option>". The
                        // selected option, compared with resource texts, decides what is appended.
                        var value = ((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedDevice.Device.Product_ID
                            .ToString();
                        value += "|" + ((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedDevice.Device
                                     .Edition_ID.ToString();
                        value += "|" + ((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedOption.Option;

                        if (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedOption.Option ==
                            Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                        {
                            // The sensitivity option appends AssignmentValue. When that value is
                            // the localized Default, it also appends the XY flag and the X and Y
                            // stages of the nested ObjSensitivityModel, in the same order as the
                            // plain sensitivity case.
                            value += "|" + objButton.AssignmentValue;
                            if (objButton.AssignmentValue.ToUpper() ==
                                UtilityFunctions
                                    .GetLocalizedValue(SensitivityAssignmentType.Default)
                                    .ToUpper())
                            {
                                value += "|" + ((InterdeviceModel)objButton.ButtonAssignmentModel).ObjSensitivityModel
                                             .Stage.IsXYSensitivityEnabled.ToString();
                                value += "|" + ((InterdeviceModel)objButton.ButtonAssignmentModel).ObjSensitivityModel
                                             .Stage.XValue.ToString();
                                value += "|" + ((InterdeviceModel)objButton.ButtonAssignmentModel).ObjSensitivityModel
                                             .Stage.YValue.ToString();
                            }
                        }
                        else if (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedOption.Option ==
                                 Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP")
                                     .ToString())
                        {
                            // SwitchToKeyMappingProfile appends "|SWITCHKEYMAP|<profile Id>", plus
                            // "|<LightPac Guid>" only when a light pac with a non-empty Guid is
                            // selected. The four navigation actions append
                            // "|KEYMAPNAVIGATION|<AssignmentValue>", and any other action appends
                            // nothing.
                            switch (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedProfileAction)
                            {
                                case InterDevice_ProfileNavigationAssignment.SwitchToKeyMappingProfile:
                                    if (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac != null &&
                                        ((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac.Guid != Guid.Empty)
                                    {
                                        value +=
                                            $"|SWITCHKEYMAP|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedKeyMappingProfile.Id}|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac.Guid}";
                                    }
                                    else
                                        value +=
                                            $"|SWITCHKEYMAP|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedKeyMappingProfile.Id}"
                                               ;
                                    break;
                                case InterDevice_ProfileNavigationAssignment.NextKeyMappingProfile:
                                case InterDevice_ProfileNavigationAssignment.PreviousKeyMappingProfile:
                                case InterDevice_ProfileNavigationAssignment.NextKeyMapping:
                                case InterDevice_ProfileNavigationAssignment.PreviousKeyMapping:
                                    value += "|KEYMAPNAVIGATION|" + objButton.AssignmentValue
                                             ;
                                    break;
                            }

                        }

                        else if (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedOption.Option ==
                                 Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE")
                                     .ToString())
                        {
                            // Same layout as the key-map case: "|SWITCHPROFILE|<ProfileId>" with
                            // an optional light pac Guid, or
                            // "|PROFILENAVIGATION|<AssignmentValue>" for the page and
                            // next/previous actions.
                            switch (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedProfileAction)
                            {
                                case InterDevice_ProfileNavigationAssignment.SwitchToProfile:
                                    if (((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac != null &&
                                        ((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac.Guid != Guid.Empty)
                                    {

                                        value +=
                                            $"|SWITCHPROFILE|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedProfile.ProfileId}|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedLightPac.Guid}";
                                    }

                                    else
                                        value +=
                                            $"|SWITCHPROFILE|{((InterdeviceModel)objButton.ButtonAssignmentModel).SelectedProfile.ProfileId}"
                                               ;
                                    break;
                                case InterDevice_ProfileNavigationAssignment.PageUp:
                                case InterDevice_ProfileNavigationAssignment.PageDown:
                                case InterDevice_ProfileNavigationAssignment.Next:
                                case InterDevice_ProfileNavigationAssignment.Previous:
                                    value += "|PROFILENAVIGATION|" + objButton.AssignmentValue
                                             ;
                                    break;
                            }

                        }

                        this.DisplayUI(objButton.Assignment, value);
                    }

                    else
                        this.DisplayUI(objButton.Assignment, objButton.AssignmentValue);
                }
                else
                    this.DisplayUI(objButton.Assignment, objButton.AssignmentValue);

                DisableCancelSaveButton();
            }
        }

        private void btnPopupReturn_Click(object sender, RoutedEventArgs e)
        {
            // Return only closes the popup, so the pending edit stays in the working model.
            popButtonAssignmentDirtyChanges.IsOpen = false;
        }

        private void btnPopupDontSave_Click(object sender, RoutedEventArgs e)
        {
            popButtonAssignmentDirtyChanges.IsOpen = false;
            // Discards the pending edit by rebuilding the working model from the snapshot in
            // oldButtonActionBaseModel, which UpdateMacroSettings, for example, sets when it loads
            // a macro.
            getSetObjIBaseModel = oldButtonActionBaseModel.Copy();
            DisableCancelSaveButton();
        }

        /// <summary>
        /// Being async void, the handler returns to its caller at the first await inside
        /// SaveNewAssignments, before saving finishes.
        /// </summary>
        private async void btnPopupSave_Click(object sender, RoutedEventArgs e)
        {
            await SaveNewAssignments();
        }

        private async void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The Save button and the popup's Save go through the same SaveNewAssignments call.
            await SaveNewAssignments();
        }

        /// <summary>
        /// Wheel events from a ProfileDetails source are ignored. Otherwise scrolling down while
        /// Bottom is under 300 raises Top by 25 (floored at 0) and adds 50 to Bottom. Scrolling up
        /// while Bottom is over 100 lowers Top by 25 (capped at 70) and takes 50 from Bottom. For
        /// example, starting at Top 70, Bottom 100, four downward notches give 45/150, 20/200,
        /// 0/250 and 0/300, and a fifth changes nothing.
        /// </summary>
        private void CustomiseScroller_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // To make it not apply to profile being scrolled
            if (e.Source.GetType() != typeof(ProfileDetails))
            {
                ScrollViewer obj = (ScrollViewer)sender;
                // isFromWheel is set for every qualifying event, even when neither margin changes.
                this.isFromWheel = true;
                // Validation
                if (e.Delta < 0 && this.TextureGrid.Margin.Bottom < 300)
                {
                    this.TextureGrid.Margin = new Thickness(
                                                this.TextureGrid.Margin.Left,
                                                (this.TextureGrid.Margin.Top - 25) < 0 ? 0 : this.TextureGrid.Margin.Top - 25,
                                                this.TextureGrid.Margin.Right,
                                                this.TextureGrid.Margin.Bottom + 50);
                }

                if (e.Delta > 0 && this.TextureGrid.Margin.Bottom > 100)
                {
                    this.TextureGrid.Margin = new Thickness(
                                                this.TextureGrid.Margin.Left,
                                                (this.TextureGrid.Margin.Top + 25) < 70 ? this.TextureGrid.Margin.Top + 25 : 70,
                                                this.TextureGrid.Margin.Right,
                                                this.TextureGrid.Margin.Bottom - 50);
                }
            }
        }

        private void ButtonAssignmentList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse press on the button list hides the onthefly panel.
            this.onthefly.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// Switching between normal and dual mode resets the panel. It clears the remembered
        /// button, dismisses the hypershift first-load popup, collapses both mapping panels, drops
        /// the working and snapshot models, reloads the device's key mappings and key status, and
        /// rebinds the button list.
        /// </summary>
        private void btnDualModeToggle_CheckedChanged(object sender, RoutedEventArgs e)
        {
            lastSelectedButtonModel = null;

            if (popUpIxtelinHypershift.Visibility == Visibility.Visible)
            {
                popUpIxtelinHypershift.Visibility = Visibility.Hidden;
                animationIxtelinHypershift.Visibility = Visibility.Hidden;

                // Records IsHypershiftFirstLoad as false and writes the settings, so the popup
                // hidden here is stored as no longer a first load.
                ApplicationSetting.GetApplicationSettingInstance().IsHypershiftFirstLoad = false;
                UtilityFunctions.UpdateSetting();
            }

            if (((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible)
            {
                ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible = false;
                // The flag is cleared before ShowHideButtonMapping so the call receives the
                // updated visibility values.
                UtilityFunctions.ShowHideButtonMapping(this.pnlButtonListing, false, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible);
            }

            if (((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible)
            {
                ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible = false;
                UtilityFunctions.ShowHideButtonMapping(this.pnlButtonAssignments, false, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible);
            }

            this.getSetObjIBaseModel = null;
            oldButtonActionBaseModel = null;
            // Mappings are reloaded for the current device's handle before LoadKeysStatus, which
            // runs with the toggle's checked state.
            objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
            if (((ToggleButton)sender).IsChecked.Value)
            {
                this.LoadKeysStatus(true);
            }
            else
            {
                this.LoadKeysStatus(false);
            }

            try
            {
                // Exceptions from AssignmentBinding are swallowed, so the list rebinding below
                // still runs.
                Charlotte4CustomizeViewControl.AssignmentBinding();
            }
            catch
            {
            }



            this.ButtonAssignmentList.ItemsSource = objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup;

            // Indexing [0] requires the selected profile to have at least one button group; the
            // first group takes topViewImage.
            objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup[0].GroupImage = topViewImage;
        }

        private void ButtonAssignmentContent_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Gives focus to the keyboard editor only when both the working model and the shown
            // content are exactly KeyboardFunctionModel and KeyboardFunction.
            if (getSetObjIBaseModel.GetType() == typeof(KeyboardFunctionModel) &&
                                this.ButtonAssignmentContent.Content.GetType() == typeof(KeyboardFunction))
            {
                ((KeyboardFunction)this.ButtonAssignmentContent.Content).SetFocus();
            }
        }

        private void cmbButtonsFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // "Customized" hides every group with no mapped button and shows the rest. "All
            // Buttons" shows every group.
            if (cmbItem_Customized.IsSelected)
            {
                foreach (var objButtonGroup in objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                {
                    if (objButtonGroup.ButtonList.Count(c => c.IsMapped == true) == 0)
                    {
                        objButtonGroup.IsGroupVisible = false;
                        continue;
                    }

                    objButtonGroup.IsGroupVisible = true;
                }
            }
            else if (cmbItem_AllButtons.IsSelected && objCharlotte5VM != null)
            {
                foreach (var objButtonGroup in objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                {
                    objButtonGroup.IsGroupVisible = true;
                }
            }
        }

        #endregion

        #region --- --- --- --- --- Helper Methods --- --- --- --- ---

        /// <summary>
        /// Records the current plugin sub-tab in the navigation history. The menu item is the first
        /// pluginListDictionary key whose value is 2, and the header and index come from
        /// tbPluginSubMenu. IsBackForward is passed to the tracer and then reset to -1. Any
        /// exception is logged with the current device name.
        /// </summary>
        private void UpdatePluginHistory()
        {
            try
            {
                TabItem selectedTabItem = this.tbPluginSubMenu.SelectedItem as TabItem;

                UserNavigationModel objUserNavigation = new UserNavigationModel();
                objUserNavigation.MenuItem = UtilityFunctions.pluginListDictionary.Where(p => p.Value == 2).Select(p => p.Key).FirstOrDefault();
                objUserNavigation.SubMenuItem = selectedTabItem.Header.ToString();
                objUserNavigation.SubMenuItemIndex = this.tbPluginSubMenu.SelectedIndex;
                objUserNavigation.IsCurrent = true;
                objUserNavigation.DeviceName = PluginModelObject.Name;
                objUserNavigation.DeviceInfo = UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
                objUserNavigationHistory.IsHistoryUpdate = false;

                UtilityFunctions.TraceAndUpdateUserNavigationHistory(objUserNavigation, this.IsBackForward);
                this.IsBackForward = -1;
            }
            catch (Exception objEx)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name
                        + Environment.NewLine
                        + "Exception: " + Environment.NewLine + objEx.ToString());
            }
        }

        private void updateTabStyle(TabItem ti, bool IsFirstTab)
        {
        }

        /// <summary>
        /// Returns the assignment text for the focused button's key. It returns an empty string
        /// when HID or PageID is empty. Otherwise it takes the first mapping whose HID_Id and
        /// HID_Page equal those values, and passes that mapping, or null when none matches, to
        /// _keyHelper.
        /// </summary>
        public string getDefaultKey()
        {
            string deviceKey = string.Empty;

            ButtonModel objButton = null;

            foreach (var item in this.objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
            {
                objButton = item.ButtonList.Where(obj => obj.IsFocused == true).FirstOrDefault();

                if (objButton != null)
                    break;
            }

            if (string.IsNullOrEmpty(objButton.HID) || string.IsNullOrEmpty(objButton.PageID))
                return string.Empty;

            Mapping selectedMapping = null;
            foreach (var item in this.objKeyMappingList.MappingList)
            {
                // Convert.ToUInt16 needs HID and PageID to be decimal numbers from 0 to 65535;
                // other text throws.
                if (item.KeyInput.HID_Id == Convert.ToUInt16(objButton.HID) && item.KeyInput.HID_Page == Convert.ToUInt16(objButton.PageID))
                {
                    selectedMapping = item;
                    break;
                }
            }
            return _keyHelper.GetAssignmentTextForCharlotte(selectedMapping);
        }

        /// <summary>
        /// Sets the Windows key's disabled state and rebinds the button list. With gaming mode
        /// enabled, or when isInGame is true, the profile's disable-Windows-key setting applies.
        /// Otherwise the hypershift rule decides.
        /// </summary>
        private void UpdateDisabledKeys(bool isInGame = false)
        {
            var isDisableWindowsKey = objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableWindowsKey;
            var isDisableAltTab = objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableAltTab;
            var isDisableAltF4 = objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableAltF4;



            if (objCharlotte5VM.SelectedProfile.GetGamingMode.GamingModeState == (int)GamingModeState.Enabled || isInGame)
            {
                // The Windows key is found by ButtonKey "Key_Window" in the first button group
                // only.
                var objButton =
                    objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup[0].ButtonList.Where(p =>
                        p.ButtonKey == "Key_Window").FirstOrDefault();

                objButton.IsDisabled = isDisableWindowsKey;

            }
            else
            {
                //To diable wintab's windows key when switching to dual profile
                var objButton =
                    objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup[0].ButtonList.Where(p =>
                        p.ButtonKey == "Key_Window").FirstOrDefault();

                DisableHypershiftButtonInHypershiftMode(objButton);
            }

            // Dispatcher.Invoke runs the rebinding synchronously on the UI thread, so this method
            // can be called from another thread.
            this.Dispatcher.Invoke(() =>
            {
                if (this.ButtonAssignmentList != null)
                {
                    this.ButtonAssignmentList.ItemsSource = this.objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup;
                }
            });
        }

        /// <summary>
        /// In dual mode the button is disabled only when its assignment model is a HypershiftModel
        /// (the is check also accepts subclasses). Outside dual mode it is always enabled.
        /// </summary>
        private void DisableHypershiftButtonInHypershiftMode(ButtonModel objButton)
        {
            if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
            {
                if (objButton.ButtonAssignmentModel is HypershiftModel)
                {
                    objButton.IsDisabled = true;
                }
                else
                {
                    objButton.IsDisabled = false;
                }
            }
            else
            {
                objButton.IsDisabled = false;
            }
        }

        /// <summary>
        /// Maps the SaveRemappedButton window's result to the matching popup handler and returns
        /// the result unchanged. Any other result string triggers nothing. For "Save", this returns
        /// before the async save completes.
        /// </summary>
        private string SaveRemappedResult(Synapse3.SaveRemappedButton.MainWindow objWindow)
        {
            switch (objWindow.result)
            {
                case "Cancel": btnPopupReturn_Click(objWindow, new RoutedEventArgs()); break;
                case "DontSave": btnPopupDontSave_Click(objWindow, new RoutedEventArgs()); break;
                case "Save": btnPopupSave_Click(objWindow, new RoutedEventArgs()); break;
            }

            return objWindow.result;
        }

        public List<Profile> GetDeviceProfiles(long handle)
        {
            // Profiles are fetched from the profile controller client by device handle.
            return objProfileControllerClient.GetProfilesByDeviceHandle(handle);
        }

        private void AdvanceEffectWidget_EffectModeChanged(object sender, Synapse3.AdvancedLightingEffects.EffectModeEventArgs e)
        {

        }

        private void configureLightpacs_Click(object sender, RoutedEventArgs e)
        {
            // MainTabMenu is found by name in the window hosting this control. Setting its view
            // model's CurentPlugin to a chroma module PluginModel moves navigation there. Type is
            // the first dictionary key whose value equals that plugin code.
            Synapse3.DynamicTabMenuControl.TabMenu objMainTabMenu = (Synapse3.DynamicTabMenuControl.TabMenu)Window.GetWindow(this).FindName("MainTabMenu");
            ((TabMenuVM)objMainTabMenu.DataContext).CurentPlugin = new PluginModel()
            {
                Name = Application.Current.TryFindResource(Synapse3.Common.Constants.IXTELIN_CHROMA_MODULE).ToString().ToUpper(),
                PluginCode = Synapse3.Common.Constants.IXTELIN_CHROMA_MODULE,
                Type = UtilityFunctions.pluginListDictionary.Where(p => p.Value == (int)PluginCode.IXTELIN_CHROMA_MODULE).Select(p => p.Key).FirstOrDefault()
            };
        }

        public void SetMappings(Mappings mappings)
        {
            // Replaces the mapping list that getDefaultKey searches.
            objKeyMappingList = mappings;
        }

        /// <summary>
        /// Builds a macro model from a pipe-separated string "&lt;macro name&gt;|&lt;playback
        /// Id&gt;|...|&lt;repeat count&gt;" and makes it both the working model and the snapshot.
        /// For example, "M1|2|x|5" selects the macro named M1 with repeat count 5, and playback Id
        /// 2 unless M1 is a simple macro, which is forced to Loop. An empty string selects the
        /// first available macro instead, or leaves the model unselected when there are none.
        /// </summary>
        public void UpdateMacroSettings(string assignment)
        {
            string[] assignmentMacroValue = assignment.Split('|');

            MacrosConfigrationModel objMacrosConfigrationModel = new MacrosConfigrationModel();
            objMacrosConfigrationModel.AvailableMacros = objMacroClient.GetAllNameAndIdOnly();

            if (assignment != String.Empty)
            {
                // Both queries are deferred. The macro query re-runs on each FirstOrDefault, and
                // index 1 is read and parsed only when option is enumerated for a non-simple
                // macro.
                IEnumerable<Contract.MacroLib.Macro> macro = objMacrosConfigrationModel.AvailableMacros.Where(P => P.Name == assignmentMacroValue[0]);
                IEnumerable<PlaybackOption> option = objMacrosConfigrationModel.PlaybackOptions.Where(P => P.Id == Convert.ToInt16(assignmentMacroValue[1]));
                objMacrosConfigrationModel.SelectedMacro = macro.FirstOrDefault();
                // The repeat count is read only when the string has more than three parts.
                if (assignmentMacroValue.Length > 3)
                    objMacrosConfigrationModel.RepeatCount = Convert.ToInt16(assignmentMacroValue[3]);

                // UpdateMacroPlaybackSettings receives the macro and the playback options before a
                // playback option is chosen.
                UpdateMacroPlaybackSettings(macro.FirstOrDefault(), objMacrosConfigrationModel.PlaybackOptions);

                if (macro.FirstOrDefault().Type != Contract.MacroLib.MacroType.SimpleMacro)
                    objMacrosConfigrationModel.SelectedPlybackOption = option.FirstOrDefault();
                else
                    objMacrosConfigrationModel.SelectedPlybackOption = objMacrosConfigrationModel.PlaybackOptions.Where(p => p.Id == (int)Playback.Loop).FirstOrDefault();
            }
            else if (objMacrosConfigrationModel.AvailableMacros.Count > 0)
            {
                objMacrosConfigrationModel.SelectedMacro = objMacrosConfigrationModel.AvailableMacros.FirstOrDefault();

                UpdateMacroPlaybackSettings(objMacrosConfigrationModel.SelectedMacro, objMacrosConfigrationModel.PlaybackOptions);

                // A simple macro is forced to the Loop option; other macros get the first playback
                // option.
                if (objMacrosConfigrationModel.SelectedMacro.Type == Contract.MacroLib.MacroType.SimpleMacro)
                    objMacrosConfigrationModel.SelectedPlybackOption = objMacrosConfigrationModel.PlaybackOptions.Where(p => p.Id == (int)Playback.Loop).FirstOrDefault();
                else
                    objMacrosConfigrationModel.SelectedPlybackOption = objMacrosConfigrationModel.PlaybackOptions[0];
            }

            GetSetObjIBaseModel = objMacrosConfigrationModel;
            // The snapshot is copied after all selections are made, so Don't Save restores this
            // loaded state.
            oldButtonActionBaseModel = objMacrosConfigrationModel.Copy();

            if (objMacrosConfigrationModel.SelectedMacro != null)
                ((MacrosConfigrationModel)GetSetObjIBaseModel).PropertyChanged += MacrosConfigurationModel_PropertyChanged;
        }

        #endregion
    }
}
