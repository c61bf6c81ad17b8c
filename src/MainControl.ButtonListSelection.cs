/*
 * Updates the customisation view when a button in the button list is pressed. It refreshes focus
 * and the function list, then builds a "|"-joined assignment string from the button's model and
 * passes it to DisplayUI. CheckInputAssignments looks at which assignment screen is shown and
 * enables or disables Cancel/Save for it. For text and launch-program screens it also subscribes
 * PropertyChanged handlers that re-check the buttons as the model is edited. These methods share
 * state on the partial class: the edited model (getSetObjIBaseModel / GetSetObjIBaseModel), its
 * snapshot oldButtonActionBaseModel, and lastSelectedButtonModel. A wheel handler scrolls the list
 * by the raw wheel delta.
 */
using Ixtelin.Synapse3.ButtonAssignment;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.SwitchProfile;
using Ixtelin.Synapse3.TurboMode;
using Ixtelin.Synapse3.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;
using Ixtelin.Synapse3.Model;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Get button assignment function on ListBox is selected
        /// this method is a place where the UI get updated when a button on the upper interface is seletced
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void listBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            //check to prevent showing input assignment with same label value #SYNPRISUP-2423
            if (getSetObjIBaseModel != null && !getSetObjIBaseModel.Compare(oldButtonActionBaseModel))
            {
                // When the model being edited no longer matches its snapshot, the save-remap
                // prompt is shown and the whole selection change is abandoned. Nothing below runs,
                // so the unsaved edit is not replaced by another button's assignment.
                ShowSaveRemappedWindow();
                return;
            }

            // The function list loses its selected item before its ItemsSource is replaced below.
            ButtonAssignmentFunctions.SelectedItem = null;
            // The pressed ListBoxItem carries its ButtonModel as DataContext; the cast throws if
            // the handler is attached to anything other than a ListBoxItem.
            ButtonModel objButtonModel = (ButtonModel)((ListBoxItem)sender).DataContext;

            if (objButtonModel != null)
            {
                ApplicationSetting._instance.ButtonAction = objButtonModel.ButtonKey;
                // Clears IsFocused on every button of every group in the selected profile, so only
                // the pressed button is marked focused afterwards.
                foreach (var item in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                {
                    item.ButtonList.ToList().ForEach(c => c.IsFocused = false);
                }
                objButtonModel.IsFocused = true;
                lastSelectedButtonModel = objButtonModel;
                try
                {
                    // Any exception from AssignmentBinding is caught and ignored, so the top-view
                    // flag, function list and panel updates below still run.
                    Charlotte4CustomizeViewControl.AssignmentBinding();
                }
                catch (Exception)
                {
                    
                }
                ((Charlotte5VM)this.DataContext).GetCharlotte4.SelectedProfile.IsTopViewActive = true;
                ButtonAssignmentFunctions.ItemsSource = objButtonModel.FunctionList;

                string strButtonAction = "";
                // Keyboard assignments are matched against the upper-cased DEFAULT function name
                // rather than the stored assignment. The comparison with the keyboard resource
                // ignores case because both sides are upper-cased. Any other assignment is used as
                // stored.
                if (objButtonModel.Assignment.ToUpper() == Application.Current.TryFindResource("assignmentTypeKeyboard").ToString().ToUpper())
                {
                    strButtonAction = Application.Current.TryFindResource("Function_DEFAULT").ToString().ToUpper();
                }
                else
                {
                    strButtonAction = objButtonModel.Assignment;
                }

                foreach (AssignmentFunctions item in objButtonModel.FunctionList)
                {
                    // This name test is case-sensitive. Every function whose name equals
                    // strButtonAction is selected and all others are cleared, so the list shows
                    // only this button's choice (or nothing if no name matches).
                    if (item.FunctionName == strButtonAction)
                        item.IsSelected = true;
                    else
                        item.IsSelected = false;
                }
            }
            // The button-action panel is revealed only when it is hidden. The call passes the
            // current list and action visibility flags through to ShowHideButtonMapping.
            if (!((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible)
            {
                ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible = true;
                UtilityFunctions.ShowHideButtonMapping(pnlButtonAssignments, true, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)this.DataContext).GetCharlotte4.IsButtonActionVisible, null, 227);
            }
            

            // From here the value handed to DisplayUI is built. For sensitivity, macro,
            // switch-profile and inter-device models, extra fields are joined after the stored
            // value with "|". Any other model, or none, uses AssignmentValue unchanged.
            if (objButtonModel.ButtonAssignmentModel != null)
            {
                // The on-the-fly panel is shown only for a SensitivityModel whose value equals the
                // localized OnTheFly text exactly. The Default test below instead ignores case.
                if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SensitivityModel) && objButtonModel.AssignmentValue == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.OnTheFly))
                {
                    onthefly.Visibility = Visibility.Visible;
                }
                else
                {
                    onthefly.Visibility = Visibility.Collapsed;
                }

                if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SensitivityModel) && objButtonModel.AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Default).ToUpper())
                {
                    string strAssignmentValue = objButtonModel.AssignmentValue;
                    // For a default sensitivity, adds the XY flag and both stage values. Example:
                    // value "Default", XY enabled, X 800, Y 1600 gives "Default|True|800|1600",
                    // since bool.ToString yields "True".
                    strAssignmentValue += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.IsXYSensitivityEnabled.ToString();
                    strAssignmentValue += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.XValue.ToString();
                    strAssignmentValue += "|" + ((SensitivityModel)objButtonModel.ButtonAssignmentModel).Stage.YValue.ToString();
                    DisplayUI(objButtonModel.Assignment, strAssignmentValue);
                }
                else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(MacrosConfigrationModel))
                {
                    string strAssignmentValue = objButtonModel.AssignmentValue;
                    // Macro string is value|playback Id|playback Option|RepeatCount. Example:
                    // value "M", Id 1, Option "X", RepeatCount 3 gives "M|1|X|3".
                    strAssignmentValue += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).SelectedPlybackOption.Id;
                    strAssignmentValue += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).SelectedPlybackOption.Option;
                    strAssignmentValue += "|" + ((MacrosConfigrationModel)objButtonModel.ButtonAssignmentModel).RepeatCount.ToString();
                    DisplayUI(objButtonModel.Assignment,strAssignmentValue);
                    
                }
                else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(SwitchProfileModel))
                {
                    // Switch-profile strings are produced by SwitchProfileHelper from the whole
                    // button model rather than built here.
                    String strAssignmentValue = SwitchProfileHelper.GetAssignmentFromSwitchProfileButtonModel(objButtonModel);
                    DisplayUI(objButtonModel.Assignment, strAssignmentValue);
                }
                else if (objButtonModel.ButtonAssignmentModel.GetType() == typeof(InterdeviceModel))
                {
                    // Inter-device strings start with the target device's Product_ID, Edition_ID
                    // and the chosen option, then add a suffix that depends on the option.
                    string strAssignmentValue = ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedDevice.Device.Product_ID.ToString();
                    strAssignmentValue += "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedDevice.Device.Edition_ID.ToString();
                    strAssignmentValue += "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedOption.Option;

                    // For the sensitivity option, the button's value is appended; a Default value
                    // also gets the XY flag and X/Y values from the nested sensitivity model,
                    // mirroring the plain sensitivity case above.
                    if (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                    {
                        strAssignmentValue += "|" + objButtonModel.AssignmentValue;
                        if (objButtonModel.AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Default).ToUpper())
                        {
                            strAssignmentValue += "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).ObjSensitivityModel.Stage.IsXYSensitivityEnabled.ToString();
                            strAssignmentValue += "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).ObjSensitivityModel.Stage.XValue.ToString();
                            strAssignmentValue += "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).ObjSensitivityModel.Stage.YValue.ToString();
                        }
                    }
                    else if (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString())
                    {
                        // For the switch-keymap option, a direct switch appends the keymap profile
                        // Id, plus the light pac Guid when one is chosen and its Guid is not
                        // empty. The four navigation actions append the button's value under
                        // KEYMAPNAVIGATION instead. Any other action adds no suffix.
                        switch (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedProfileAction)
                        {
                            case InterDevice_ProfileNavigationAssignment.SwitchKeymapProfileLightingPac:
                                if (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac != null && ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac.Guid != System.Guid.Empty)
                                    strAssignmentValue += "|SWITCHKEYMAP|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedKeyMappingProfile.Id+"|"+((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac.Guid;
                                else
                                    strAssignmentValue += "|SWITCHKEYMAP|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedKeyMappingProfile.Id;
                                break;
                            case InterDevice_ProfileNavigationAssignment.KeyMappingProfileDecrement:
                            case InterDevice_ProfileNavigationAssignment.KeyMappingProfileIncrement:
                            case InterDevice_ProfileNavigationAssignment.KeyMappingProfileSetOnlyToKeyMappingProfile:
                            case InterDevice_ProfileNavigationAssignment.KeyMappingProfileToggleBetweenTwoKeyMappingProfiles:
                                strAssignmentValue += "|KEYMAPNAVIGATION|" + objButtonModel.AssignmentValue;
                                break;
                        }
                    }
                    else if (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString())
                    {
                        // For the switch-profile option, the same pattern applies using the target
                        // ProfileId and the PROFILENAVIGATION tag. Other actions again add no
                        // suffix.
                        switch (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedProfileAction)
                        {
                            case InterDevice_ProfileNavigationAssignment.ProfileSwitchProfileAndKeymappingProfile:
                                if (((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac != null && ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac.Guid != System.Guid.Empty)
                                    strAssignmentValue += "|SWITCHPROFILE|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedProfile.ProfileId + "|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedLightPac.Guid;
                                else
                                    strAssignmentValue += "|SWITCHPROFILE|" + ((InterdeviceModel)objButtonModel.ButtonAssignmentModel).SelectedProfile.ProfileId ;
                                break;
                            case InterDevice_ProfileNavigationAssignment.ProfileDecrement:
                            case InterDevice_ProfileNavigationAssignment.ProfileIncrement:
                            case InterDevice_ProfileNavigationAssignment.ProfileToggleBetweenTwoProfiles:
                            case InterDevice_ProfileNavigationAssignment.ProfileSetOnlyToProfile:
                                strAssignmentValue += "|PROFILENAVIGATION|" + objButtonModel.AssignmentValue;
                                break;
                        }
                    }
                    // Example: product 10, edition 1, option text O, direct keymap switch to
                    // profile 5 with no light pac gives "10|1|O|SWITCHKEYMAP|5".
                    DisplayUI(objButtonModel.Assignment, strAssignmentValue);
                }
                else
                {
                    DisplayUI( objButtonModel.Assignment , objButtonModel.AssignmentValue);
                }
            }
            else
            {
                DisplayUI(objButtonModel.Assignment, objButtonModel.AssignmentValue);
            }
        }

        /// <summary>
        /// Collapses both configure buttons, then re-shows only the one that belongs to the given
        /// screen. An empty assignment means nothing is assigned yet. In that case Cancel/Save are
        /// enabled only when the model offers something to pick; a non-empty assignment enables
        /// them. A screen type not matched by any branch disables them.
        /// </summary>
        private void CheckInputAssignments(BtnAssignmentScreenInterface ObjInterface, string assignment)
        {
            configureLightpacs.Visibility = Visibility.Collapsed;
            configureMacros.Visibility = Visibility.Collapsed;

            // Default, Hypershift and Disable screens need no further input, so Cancel/Save are
            // always enabled for them. These tests use "is", so subclasses match too.
            if ((ObjInterface is DefaultButtonAssignment) || (ObjInterface is HypershiftControl) || (ObjInterface is DisableControl))
            {
                EnableCancelSaveButton();
            }

            else if (ObjInterface is Ixtelin.Synapse3.ButtonAssignment.MouseFunction)
            {
                if (assignment == string.Empty)
                {
                    // Example: an empty assignment with 0 mouse functions disables Cancel/Save,
                    // while 3 available functions enables them. The next three branches follow the
                    // same rule with their own lists.
                    if (((MouseFunctionModel)this.GetSetObjIBaseModel).Functions.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface is Ixtelin.Synapse3.ButtonAssignment.MultiMedia)
            {
                if (assignment == string.Empty)
                {
                    if (((MultimediaModel)this.GetSetObjIBaseModel).MultimediaFunctions.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface is Ixtelin.Synapse3.ButtonAssignment.Windows8Charms)
            {
                if (assignment == string.Empty)
                {
                    if (((Windows8CharmsModel)this.GetSetObjIBaseModel).CharmsList.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface is Ixtelin.Synapse3.ButtonAssignment.WindowsShortCuts)
            {
                if (assignment == string.Empty)
                {
                    if (((WindowsShortcutsModel)this.GetSetObjIBaseModel).ShortcutsList.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.KeyboardFunction))
            {
                // The keyboard screen has no list to pick from, so an empty assignment always
                // disables Cancel/Save.
                if (assignment == string.Empty)
                {

                    DisableCancelSaveButton();
                }
                else
                {
                    EnableCancelSaveButton();
                }
                //focus on key code
                Keyboard.Focus((KeyboardFunction)this.ButtonAssignmentContent.Content);
                ((KeyboardFunction)this.ButtonAssignmentContent.Content).SetFocus();
                // Both keyboard focus and the logical focus within the StackPanel's focus scope
                // are set to the key-code control, so key presses reach it.
                Keyboard.Focus(GetKeyCodeControl());
                FocusManager.SetFocusedElement((StackPanel)((KeyboardFunction)UtilityFunctions.FindVisualChild<ContentPresenter>(this.ButtonAssignmentContent).Content).Content, GetKeyCodeControl());
                //reset focus

                    foreach (ButtonGroup item in ButtonAssignmentList.Items)
                    {
                        // Walks each group's inner ListBox and gives focus to every button whose
                        // assignment is the keyboard function. When several buttons match, the
                        // last one visited keeps focus.
                        var groupListBox = UtilityFunctions.FindVisualChild<ListBox>(ButtonAssignmentList.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem);

                        foreach (ButtonModel buttonModel in groupListBox.Items)
                        {
                            ListBoxItem itemButton = groupListBox.ItemContainerGenerator.ContainerFromItem(buttonModel) as ListBoxItem;


                            if (((ButtonModel)itemButton.Content).Assignment == UtilityFunctions.GetStringValue(AssignmentType.KeyboardFunction))
                            {
                                itemButton.Focus();
                                Keyboard.Focus(itemButton);
                                FocusManager.SetFocusedElement(groupListBox, itemButton);
                            }
                        }
                    }

            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.AssignMacro))
            {
                // The macro screen shows its configure button. Cancel/Save stay disabled for an
                // empty assignment only while no macros exist.
                configureMacros.Visibility = Visibility.Visible;
                if (assignment == string.Empty)
                {
                    if (((MacrosConfigrationModel)this.GetSetObjIBaseModel).AvailableMacros.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.SwitchProfile))
            {
                if (assignment == string.Empty)
                {
                    // Cancel/Save are also disabled when no profile exists or
                    // SelectedProfileAction holds -1.
                    if (((SwitchProfileModel)this.GetSetObjIBaseModel).AllProfiles.Count == 0 || (int)((SwitchProfileModel)this.GetSetObjIBaseModel).SelectedProfileAction == -1)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.SwitchLighting))
            {
                // The lighting screen shows its lightpac configure button and is disabled only
                // when no lightpacs exist.
                configureLightpacs.Visibility = Visibility.Visible;
                if (assignment == string.Empty)
                {
                    if (((SwitchLightingModel)this.GetSetObjIBaseModel).AllLightpacs.Count == 0)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.InterDevice))
            {
                if (assignment == string.Empty)
                {
                    // Inter-device is disabled when no devices are connected or
                    // SelectedProfileAction holds -1.
                    if (((InterdeviceModel)this.GetSetObjIBaseModel).ConnectedDevices.Count == 0 || (int)((InterdeviceModel)this.GetSetObjIBaseModel).SelectedProfileAction == -1)
                        DisableCancelSaveButton();
                    else
                        EnableCancelSaveButton();
                }
                else
                    EnableCancelSaveButton();
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.LaunchProgram))
            {
                // For an empty assignment, the handler is subscribed so Cancel/Save are
                // re-evaluated as the program path, website or their flags change. The screen
                // starts disabled.
                if (assignment == string.Empty)
                {
                    ((LaunchProgramsModel)this.GetSetObjIBaseModel).PropertyChanged += LaunchProgramsModel_PropertyChanged;
                    DisableCancelSaveButton();

                }
                else
                {
                    ((LaunchProgramsModel)this.GetSetObjIBaseModel).PropertyChanged += LaunchProgramsModel_PropertyChanged;
                    // With an existing assignment the same handler is subscribed, but the screen
                    // starts enabled.
                    EnableCancelSaveButton();
                }
            }
            else if (ObjInterface.GetType() == typeof(Ixtelin.Synapse3.ButtonAssignment.TextFunction))
            {
                // Text screens follow the same pattern: subscribe so later edits re-check
                // TextValue, starting disabled or enabled by the assignment.
                if (assignment == string.Empty)
                {
                    ((TextFunctionModel)this.GetSetObjIBaseModel).PropertyChanged += this.TextFunction_PropertyChanged;
                    DisableCancelSaveButton();

                }
                else
                {
                    ((TextFunctionModel)this.GetSetObjIBaseModel).PropertyChanged += this.TextFunction_PropertyChanged;
                    EnableCancelSaveButton();
                }
            }
            else
                DisableCancelSaveButton();

        }

        private void TextFunction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Cancel/Save stay enabled only while the text is non-empty; a null sender or text
            // disables them.
            if (!string.IsNullOrEmpty((sender as TextFunctionModel)?.TextValue))
                EnableCancelSaveButton();
            else
                DisableCancelSaveButton();
        }

        void LaunchProgramsModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Because && binds tighter than ||, this reads (program path set and program mode) or
            // (website mode and address set). Example: website mode with an empty address disables
            // Cancel/Save even if a program path is filled in.
            if (!string.IsNullOrEmpty((sender as LaunchProgramsModel)?.ProgramPath) && (sender as LaunchProgramsModel).SelectedProgram
                || ((sender as LaunchProgramsModel).SelectedWebsite && !string.IsNullOrEmpty((sender as LaunchProgramsModel)?.SiteAddress)))
                EnableCancelSaveButton();
            else
                DisableCancelSaveButton();
        }

        void SensitivityModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of SelectedType reacts. Any type change enables Cancel/Save, and the
            // on-the-fly panel is shown only when the new type is the localized OnTheFly text.
            if (e.PropertyName == "SelectedType")
            {
                EnableCancelSaveButton();
                if (((SensitivityModel)this.GetSetObjIBaseModel).SelectedType.Type == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.OnTheFly))
                {
                    onthefly.Visibility = Visibility.Visible;
                }
                else
                {
                    onthefly.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void listScroller_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            // Scrolls by the wheel delta directly, which is 120 per notch on a standard wheel.
            // Example: one notch down (Delta -120) moves the offset from 300 to 420.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            // Marking the event handled stops the default wheel scrolling, so the movement is not
            // applied twice.
            e.Handled = true;
        }
    }
}
