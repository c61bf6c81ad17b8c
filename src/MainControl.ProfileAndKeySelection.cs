/*
 * Reacts to property changes on the Charlotte4 model and keeps the profile UI and the
 * key-assignment panel in step with them. A change of SelectedProfile either rebuilds the profile
 * list, when the selection became null, or applies the new profile through the profile controller
 * client and reloads the controls of whichever tab is open. A change of ButtonActionName finds the
 * matching button in the selected profile and focuses it. It can first ask whether to save an
 * unsaved remapping, then selects the button's assignment function and passes a pipe-delimited
 * detail string to DisplayUI. Most UI work is marshalled through the Dispatcher and awaited, so
 * values read on the UI thread are ready before later steps use them.
 */
using Contract.Common;
using Contract.MappingState;
using Gma.System.MouseKeyHook;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Logging;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ProfileControl;
using Ixtelin.Synapse3.SaveRemappedButton;
using Ixtelin.Synapse3.SwitchProfile;
using Ixtelin.Synapse3.ViewModel;
using Synapse3.Macros.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;


namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Handles PropertyChanged from a Charlotte4 instance; the sender is cast to Charlotte4
        /// throughout, so any other sender type throws and ends up in the catch below. Because the
        /// method is async void, every exception is logged here instead of reaching the caller. The
        /// SelectedProfile and ButtonActionName checks are separate ifs rather than else-ifs, but a
        /// single event carries only one property name, so at most one branch runs per call.
        /// </summary>
        private async void GetCharlotte4_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Changes raised while IsFromMacro is set are ignored completely, for both the
                // profile and the button-action branches.
                if (!((Charlotte4)sender).IsFromMacro)
                {
                    if (e.PropertyName == "SelectedProfile")
                    {
                        // A selection change caused by removing a profile is skipped here, so none
                        // of the null-selection or apply-profile logic runs for it.
                        if (!((Charlotte4)sender).IsCallFromRemoveProfile) 
                        {
                            // A null selection means no profile is chosen. The profile combo box
                            // is made visible again in place of the rename text box and takes
                            // focus, then LoadProfiles rebuilds the list and reselects the
                            // device's active profile.
                            if (((Charlotte4)sender).SelectedProfile == null)
                            {
                                await Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    var window = Application.Current;
                                    var comboBox = window.MainWindow.FindElementByName<ComboBox>("cmbProfile");
                                    comboBox.Visibility = Visibility.Visible;
                                    var textBox = window.MainWindow.FindElementByName<TextBox>("txtEditProfile");
                                    textBox.Visibility = Visibility.Collapsed;

                                    comboBox.Focus();
                                }));
                                LoadProfiles();
                            }

                            // Work is done only when the chosen device profile differs from
                            // objCurrentSelectedProfile. Selecting the profile that is already
                            // applied therefore causes no controller call and no tab reload.
                            if (((Charlotte4)sender).SelectedProfile != null && objCurrentSelectedProfile != ((Charlotte4)sender).SelectedProfile.DeviceProfile)
                            {
                                Profile selectedProfile = new Profile();
                                selectedProfile.Device = UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
                                selectedProfile = ((Charlotte4)sender).SelectedProfile.DeviceProfile;
                                
                                // ActiveProfile is updated before the controller call below, so it
                                // holds the new selection whatever Set returns.
                                ApplicationSetting._instance.ActiveProfile = ((Charlotte4)sender).SelectedProfile.DeviceProfile;

                                // Changes that did not come from the UI are applied locally
                                // without calling Set. UI-driven changes need Set to return true;
                                // if it returns false, objCurrentSelectedProfile keeps its old
                                // value, so choosing the same profile again will retry.
                                if (!((Charlotte4)sender).IsCallFromUI || objProfileControllerClient.Set(selectedProfile))
                                {
                                    // Records the applied profile so the comparison above ignores
                                    // repeated notifications for it.
                                    objCurrentSelectedProfile = selectedProfile;
                                    var tabItemName = string.Empty;
                                    // The selected tab's Name is read on the UI thread. Awaiting
                                    // the dispatcher operation guarantees tabItemName is filled in
                                    // before the switch below reads it.
                                    await Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        TabItem selectedTab = (TabItem)tbPluginSubMenu.SelectedItem;
                                        tabItemName = selectedTab.Name;
                                    }));
                                    ApplicationSetting._instance.ActiveProfile = ((Charlotte4)sender).SelectedProfile.DeviceProfile;
                                    //Needs to copy the instance since the old one is just a reference of current buttonactionmodel
                                    getSetObjIBaseModel = oldButtonActionBaseModel.Copy();
                                    // For the open tab, its flag is cleared and the other three
                                    // tab flags are set, and only that tab's controls are
                                    // reloaded. A tab name not listed here changes no flags and
                                    // reloads nothing, but the margin and busy-animation step
                                    // after the switch still runs.
                                    switch (tabItemName)
                                        //Based on switch case ,load values will give results to customize, lighting, peformanse and display
                                    { 
                                        case "tabCustomize":
                                            {
                                                bCustomizeTab = false;
                                                bLightingTab = true;
                                                bPerformanceTab = true;
                                                bDisplayTab = true;

                                                // The customize tab rebuilds key mapping state and
                                                // panel visibility through
                                                // CustomizeScreenActionOnProfileChanged, run on the
                                                // UI thread.
                                                await Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    CustomizeScreenActionOnProfileChanged(sender);
                                                }));
                                                break;
                                            }
                                        case "tabLighting":
                                            {
                                                bCustomizeTab = true;
                                                bLightingTab = false;
                                                bPerformanceTab = true;
                                                bDisplayTab = true;

                                                await Dispatcher.BeginInvoke((Action)(() =>
                                               {
                                                   // The lighting controls reload for the new profile.
                                                   // Each handler is removed before it is added, which
                                                   // keeps repeated profile changes from stacking extra
                                                   // subscriptions on the dropdown.
                                                   BrightnessControl.OnLoad(hasLogoLighting);
                                                   objCharlotte5VM.SystemLightingVM.OnLoad();
                                                   LightingEffects.OnLoad();
                                                   profileDropdownLighting.ReloadProfiles -= ReloadProfiles;
                                                   profileDropdownLighting.ResetProfile -= ResetProfile;
                                                   profileDropdownLighting.ReloadProfiles += ReloadProfiles;
                                                   profileDropdownLighting.ResetProfile += ResetProfile;
                                               }));
                                                break;
                                            }
                                        case "tabPerformance":
                                            {
                                                bCustomizeTab = true;
                                                bLightingTab = true;
                                                bPerformanceTab = false;
                                                bDisplayTab = true;
                              
                                                await Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    // The performance controls reload using the
                                                    // plugged-in and battery models held by this
                                                    // control, followed by the refresh-rate and
                                                    // color-profile view models.
                                                    PerformanceCtl.OnLoad(_pluggedInPerformanceModel, _batteryPerformanceModel);
                                                    ScreenRefreshCtl.OnLoad();
                                                    objCharlotte5VM.MuxControlWithRefreshRateVM.OnLoad();
                                                    objCharlotte5VM.ColorProfileVM.OnLoad();
                                                    // Same remove-then-add pattern as the lighting tab,
                                                    // so ReloadProfiles and ResetProfile stay subscribed
                                                    // once on the performance dropdown.
                                                    profileDropdownPerformance.ReloadProfiles -= ReloadProfiles;
                                                    profileDropdownPerformance.ResetProfile -= ResetProfile;
                                                    profileDropdownPerformance.ReloadProfiles += ReloadProfiles;
                                                    profileDropdownPerformance.ResetProfile += ResetProfile;
                                                }));

                                                break;
                                            }
                                        case "tabDisplay":
                                            {
                                                bCustomizeTab = true;
                                                bLightingTab = true;
                                                bPerformanceTab = true;
                                                bDisplayTab = false;
                                             
                                                await Dispatcher.BeginInvoke((Action)(() =>
                                               {
                                                   // The display tab reloads game mode and color
                                                   // controls and re-wires its dropdown the same way as
                                                   // the other tabs.
                                                   GameModeCtl.OnLoad();
                                                   ColorCtl.OnLoad();
                                                   profileDropdownDisplay.ReloadProfiles -= ReloadProfiles;
                                                   profileDropdownDisplay.ResetProfile -= ResetProfile;
                                                   profileDropdownDisplay.ReloadProfiles += ReloadProfiles;
                                                   profileDropdownDisplay.ResetProfile += ResetProfile;
                                               }));

                                                break;
                                            }
                                    }

                                    // Once the tab reload finishes, the product cover grid is
                                    // reset to a zero margin on every tab except customize. On the
                                    // customize tab its position is computed from whether the
                                    // button list and button action panels are visible. The busy
                                    // animation is hidden in both cases.
                                    await Dispatcher.BeginInvoke((Action)(() =>
                                    {
                                        if (tabItemName != "tabCustomize")
                                        {
                                            Application.Current.MainWindow.FindElementByName<Grid>("bottomProductCover").Margin = new Thickness(0, 0, 0, 0);
                                        }
                                        else
                                        {
                                            UtilityFunctions.UpdateProductNamePosition(((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible);
                                        }

                                        customizeTabBusyAnimation.Visibility = Visibility.Hidden;
                                    }));
                                }
                            }
                        }
                    }
                    // A new ButtonActionName means the user picked a button to remap. The
                    // on-the-fly sensitivity control is collapsed first and is shown again below
                    // only when the picked button's assignment is a sensitivity adjust.
                    if (e.PropertyName == "ButtonActionName")
                    {
                        onthefly.Visibility = Visibility.Collapsed;
                        var buttonKey = ((Charlotte5VM)this.DataContext).GetCharlotte4.ButtonActionName;
                        // An empty name or "dummy" skips the lookup entirely, and the dummy
                        // button-list rectangle is then left as it is.
                        if (buttonKey != "" && buttonKey != "dummy")
                        {
                            // Scans every button group of the selected profile for a button whose
                            // ButtonKey equals the name. The break after a match ends only the
                            // scan of that group, so later groups are still scanned.
                            foreach (var objButtonGroup in ((Charlotte5VM)this.DataContext).GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                            {
                                foreach (var objButtonModel in objButtonGroup.ButtonList)
                                {
                                    if (objButtonModel.ButtonKey == buttonKey)
                                    {
                                        bool bCancel = false;
                                        // An unsaved edit is detected when the working model
                                        // getSetObjIBaseModel no longer compares equal to
                                        // oldButtonActionBaseModel. In that case the save dialog
                                        // is shown. Only a "Cancel" result stops the switch;
                                        // closing the dialog without a true result returns an
                                        // empty string and the new button is still loaded.
                                        if (getSetObjIBaseModel != null && !getSetObjIBaseModel.Compare(oldButtonActionBaseModel))
                                        {
                                            var saveResult = ShowSaveRemappedWindow();
                                            if (saveResult == "Cancel")
                                            {
                                                bCancel = true;
                                            }
                                        }
                                        // On cancel the newly picked button is not focused or
                                        // loaded, so the previous button and its edits stay in the
                                        // panel.
                                        if (bCancel)
                                        {
                                            break;
                                        }

                                        // Sets IsFocused on each button in
                                        // objCharlotte5VM.SelectedProfile so that only buttons
                                        // with the picked key are focused. ToList takes a snapshot
                                        // of each ButtonList to iterate over.
                                        foreach (var objProfileButtonGroup in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                                            objProfileButtonGroup.ButtonList.ToList().ForEach(c => { c.IsFocused = c.ButtonKey == objButtonModel.ButtonKey; });

                                        // The matched button is flagged directly as well, since it
                                        // was found in GetCharlotte4.SelectedProfile rather than
                                        // through the loop above.
                                        objButtonModel.IsFocused = true;
                                        // AssignmentBinding failures are swallowed so the function
                                        // list and detail display below are still filled in.
                                        try
                                        {
                                            Charlotte4CustomizeViewControl.AssignmentBinding();
                                        }
                                        catch (Exception ex)
                                        { }

                                        // The assignment list is bound to the button's own
                                        // function list, and the item matching the current
                                        // assignment is then marked selected. If several items
                                        // match, the last one assigned to SelectedItem wins.
                                        ButtonAssignmentFunctions.ItemsSource = objButtonModel.FunctionList;
                                        foreach (AssignmentFunctions item in ButtonAssignmentFunctions.Items)
                                        {
                                            // An exact, case-sensitive match of FunctionName
                                            // against the button's Assignment selects the item.
                                            if (item.FunctionName == (objButtonModel.Assignment))
                                            {
                                                item.IsSelected = true;
                                                ButtonAssignmentFunctions.SelectedItem = item;
                                            }
                                            else if (objButtonModel.Assignment.ToUpper() == Application.Current.TryFindResource("assignmentTypeKeyboard").ToString().ToUpper() && item.FunctionName.Replace(" ", "").ToUpper() == Application.Current.TryFindResource("DEFAULT").ToString().Replace(" ", "").ToUpper()) //for blank assignment
                                            {
                                                // A keyboard-type assignment with no key set is
                                                // shown by selecting the default function item. The
                                                // comparison ignores case and spaces, so an item
                                                // named "A B" matches a resource value "AB".
                                                item.IsSelected = true;
                                                ButtonAssignmentFunctions.SelectedItem = item;
                                            }
                                            else
                                            {
                                                item.IsSelected = false;
                                            }
                                        }

                                        // The assignment panel is opened only when it is hidden.
                                        // IsButtonActionVisible is set to true before
                                        // ShowHideButtonMapping is called, so the call receives
                                        // the panel's new state.
                                        if (!((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible)
                                        {
                                            ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible = true;
                                            UtilityFunctions.ShowHideButtonMapping(pnlButtonAssignments,
                                                                                    true,
                                                                                     ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible,
                                                                                     ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible,
                                                                                     null,
                                                                                     227
                                                                                 );
                                        }

                                        // The detail string passed to DisplayUI depends on the
                                        // exact runtime type of the assignment model, checked with
                                        // GetType() equality. A subclass of one of these models
                                        // therefore falls through to the plain AssignmentValue
                                        // branch.
                                        if (objButtonModel.ButtonAssignmentModel != null)
                                        {
                                            if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SensitivityModel) &&
                                                objButtonModel.AssignmentValue == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.SENSITIVITYADJUST))
                                            {
                                                // Only a sensitivity model whose value is the
                                                // localized sensitivity-adjust text shows the
                                                // on-the-fly control.
                                                onthefly.Visibility = Visibility.Visible;
                                            }
                                            else { onthefly.Visibility = Visibility.Collapsed; }


                                            if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SensitivityModel) &&
                                                objButtonModel.AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.SENSITIVITYSWITCHER).ToUpper())
                                            {
                                                // A sensitivity switcher is sent as value|XY
                                                // flag|X|Y. For example, with X 800, Y 400 and XY
                                                // enabled the string is
                                                // "<AssignmentValue>|True|800|400".
                                                var sensitivitydetails = objButtonModel.AssignmentValue;
                                                sensitivitydetails += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.IsXYSensitivityEnabled;
                                                sensitivitydetails += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.XValue;
                                                sensitivitydetails += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.YValue;

                                                DisplayUI(objButtonModel.Assignment, sensitivitydetails);
                                            }
                                            else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(MacrosConfigrationModel))
                                            {
                                                // A macro assignment is sent as value|playback
                                                // option Id|playback Option|RepeatCount, joined with
                                                // "|".
                                                var macrodetails = objButtonModel.AssignmentValue;

                                                macrodetails += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).SelectedPlybackOption.Id;
                                                macrodetails += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).SelectedPlybackOption.Option;
                                                macrodetails += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).RepeatCount;

                                                DisplayUI(objButtonModel.Assignment, macrodetails);
                                            }
                                            else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SwitchProfileModel))
                                            {
                                                // A switch-profile assignment gets its display
                                                // string from SwitchProfileHelper instead of being
                                                // built here.
                                                string displayString = SwitchProfileHelper.GetAssignmentFromSwitchProfileButtonModel(objButtonModel);

                                                DisplayUI(objButtonModel.Assignment, displayString);
                                            }
                                            else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(InterdeviceModel))
                                            {
                                                // An inter-device assignment starts as product
                                                // ID|edition ID|option. Further fields are appended
                                                // depending on the selected option and profile
                                                // action.
                                                var interdeviceInfo = ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedDevice.Device.Product_ID.ToString();
                                                interdeviceInfo += "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedDevice.Device.Edition_ID.ToString();
                                                interdeviceInfo += "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedOption.Option.ToString();

                                                // For the sensitivity option, the assignment value
                                                // is appended. When that value is the switcher, the
                                                // XY flag, X and Y of the inter-device sensitivity
                                                // stage follow, in the same order as the local
                                                // switcher string.
                                                if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                                                {
                                                    interdeviceInfo += "|" + objButtonModel.AssignmentValue;

                                                    if (objButtonModel.AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.SENSITIVITYSWITCHER).ToUpper())
                                                    {
                                                        interdeviceInfo += "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).ObjSensitivityModel.Stage.IsXYSensitivityEnabled;
                                                        interdeviceInfo += "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).ObjSensitivityModel.Stage.XValue;
                                                        interdeviceInfo += "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).ObjSensitivityModel.Stage.YValue;
                                                    }
                                                }
                                                else
                                                {
                                                    // For the switch-keymap option, a direct keymap
                                                    // change appends "|SWITCHKEYMAP|" and the keymap
                                                    // profile Id. The light pack Guid is added only when
                                                    // a light pack is set and its Guid is not
                                                    // Guid.Empty.
                                                    if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString())
                                                    {
                                                        switch (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedProfileAction)
                                                        {
                                                            case InterDevice_ProfileNavigationAssignment.KeyMapNavigation_On_ChangeProfile:
                                                                if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac != null)
                                                                {
                                                                    if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac.Guid != Guid.Empty)
                                                                    {
                                                                        interdeviceInfo += "|SWITCHKEYMAP|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedKeyMappingProfile.Id+"|"+((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac.Guid;
                                                                    }
                                                                    else
                                                                        interdeviceInfo += "|SWITCHKEYMAP|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedKeyMappingProfile.Id;
                                                                }
                                                                else
                                                                    interdeviceInfo += "|SWITCHKEYMAP|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedKeyMappingProfile.Id;
                                                                break;
                                                            case InterDevice_ProfileNavigationAssignment.SwitchKeyMapProfile_Next:
                                                            case InterDevice_ProfileNavigationAssignment.SwitchKeyMapProfile_Previous:
                                                            case InterDevice_ProfileNavigationAssignment.SwitchKeyMapProfile_StepThroughNext:
                                                            case InterDevice_ProfileNavigationAssignment.SwitchKeyMapProfile_StepThroughPrevious:
                                                                // The four keymap navigation actions append
                                                                // "|KEYMAPNAVIGATION|" and the assignment value
                                                                // instead of a profile Id. A profile action not
                                                                // listed in this switch appends nothing.
                                                                interdeviceInfo += "|KEYMAPNAVIGATION|" + objButtonModel.AssignmentValue;
                                                                break;
                                                        }
                                                    }
                                                    else if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString())
                                                    {
                                                        // The switch-profile option mirrors the keymap case.
                                                        // ChangeProfile appends "|SWITCHPROFILE|" and the
                                                        // ProfileId, plus a non-empty light pack Guid when
                                                        // one is set.
                                                        switch (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedProfileAction)
                                                        {
                                                            case InterDevice_ProfileNavigationAssignment.ChangeProfile:
                                                                if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac != null)
                                                                {
                                                                    if (((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac.Guid != Guid.Empty)
                                                                    {
                                                                        interdeviceInfo += "|SWITCHPROFILE|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedProfile.ProfileId + "|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedLightPac.Guid;
                                                                    }
                                                                    else
                                                                        interdeviceInfo += "|SWITCHPROFILE|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedProfile.ProfileId;
                                                                }
                                                                else
                                                                    interdeviceInfo += "|SWITCHPROFILE|" + ((InterdeviceModel)(objButtonModel.ButtonAssignmentModel)).SelectedProfile.ProfileId;
                                                                break;
                                                            case InterDevice_ProfileNavigationAssignment.Next://for change profile next and previous
                                                            case InterDevice_ProfileNavigationAssignment.Previous:
                                                            case InterDevice_ProfileNavigationAssignment.StepThroughNext:
                                                            case InterDevice_ProfileNavigationAssignment.StepThroughPrevious:
                                                                // Next, previous and step-through actions append
                                                                // "|PROFILENAVIGATION|" and the assignment value.
                                                                interdeviceInfo += "|PROFILENAVIGATION|" + objButtonModel.AssignmentValue;
                                                                break;
                                                        }
                                                    }
                                                }
                                                DisplayUI(objButtonModel.Assignment, interdeviceInfo);
                                            }
                                            else
                                            {
                                                // Any other assignment model type shows just its
                                                // assignment value.
                                                DisplayUI(objButtonModel.Assignment, objButtonModel.AssignmentValue);
                                            }

                                        }
                                        else
                                        {
                                            // Buttons with no assignment model are shown by
                                            // assignment name and value alone.
                                            DisplayUI(objButtonModel.Assignment, objButtonModel.AssignmentValue);
                                        }

                                        break;
                                    }
                                }
                            }
                            // The dummy rectangle is collapsed for any non-empty, non-dummy key,
                            // even if no button matched it.
                            this.rectDummyButtonList.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text; the handler itself does not rethrow.
                RzLogger.WriteLine("Exception:" + ex);
            }
        }

        /// <summary>
        /// Refreshes the customize tab after a profile switch and runs on the UI thread from the
        /// dispatcher call above. It reloads the key mapping list and key status for the current
        /// device, clears button focus, rebinds assignments and sets the top view image on the
        /// first group. It then closes the button list and assignment panels and reloads gaming
        /// mode and function key controls. The sender argument is not read.
        /// </summary>
        private void CustomizeScreenActionOnProfileChanged(object sender)
        {
            try
            {
                // The key mapping list is fetched again by the current device's handle, so it
                // reflects the newly applied profile before key status is loaded.
                objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);

                // Adding possibility to load dual mode dummy keys all the time
                if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
                {
                    // The dual-mode flag of the selected profile decides whether LoadKeysStatus
                    // loads the dual-mode key set.
                    LoadKeysStatus(true);
                }
                else
                {
                    LoadKeysStatus(false);
                }

                // Focus is cleared from every button, so no button stays highlighted from the
                // previous profile.
                foreach (var objProfileButtonGroup in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                    objProfileButtonGroup.ButtonList.ToList().ForEach(c => { c.IsFocused = false; });

                // As in the button-action path, a failing AssignmentBinding is ignored so the rest
                // of the refresh continues.
                try
                {
                    Charlotte4CustomizeViewControl.AssignmentBinding();
                }
                catch (Exception ex)
                { }


                // The top view image is put on the first button group. If that group cannot be
                // read, the exception is caught and logged below, which also skips the panel and
                // control reloads that follow.
                objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup[0].GroupImage = topViewImage;

                // Each open panel is closed by first clearing its visibility flag and then calling
                // ShowHideButtonMapping, so the call sees the panel's new, closed state.
                if (((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible)
                {
                    ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible = false;
                    UtilityFunctions.ShowHideButtonMapping(pnlButtonListing,
                                                            false,
                                                             ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible,
                                                             ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible);
                }
                if (((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible)
                {
                    ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible = false;
                    UtilityFunctions.ShowHideButtonMapping(pnlButtonAssignments,
                                                            false,
                                                             ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible,
                                                             ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible);
                }

                // Gaming mode and function key controls reload last, after the panels are closed.
                GamingModeControl.OnLoad();
                FunctionKeyControl.OnLoad();

            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("Exception:" + ex);
            }
        }

        /// <summary>
        /// Hovering the help button opens its tooltip to the right of the button.
        /// </summary>
        private void helpbtn_MouseEnter(object sender, MouseEventArgs e)
        {
            helpbtn_toolTip.IsOpen = true;
            helpbtn_toolTip.PlacementTarget = helpbtn;
            helpbtn_toolTip.Placement = PlacementMode.Right;
        }

        private void helpbtn_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the help button closes the tooltip.
            helpbtn_toolTip.IsOpen = false;
        }

        private void helpbtn_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the mouse on the help button opens the tooltip again, with the same
            // placement as on hover.
            helpbtn_toolTip.IsOpen = true;
            helpbtn_toolTip.PlacementTarget = helpbtn;
            helpbtn_toolTip.Placement = PlacementMode.Right;
        }

       

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Shows the save-remapped dialog modally over the main window and returns its outcome. The
        /// overlay border, when it exists, is shown behind the dialog and collapsed again
        /// afterwards. The result comes from SaveRemappedResult only when ShowDialog returns true;
        /// otherwise the method returns an empty string, which the caller does not treat as a
        /// cancel.
        /// </summary>
        private string ShowSaveRemappedWindow()
        {
            string retVal = string.Empty;
            // FindName returns null when the main window has no element by that name, so both
            // overlay steps are guarded.
            Border profilesOverlay = (Border)(System.Windows.Application.Current.MainWindow.FindName("profilesOverlayBorder"));
            if (profilesOverlay != null)
            {
                profilesOverlay.Visibility = Visibility.Visible;
            }
            Ixtelin.Synapse3.SaveRemappedButton.MainWindow objSaveRemapped = new Ixtelin.Synapse3.SaveRemappedButton.MainWindow();
            // Setting Owner ties the modal dialog to the main window.
            objSaveRemapped.Owner = System.Windows.Application.Current.MainWindow;
            if (objSaveRemapped.ShowDialog() == true)
            {
                retVal = SaveRemappedResult(objSaveRemapped);
            }
            if (profilesOverlay != null)
            {
                profilesOverlay.Visibility = Visibility.Collapsed;
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds the profile list for the current device and reselects its active profile; in
        /// basic mode it does nothing. Collection changes and dropdown updates go through
        /// Dispatcher.Invoke, which blocks until the UI thread has run them, while the controller
        /// calls run on the calling thread.
        /// </summary>
        private void LoadProfiles()
        {
            if (!ApplicationSetting.GetApplicationSettingInstance().IsBasicMode)
            {
                var currentDevice = ApplicationSetting.GetApplicationSettingInstance().CurrentDevice;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    objCharlotte5VM.GetProfileList.Clear();
                }));

                // All profiles and the active profile are both fetched by the current device's
                // handle, and the active one is matched by ProfileId.
                objProfileList = objProfileControllerClient.GetProfilesByDeviceHandle(currentDevice.Handle);
                var objActiveDeviceProfile = objProfileControllerClient.GetActiveProfileByDeviceHandle(currentDevice.Handle);
                foreach (var objProfile in objProfileList)
                {
                    // Each device profile is wrapped with its name as ProfileNameLocal, which the
                    // profile dropdowns display and which the sort below uses.
                    var objCharlotte4Profile = new Charlotte4Profile() { DeviceProfile = objProfile, ProfileNameLocal = objProfile.Name };
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            objCharlotte5VM.GetCharlotte4.GetProfileList.Add(objCharlotte4Profile);
                        }));
                    if (objProfile.ProfileId == objActiveDeviceProfile.ProfileId)
                    {
                        // objCurrentSelectedProfile is set before SelectedProfile. If the
                        // assignment raises the change handler, its comparison then finds nothing
                        // new and skips the Set call and the tab reload.
                        objCurrentSelectedProfile = objCharlotte4Profile.DeviceProfile;
                        objCharlotte5VM.GetCharlotte4.SelectedProfile = objCharlotte4Profile;

                        // Each profile dropdown that exists is given the active profile's name.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            if(custProfile != null)
                            {
                                custProfile.SetProfile(objCharlotte4Profile.ProfileNameLocal);
                            }
                            if(profileDropdownLighting != null)
                            {
                                profileDropdownLighting.SetProfile(objCharlotte4Profile.ProfileNameLocal);
                            }
                            if(profileDropdownDisplay != null)
                            {
                                profileDropdownDisplay.SetProfile(objCharlotte4Profile.ProfileNameLocal);
                            }
                            if(profileDropdownPerformance != null)
                            {
                                profileDropdownPerformance.SetProfile(objCharlotte4Profile.ProfileNameLocal);
                            }
                        }));
                    }
                }

                //Sorts the list in ascending order if any profile is added from the dropdown.
                objCharlotte5VM.GetProfileList = new ObservableCollection<Charlotte4Profile>(objCharlotte5VM.GetCharlotte4.GetProfileList.OrderBy(o => o.ProfileNameLocal));
            }
        }

        /// <summary>
        /// Detaches this control's key and mouse handlers from the global hook before disposing it,
        /// so no further hook events reach them. Nothing is done when no hook was created.
        /// </summary>
        private void RemoveHooks()
        {
            if (globalHook != null)
            {
                globalHook.KeyDownExt -= GlobalHook_KeyDownExt;
                globalHook.KeyUpExt -= GlobalHook_KeyUpExt;
                globalHook.MouseClick -= GlobalHook_MouseClick;
                globalHook.Dispose();
            }
        }
    }

}
