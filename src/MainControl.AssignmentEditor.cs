/*
 * Switches the button-assignment editor to match the function the user picks, fills it with the
 * focused button's stored assignment, and sets the turbo panel and the Save/Cancel buttons.
 * ButtonAssignmentSubList_SelectionChanged finds the focused button in the selected profile, packs
 * its assignment model into a pipe-delimited string, and passes it to DisplayUI. DisplayUI gets an
 * editor from ButtonAssignmentFactory and shows it. For keyboard and mouse functions it copies the
 * button's turbo values into local models that are bound to the turbo control, and it wires change
 * handlers that all run TurboModeControl_Checked to decide Save/Cancel. The mapping state sent to
 * _mappingStateClient is 1 on entry, drops to 0 while a keyboard editor is open, and returns to 1
 * on any global mouse click.
 */
using Gma.System.MouseKeyHook;
using Contract.MappingStateLib;
using Ixtelin.Synapse3.ButtonAssignment;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.SwitchProfile;
using Ixtelin.Synapse3.TurboMode;
using Ixtelin.Synapse3.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixtelin.Charlotte4.UI
{
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
	{
		/// <summary>
		/// Shows the editor for a function name (type) and its encoded assignment string. The
		/// keyboard tab label is turned into the upper-cased default function name, so both labels
		/// open the same editor.
		/// </summary>
		private void DisplayUI(string type, string assignment)
		{
            string tempType = "";
            // Both sides are upper-cased, so "keyboard" and "KEYBOARD" both match the resource
            // text; any other type passes through unchanged.
            if (type.ToUpper() == Application.Current.TryFindResource("topBarKeyboard").ToString().ToUpper() )
            {
                tempType = Application.Current.TryFindResource("Function_DEFAULT").ToString().ToUpper();
            }
            else
            {
                tempType = type; 
            }
            razerhypershift.Visibility = Visibility.Collapsed;
            // Runs before the keyboard branch below may create and subscribe a new global hook.
            RemoveHooks();
            // Every type starts with mapping state 1; only the keyboard branch lowers it to 0
            // later in this method.
            SetMappingState(true);

            ShowHideButtonActions(Visibility.Visible);

			// The factory is keyed by the normalised tempType. A null result means there is no
			// editor for that type, so the panel is blanked and all the work below is skipped.
			BtnAssignmentScreenInterface obj = ButtonAssignmentFactory.CreateandReturnObj(tempType);

			if (obj != null)
			{
				ButtonAssignmentContent.Content = obj;
                // Receives tempType rather than the raw type, so a keyboard tab selection loads as
                // the default function.
                UpdateAssignmentUI(tempType, assignment);
			}
			else
			{
				ButtonAssignmentContent.Content = "";
			}
			if (obj != null)
			{
				this.CheckInputAssignments(obj, assignment);
                // The placeholder instance is replaced by each group's FirstOrDefault result until
                // a group holding a focused button is found.
                ButtonModel tempButtonModel = new ButtonModel();
                foreach (ButtonGroup item in this.objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                {
                    tempButtonModel = item.ButtonList.Where((ButtonModel button) => button.IsFocused).FirstOrDefault<ButtonModel>();
                    if (tempButtonModel != null)
                    {
                        break;
                    }
                }
                // An exact type comparison: a subclass of KeyboardFunction would take the final
                // else branch and hide the turbo panel.
                if (obj.GetType() == typeof(KeyboardFunction))
				{
					// The global hook reports key presses and mouse clicks from outside this
					// control. Clicks go to GlobalHook_MouseClick, which sets the mapping state
					// back to 1.
					this.globalHook = Hook.GlobalEvents();
					this.globalHook.KeyDownExt += new EventHandler<KeyEventArgsExt>(this.GlobalHook_KeyDownExt);
                    this.globalHook.KeyUpExt += new EventHandler<KeyEventArgsExt>(this.GlobalHook_KeyUpExt);
                    this.globalHook.MouseClick += this.GlobalHook_MouseClick;
                    
                    // Sends mapping state 0 only after the hook is attached, and only for the
                    // keyboard editor.
                    SetMappingState(false);
                    this.TurboModeControl.Visibility = Visibility.Visible;
					// Missing keyboard turbo settings are created on the button model itself, so
					// the button keeps a default TurboModeModel afterwards.
					if (tempButtonModel.TurboModeKeyboard == null)
                    {
                        tempButtonModel.TurboModeKeyboard = new TurboModeModel();
                    }
                    // Values are copied into the reused local model rather than binding the
                    // button's own object. Edits in the turbo control therefore change
                    // objLocalKeyboardModel and not the button's TurboModeKeyboard.
                    objLocalKeyboardModel.IsEnabled = tempButtonModel.TurboModeKeyboard.IsEnabled;
                    objLocalKeyboardModel.TurboSpeed = tempButtonModel.TurboModeKeyboard.TurboSpeed;
                    TurboModeControl.DataContext = objLocalKeyboardModel;
                    // The old model gets a new TurboModeModel copied from the local values, so
                    // edits to the local model do not reach it. The live model, by contrast, holds
                    // the same local object that is bound to the turbo control.
                    KeyboardFunctionModel tempModel = (KeyboardFunctionModel)oldButtonActionBaseModel;
                    
                    
                    // The cast to KeyboardFunctionModel throws InvalidCastException if the old
                    // model holds another action type.
                    tempModel.TurboMode = new TurboModeModel();
                    tempModel.TurboMode.IsEnabled = objLocalKeyboardModel.IsEnabled;
                    tempModel.TurboMode.TurboSpeed = objLocalKeyboardModel.TurboSpeed;

                    KeyboardFunctionModel tempLiveModel = (KeyboardFunctionModel)GetSetObjIBaseModel;
                    // The live model and the turbo control share this object, so comparisons
                    // against the old model see the edited turbo values.
                    tempLiveModel.TurboMode = objLocalKeyboardModel;

                    if (ButtonAssignmentContent.Content.GetType() == typeof(KeyboardFunction))
                    {
                        // Each handler sends its event through TurboModeControl_Checked. Key
                        // releases, checkbox toggles, speed text and slider moves therefore all
                        // re-decide whether Save/Cancel are enabled.
                        GetKeyCodeControl().KeyUp += new KeyEventHandler(KeyCodeControl_KeyUp);
                        (TurboModeControl.FindName("chkEnableTurbo") as CheckBox).Checked += new RoutedEventHandler(this.TurboModeControl_Checked);
                        (TurboModeControl.FindName("chkEnableTurbo") as CheckBox).Unchecked += new RoutedEventHandler(this.TurboModeControl_Checked);
                        (TurboModeControl.FindName("txtTurboSpeed") as TextBox).TextChanged += new TextChangedEventHandler(this.TurboModeControl_TextChanged);
                        (TurboModeControl.FindName("singleTickSlider") as Slider).ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.TurboModeControl_ValueChanged);
                    }

                }
                else if (obj.GetType() == typeof(MouseFunction))
				{
					// The mouse branch adds no hook and does not change the mapping state, so it
					// stays at 1.
					this.TurboModeControl.Visibility = Visibility.Visible;

                    // Same pattern as the keyboard branch, but it reads the button's
                    // TurboModeMouse slot and fills objLocalMouseModel.
                    if (tempButtonModel.TurboModeMouse == null)
                    {
                        tempButtonModel.TurboModeMouse = new TurboModeModel();
                    }
                    objLocalMouseModel.IsEnabled = tempButtonModel.TurboModeMouse.IsEnabled;
                    objLocalMouseModel.TurboSpeed = tempButtonModel.TurboModeMouse.TurboSpeed;
                    TurboModeControl.DataContext = objLocalMouseModel;
                    
                    MouseFunctionModel tempFuncModel = (MouseFunctionModel)oldButtonActionBaseModel;
                    // The old mouse model gets its own copy of the turbo values, so later edits to
                    // the local model do not change it.
                    tempFuncModel.TurboMode = new TurboModeModel();
                    tempFuncModel.TurboMode.IsEnabled = objLocalMouseModel.IsEnabled;
                    tempFuncModel.TurboMode.TurboSpeed = objLocalMouseModel.TurboSpeed;

                    MouseFunctionModel tempLiveObj = (MouseFunctionModel)GetSetObjIBaseModel;
                    // The live mouse model shares objLocalMouseModel with the turbo control, so
                    // its TurboMode follows the user's edits.
                    tempLiveObj.TurboMode = objLocalMouseModel;


                    // Mouse editors get no KeyUp hookup, only the turbo control's checkbox, text
                    // and slider events.
                    if (ButtonAssignmentContent.Content.GetType() == typeof(MouseFunction))
                    {
                        (TurboModeControl.FindName("chkEnableTurbo") as CheckBox).Checked += new RoutedEventHandler(this.TurboModeControl_Checked);
                        (TurboModeControl.FindName("chkEnableTurbo") as CheckBox).Unchecked += new RoutedEventHandler(this.TurboModeControl_Checked);
                        (TurboModeControl.FindName("txtTurboSpeed") as TextBox).TextChanged += new TextChangedEventHandler(this.TurboModeControl_TextChanged);
                        (TurboModeControl.FindName("singleTickSlider") as Slider).ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.TurboModeControl_ValueChanged);
                    }

                }
                else
				{
					// Any editor other than keyboard or mouse hides the turbo panel and wires no
					// turbo handlers.
					this.TurboModeControl.Visibility = Visibility.Collapsed;
				}
				string tempString = string.Empty;
                // The button's stored assignment is normalised the same way as the incoming type.
                // A button stored under the keyboard label is therefore compared as the default
                // function.
                if (tempButtonModel.Assignment.ToUpper() == Application.Current.TryFindResource("topBarKeyboard").ToString().ToUpper())
                {
                    tempString = Application.Current.TryFindResource("Function_DEFAULT").ToString();
                }
                else
                {
                    tempString = tempButtonModel.Assignment;
                }
                // An upper-cased, case-insensitive comparison. For example, type "Keyboard" and a
                // stored assignment "keyboard" both become the default function name, so they
                // match and Save/Cancel start disabled because the editor is showing the button's
                // current function.
                if (tempType.ToUpper() == tempString.ToUpper())
				{
					DisableCancelSaveButton();
				}
			}
		}
		/// <summary>
		/// The null checks let this run even when the buttons have not been created.
		/// </summary>
		private void DisableCancelSaveButton()
		{
			if (this.btnSave != null)
			{
				this.btnSave.IsEnabled = false;
			}
			if (this.btnButtonAssignmentCancel != null)
			{
				this.btnButtonAssignmentCancel.IsEnabled = false;
			}
		}
		/// <summary>
		/// Slider moves reuse the Save/Cancel decision; null arguments are fine because
		/// TurboModeControl_Checked never reads them.
		/// </summary>
		private void TurboModeControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.TurboModeControl_Checked(null, null);
		}
		/// <summary>
		/// Typing in the speed box re-runs the same Save/Cancel decision.
		/// </summary>
		private void TurboModeControl_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.TurboModeControl_Checked(null, null);
		}
		/// <summary>
		/// With a keyboard editor, Save/Cancel are enabled unless key recording is selected and no
		/// rebind key is set yet. With a mouse editor they are always enabled. Any other content,
		/// or null content, leaves the buttons as they are.
		/// </summary>
		private void TurboModeControl_Checked(object sender, RoutedEventArgs e)
		{
			if (this.ButtonAssignmentContent.Content != null)
			{
				if (this.ButtonAssignmentContent.Content is KeyboardFunction)
				{
					// When GetSetObjIBaseModel is not a KeyboardFunctionModel, the ?. operator
					// yields null, which counts as empty. Example: recording selected and
					// RebindKeyTo "" gives disabled; recording selected and RebindKeyTo "A" gives
					// enabled; recording not selected always gives enabled.
					if (!this._keyboardFunctionCommon.IsKeyRecordingSelected() || !string.IsNullOrEmpty((this.GetSetObjIBaseModel as KeyboardFunctionModel)?.RebindKeyTo))
					{
						this.EnableCancelSaveButton();
						return;
					}
					this.DisableCancelSaveButton();
					return;
				}
				else
				{
					if (this.ButtonAssignmentContent.Content is MouseFunction)
					{
						this.EnableCancelSaveButton();
					}
				}
			}
		}
		/// <summary>
		/// A released key in the key code box may have just set the rebind key, so the Save/Cancel
		/// decision is run again.
		/// </summary>
		private void KeyCodeControl_KeyUp(object sender, KeyEventArgs e)
		{
			this.TurboModeControl_Checked(null, null);
		}
		/// <summary>
		/// Any mouse click seen by the global hook, inside or outside the window, sets the mapping
		/// state back to 1.
		/// </summary>
		private void GlobalHook_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SetMappingState(true);
		}

        /// <summary>
        /// Builds a new MappingState on each call. Convert.ToUInt32 maps true to 1 and false to 0,
        /// and the value is sent through _mappingStateClient.Set.
        /// </summary>
        private void SetMappingState(bool state)
        {
            Contract.MappingStateLib.MappingState newMappingState = new Contract.MappingStateLib.MappingState();
            newMappingState.State = Convert.ToUInt32(state);
            _mappingStateClient.Set(newMappingState);
        }
		/// <summary>
		/// Only the first added item is used. A change that only removes items does nothing, and
		/// the IsSelected sync at the end is skipped too.
		/// </summary>
		private void ButtonAssignmentSubList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems.Count > 0)
			{
				AssignmentFunctions selectedItem = e.AddedItems[0] as AssignmentFunctions;
				// The on-the-fly panel is hidden for every pick and shown again only for an
				// on-the-fly sensitivity assignment below.
				onthefly.Visibility = Visibility.Collapsed;
				// A case-sensitive comparison against the upper-cased resource, so a match needs
				// FunctionName to be stored in upper case.
				if (selectedItem.FunctionName == Application.Current.TryFindResource("Function_DEFAULT").ToString().ToUpper())
				{
					// The default branch reads the profile through the DataContext's
					// GetCharlotte4, not objCharlotte5VM. It opens the editor with the button's
					// DefaultValue instead of its current assignment.
					foreach (ButtonGroup item in ((Charlotte5VM)this.DataContext).GetCharlotte4.SelectedProfile.GetSetButtonGroup)
					{
						IEnumerable<ButtonModel> focusedButton = item.ButtonList.Where(P => P.IsFocused);
                        if (focusedButton.Count() > 0)
                        {
                            ButtonModel selectedButton = focusedButton.FirstOrDefault();
                            lastSelectedButtonModel = selectedButton;
                            DisplayUI(selectedItem.FunctionName, selectedButton.DefaultValue);
                            break;
                        }
					}
				}
				else
				{
					// For the first group with a focused button: when the picked function equals
					// the button's current assignment, the stored settings are packed into a
					// string to preload the editor; otherwise the editor opens with an empty
					// assignment.
					foreach (ButtonGroup item in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
					{
						IEnumerable<ButtonModel> focusedButton = item.ButtonList.Where(P => P.IsFocused);
						if (focusedButton.Count() > 0)
						{
                            lastSelectedButtonModel = focusedButton.FirstOrDefault();
							// A case-insensitive match between the picked function and the
							// button's current assignment.
							if (selectedItem.FunctionName.ToLower() == focusedButton.FirstOrDefault().Assignment.ToLower())
							{
								if (focusedButton.FirstOrDefault().ButtonAssignmentModel != null)
								{
                                    // This check compares case-sensitively and does not break. A
                                    // SensitivityModel then matches none of the later type checks,
                                    // so it reaches the final else, which passes the plain
                                    // AssignmentValue.
                                    if (focusedButton.FirstOrDefault().ButtonAssignmentModel.GetType() == typeof(SensitivityModel) && focusedButton.FirstOrDefault().AssignmentValue == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.ONTHEFLY))
									{
										onthefly.Visibility = Visibility.Visible;
									}
									if (focusedButton.FirstOrDefault().ButtonAssignmentModel.GetType() == typeof(SensitivityModel) && focusedButton.FirstOrDefault().AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.CUSTOM).ToUpper())
									{
										string assignString = focusedButton.FirstOrDefault().AssignmentValue;
										// The custom sensitivity string is value|XY flag|X|Y, for
										// example "<custom name>|True|800|1200", since
										// bool.ToString gives "True" or "False".
										assignString = assignString + "|" + ((SensitivityModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).Stage.IsXYSensitivityEnabled.ToString();
										assignString = assignString + "|" + ((SensitivityModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).Stage.XValue.ToString();
										assignString = assignString + "|" + ((SensitivityModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).Stage.YValue.ToString();
                                        DisplayUI(selectedItem.FunctionName, assignString);
										break;
									}
									if (focusedButton.FirstOrDefault().ButtonAssignmentModel.GetType() == typeof(MacrosConfigrationModel))
									{
										string assignString = focusedButton.FirstOrDefault().AssignmentValue;
										// The macro string is value|playback option Id|playback
										// option text|repeat count.
										assignString = assignString + "|" + ((MacrosConfigrationModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedPlybackOption.Id;
										assignString = assignString + "|" + ((MacrosConfigrationModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedPlybackOption.Option;
										assignString = assignString + "|" + ((MacrosConfigrationModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).RepeatCount.ToString();
                                        // Uses the button's Assignment as the type. It equals the
                                        // picked name apart from letter case, since they matched
                                        // above.
                                        DisplayUI(focusedButton.FirstOrDefault().Assignment, assignString);
										break;
									}
                                    else if (focusedButton.FirstOrDefault().ButtonAssignmentModel.GetType() == typeof(SwitchProfileModel))
                                    {
                                        string assignString = SwitchProfileHelper.GetAssignmentFromSwitchProfileButtonModel(focusedButton.FirstOrDefault());
                                        DisplayUI(focusedButton.FirstOrDefault().Assignment, assignString);
                                        break;
                                    }
                                    else if (focusedButton.FirstOrDefault().ButtonAssignmentModel.GetType() == typeof(InterdeviceModel))
                                    {
                                        // The interdevice string starts with product ID|edition
                                        // ID|option text, followed by a suffix chosen by the
                                        // option.
                                        String assignString = ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedDevice.Device.Product_ID.ToString();
                                        assignString = assignString + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedDevice.Device.Edition_ID.ToString();
                                        assignString = assignString + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedOption.Option;

                                        // Options are told apart by comparing them with localized
                                        // resource text. The sensitivity option appends the value,
                                        // plus XY flag|X|Y when the value is the custom name.
                                        if (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                                        {
                                            assignString = assignString + "|" + focusedButton.FirstOrDefault().AssignmentValue;
                                            if (focusedButton.FirstOrDefault().AssignmentValue.ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.CUSTOM).ToUpper())
                                            {
                                                assignString = assignString + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).ObjSensitivityModel.Stage.IsXYSensitivityEnabled.ToString();
                                                assignString = assignString + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).ObjSensitivityModel.Stage.XValue.ToString();
                                                assignString = assignString + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).ObjSensitivityModel.Stage.YValue.ToString();
                                            }
                                        }
                                        else if (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString())
                                        {
                                            // SwitchKeyMappingProfile appends
                                            // |SWITCHKEYMAP|profile Id, plus |LightPac Guid only
                                            // when a light pac is set and its Guid is not
                                            // Guid.Empty. The four navigation actions append
                                            // |KEYMAPNAVIGATION| and the value. Any other action
                                            // adds nothing.
                                            switch (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedProfileAction)
                                            {
                                                case InterDevice_ProfileNavigationAssignment.SwitchKeyMappingProfile:
                                                    {
                                                        if ((((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac != null) && (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac.Guid != Guid.Empty))
                                                        {
                                                            assignString = assignString + "|SWITCHKEYMAP|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedKeyMappingProfile.Id + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac.Guid;
                                                        }
                                                        else
                                                        {
                                                            assignString = assignString + "|SWITCHKEYMAP|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedKeyMappingProfile.Id;
                                                        }
                                                    }
                                                    break;

                                                case InterDevice_ProfileNavigationAssignment.NextKeyMappingProfile:
                                                case InterDevice_ProfileNavigationAssignment.PreviousKeyMappingProfile:
                                                case InterDevice_ProfileNavigationAssignment.FirstKeyMappingProfile:
                                                case InterDevice_ProfileNavigationAssignment.LastKeyMappingProfile:
                                                    assignString = assignString + "|KEYMAPNAVIGATION|" + focusedButton.FirstOrDefault().AssignmentValue;
                                                    break;
                                            }
                                        }
                                        else if (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString())
                                        {
                                            // Same layout for whole profiles: |SWITCHPROFILE| with
                                            // ProfileId and an optional light pac Guid, or
                                            // |PROFILENAVIGATION| with the value for the four
                                            // navigation actions.
                                            switch (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedProfileAction)
                                            {
                                                case InterDevice_ProfileNavigationAssignment.SwitchProfile:
                                                    {
                                                        if ((((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac != null) && (((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac.Guid != Guid.Empty))
                                                        {
                                                            assignString = assignString + "|SWITCHPROFILE|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedProfile.ProfileId + "|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedLightPac.Guid;
                                                        }
                                                        else
                                                        {
                                                            assignString = assignString + "|SWITCHPROFILE|" + ((InterdeviceModel)focusedButton.FirstOrDefault().ButtonAssignmentModel).SelectedProfile.ProfileId;
                                                        }
                                                    }
                                                    break;

                                                case InterDevice_ProfileNavigationAssignment.NextProfile:
                                                case InterDevice_ProfileNavigationAssignment.PreviousProfile:
                                                case InterDevice_ProfileNavigationAssignment.FirstProfile:
                                                case InterDevice_ProfileNavigationAssignment.LastProfile:
                                                    assignString = assignString + "|PROFILENAVIGATION|" + focusedButton.FirstOrDefault().AssignmentValue;
                                                    break;
                                            }
                                        }

                                        // Each interdevice option ends here, so an unmatched
                                        // option still opens the editor with just the first three
                                        // fields.
                                        DisplayUI(focusedButton.FirstOrDefault().Assignment, assignString);
                                        break;
                                    }
                                    else
									{
										// Assignment models not handled above pass their stored
										// value unchanged.
										DisplayUI(selectedItem.FunctionName, focusedButton.FirstOrDefault().AssignmentValue);
										break;
									} 
								}
								else
								{
									// A button without an assignment model also opens with its
									// plain AssignmentValue.
									DisplayUI(selectedItem.FunctionName, focusedButton.FirstOrDefault().AssignmentValue);
									break;
								} 
							}
							// Reached only when the picked function differs from the current
							// assignment, because every matching path breaks earlier.
							DisplayUI(selectedItem.FunctionName, string.Empty);
							break;
						}
					}
				}
                // Runs whether or not a focused button was found. It marks exactly the items whose
                // FunctionName equals the pick (case-sensitive) as selected and clears the rest.
                // It needs the sender to be a ListBox.
                foreach (AssignmentFunctions item in (sender as ListBox).Items)
                {
                    if (item.FunctionName == selectedItem.FunctionName)
                        item.IsSelected = true;
                    else
                        item.IsSelected = false;
                }
                
			}
		}
	}
}
