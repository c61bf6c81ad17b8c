/*
 * Saves the action chosen in the assignment editor onto the button that currently has focus, and
 * stores it through the mapping client. The code finds the focused ButtonModel, looks up its
 * stored Mapping by HID id and page, and builds a new Mapping whose group is chosen from the
 * runtime type of getSetObjIBaseModel. Each branch also updates the button's display fields. The
 * mapping is then sent with objMappingClient.Set and objKeyMappingList is reloaded, followed by
 * extra HyperShift-layer fixes outside dual mode and a refresh of key status. Shared fields carry
 * state between calls: the captured key fields, oldButtonActionBaseModel as the saved baseline,
 * and the cached mapping lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ButtonAssignment;
using Ixtelin.Synapse3.SystemGameModeControl;
using Contract.MappingsLib;
using Ixtelin.Synapse3.SystemColorProfileControl;
using System.IO;

namespace Ixtelin.Charlotte4.UI
{
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {

        /// <summary>
        /// Commits the pending assignment for the focused button. It returns early without saving
        /// when no change passes validation or the button has no HID or page. Otherwise it writes
        /// one mapping, reloads the device's full mapping list, and may write that list again to
        /// keep the HyperShift layer consistent. Every branch below reads getSetObjIBaseModel, so
        /// that field must already hold the editor's current model.
        /// </summary>
        public async Task SaveNewAssignments()
        {

            // This runs before any validation, so it also takes effect when the method returns
            // early further down.
            DisableCancelSaveButton();

            ButtonModel objButtonModel = null;

            // The first focused button in group order wins. If no button in any group has focus,
            // objButtonModel stays null when the loop ends.
            foreach (ButtonGroup objButtongroup in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
            {
                objButtonModel = objButtongroup.ButtonList.Where(obj => obj.IsFocused).FirstOrDefault();
                if (objButtonModel != null)
                {
                    break;
                }
            }

            // ValidateChangeInAssignment decides whether there is anything to save. Nothing below
            // runs when it returns false.
            if (!ValidateChangeInAssignment(objButtonModel))
                return;

            // A button with no HID usage or no page cannot be matched against stored mappings, so
            // the save stops here.
            if (string.IsNullOrEmpty(objButtonModel.HID) || string.IsNullOrEmpty(objButtonModel.PageID))
            {
                return;
            }


            // HID and PageID are strings and must parse as unsigned 16-bit numbers.
            // Convert.ToUInt16 throws on text such as "abc" or on values above 65535. The query is
            // lazy, so Count and FirstOrDefault below each run it again over the list.
            IEnumerable<Contract.MappingsLib.Mapping> objMappinglocal = objKeyMappingList.MappingList.Where(p => p.KeyInput.HID_Id == Convert.ToUInt16(objButtonModel.HID) && p.KeyInput.HID_Page == Convert.ToUInt16(objButtonModel.PageID));

            // This applies only when the customize view is the JP type and no stored mapping
            // exists for HID "50". In that case the lookup is retried with HID 49 on the same
            // page.
            if (Charlotte4CustomizeViewControl.GetType().ToString() == "Ixtelin.Synapse3.Charlotte4CustomizeViewJP.Charlotte4CustomizeViewJP" && objMappinglocal.Count() == 0 && objButtonModel.HID=="50")             
            {                 
                // The button model itself is rewritten to "49", so every later lookup and
                // comparison in this method uses 49.
                objButtonModel.HID = "49";
                objMappinglocal = objKeyMappingList.MappingList.Where(p => p.KeyInput.HID_Id == 49 && p.KeyInput.HID_Page == Convert.ToUInt16(objButtonModel.PageID));
            }

            // If no mapping matched, objMap is null here and is passed as null to the Mapping
            // constructor below.
            Contract.MappingsLib.Mapping objMap = objMappinglocal.FirstOrDefault();
            // In dual mode a button can have both a normal entry and a HyperShift entry. The
            // HyperShift one is preferred as the base, and the first match is used when none is
            // flagged.
            if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
            {
                if (objMappinglocal.Where(p => p.IsHyperShift == true).Count() > 0)
                {
                    objMap = objMappinglocal.Where(p => p.IsHyperShift == true).FirstOrDefault();
                }
            }


            // This container is what gets sent to objMappingClient.Set. It is tagged with the
            // current device and the selected profile's DeviceProfile and holds only the one
            // mapping built below.
            Contract.MappingsLib.Mappings objMappings = new Contract.MappingsLib.Mappings();
            objMappings.Device = UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
            objMappings.Profile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;

            // objMapping is built from objMap, and the branches below overwrite its group fields
            // to match the chosen action. A branch that matches no option leaves the corresponding
            // enum at whatever the new group object starts with.
            Contract.MappingsLib.Mapping objMapping = new Contract.MappingsLib.Mapping(objMap);
            {
                objMapping.IsDefault = false;
            }
			// Exact type comparison is used, so a subclass of any of these models would match no
			// branch. A save would then only reapply IsDefault false and the HyperShift flag.
			if (getSetObjIBaseModel.GetType() == typeof(DefaultModel))
			{
				// The button shows the factory key name taken from DefaultModel.DefaultKey.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Default);
				objButtonModel.IsMapped=false;	
				objButtonModel.AssignmentValue = ((DefaultModel)getSetObjIBaseModel).DefaultKey;
				
				UpdateAssignmentBinding(objButtonModel);
				int nIndex=-1;
				// This matches the factory entry by comparing numbers turned into strings with the
				// button's strings. For example, HID_Id 4 becomes "4" and matches "4", but would
				// not match "04".
				nIndex = _defaultMappings.MappingList.FindIndex(x => Convert.ToString(x.KeyInput.HID_Id)==objButtonModel.HID && Convert.ToString(x.KeyInput.HID_Page)==objButtonModel.PageID);
				// When a factory entry is found, objMapping becomes that same list object in
				// _defaultMappings, not a new one. The IsHyperShift write further down therefore
				// lands on the cached default entry.
				if (nIndex >= 0){
				objMapping=_defaultMappings.MappingList[nIndex];           
				}
			}
			else if (getSetObjIBaseModel.GetType() == typeof(SwitchProfileModel))
			{
				// The profile branch sets only the assignment kind here. The shown value is
				// refreshed by the final UpdateAssignmentBinding at the end of the method.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Profile);
				objButtonModel.IsMapped=true;	
				// NativeAssignment is the group that stays in place for the Next, Previous and
				// Cycle actions. Only a direct profile switch replaces it.
				objMapping.MappingGroup = MappingGroup.NativeAssignment;
				objMapping.IsDefault = false;
                switch (((SwitchProfileModel)getSetObjIBaseModel).SelectedProfileAction)
                {
                    // A direct switch stores the target profile in ProfileGroup, together with an
                    // empty ProfileNavigationGroup.
                    case InterDevice_ProfileNavigationAssignment.SwitchProfiles:                      
                        objMapping.MappingGroup = MappingGroup.Profile;
                        objMapping.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
                        objMapping.ProfileGroup = ((SwitchProfileModel)getSetObjIBaseModel).SelectedProfile;
                        // When lighting should switch along with the profile, the group becomes
                        // LightpAcProfile and the chosen lightpac is stored as well.
                        if (((SwitchProfileModel)getSetObjIBaseModel).SwitchLightpacsProfile)
                        {
                            objMapping.MappingGroup = MappingGroup.LightpAcProfile;
                            objMapping.LightpacGroup = ((SwitchProfileModel)getSetObjIBaseModel).SelectedLightPac;
                        }
                        break;
                    // Each navigation case creates a fresh ProfileNavigationGroup, so a direction
                    // left over from an earlier mapping never survives.
                    case InterDevice_ProfileNavigationAssignment.NextProfile:                        
                        objMapping.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
                        objMapping.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Next;
                        break;
                    case InterDevice_ProfileNavigationAssignment.PreviousProfile:
                       
                        objMapping.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
                        objMapping.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Previous;
                        break;
                    case InterDevice_ProfileNavigationAssignment.CycleProfilesForward:
                       
                        objMapping.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
                        objMapping.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Cycle;
                        break;
                    case InterDevice_ProfileNavigationAssignment.CycleProfilesBackward:                       
                        objMapping.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
                        objMapping.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.CycleBackwards;
                        break;
                }
                
			}
			else if (getSetObjIBaseModel.GetType() == typeof(SwitchLightingModel))
			{
				// The button shows the lightpac's Name, while the mapping stores the whole
				// selected lightpac object.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Lightpac);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue=((SwitchLightingModel)getSetObjIBaseModel).SelectedLightpac.Name;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.MappingGroup = MappingGroup.SwitchLightpac;
				objMapping.IsDefault = false;
				objMapping.LightpacGroup=((SwitchLightingModel)getSetObjIBaseModel).SelectedLightpac;
			}
			else if (getSetObjIBaseModel.GetType() == typeof(TextFunctionModel))
			{
				// The text is stored in the mapping's existing TextBlockGroup, not in a new group
				// object.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Text);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue=((TextFunctionModel)getSetObjIBaseModel).TextValue;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.MappingGroup = MappingGroup.Text;
				objMapping.TextBlockGroup.Text=objButtonModel.AssignmentValue;
				// A new Guid is created on every save, so saving the same text twice still gives
				// two different Ids.
				objMapping.TextBlockGroup.Id=Guid.NewGuid();
				objMapping.IsDefault=false;				
			}
			else if (getSetObjIBaseModel.GetType() == typeof(KeyboardFunctionModel))
			{
				// The keyboard branch relies on the fields scanCode, virtualKey, extendedKey and
				// modifier. These hold the key captured in the editor since the last save.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Keyboard);
				objButtonModel.IsMapped=true;					
					UpdateAssignmentBinding(objButtonModel);
				objMapping.MappingGroup = MappingGroup.Keyboard;
				objMapping.IsDefault=false;
				// All four fields being zero or None means no new key was captured, for example
				// when only the turbo settings changed. The key already stored in the mapping is
				// then reused.
				if (scanCode == 0 && virtualKey == 0 && extendedKey == ExtendedKey.None && modifier == Contract.MappingsLib.Modifier.None)
				{
					scanCode = objMapping.KeyGroup.KeyAssignment.Scancode;
					virtualKey = objMapping.KeyGroup.KeyAssignment.VirtualKey;
					extendedKey = objMapping.KeyGroup.KeyAssignment.ExtendedKey;
					modifier = objMapping.KeyGroup.KeyAssignment.Modifier;




				}
				// The key group is rebuilt from scratch, so only the four key values and the turbo
				// settings carry over into the saved mapping.
				objMapping.KeyGroup = new Contract.MappingsLib.KeyGroup();
				objMapping.KeyGroup.KeyAssignment = new Contract.MappingsLib.KeyAssignment();
				objMapping.KeyGroup.KeyAssignment.Scancode = scanCode;
				objMapping.KeyGroup.KeyAssignment.ExtendedKey = extendedKey;
				objMapping.KeyGroup.KeyAssignment.Modifier = modifier;
				objMapping.KeyGroup.KeyAssignment.VirtualKey = virtualKey;
				// The mapping is handed to the shared keyboard helper after the raw key values are
				// set and before the turbo values are applied.
				_keyboardFunctionCommon.UpdateKeyboardFunctionMapping(objMapping);
				// Turbo settings come from TurboModeControl.DataContext. That context must be a
				// TurboModeModel, or the cast throws InvalidCastException.
				objMapping.KeyGroup.TurboMode.IsTurbo = ((TurboModeModel)(TurboModeControl.DataContext)).IsEnabled;
				objMapping.KeyGroup.TurboMode.KeysPerSecond = ((TurboModeModel)(TurboModeControl.DataContext)).TurboSpeed;
				((KeyboardFunctionModel)(oldButtonActionBaseModel)).RebindKeyTo = ((KeyboardFunctionModel)(GetSetObjIBaseModel)).RebindKeyTo;

				//Update the UI List if there is any change in keyboard/turbo
				objLocalKeyboardModel.TurboSpeed = ((TurboModeModel)(TurboModeControl.DataContext)).TurboSpeed;
				// The turbo values are also copied into the local model and into a new
				// TurboModeModel on the old model, so the saved values are the new baseline.
				objLocalKeyboardModel.IsEnabled = ((TurboModeModel)(TurboModeControl.DataContext)).IsEnabled;
				((KeyboardFunctionModel)(oldButtonActionBaseModel)).TurboMode = new TurboModeModel();
				((KeyboardFunctionModel)(oldButtonActionBaseModel)).TurboMode.IsEnabled = objLocalKeyboardModel.IsEnabled;
				((KeyboardFunctionModel)(oldButtonActionBaseModel)).TurboMode.TurboSpeed = objLocalKeyboardModel.TurboSpeed;
				// The captured key is cleared after use. The next keyboard save then falls back to
				// the stored key unless a new one is captured.
				scanCode = 0;
				extendedKey = ExtendedKey.None;
				modifier = Contract.MappingsLib.Modifier.None;
				virtualKey = 0;

			}
			else if (getSetObjIBaseModel.GetType() == typeof(MouseFunctionModel))
			{
				// The button shows the localized function text exactly as it was selected in the
				// editor.
				objButtonModel.AssignmentValue = ((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function;
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Mouse);
				objButtonModel.IsMapped=true;	
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				// A new MouseGroup is created, so a mouse assignment from the old mapping never
				// leaks into the new one.
				objMapping.MouseGroup =new Contract.MappingsLib.MouseGroup();
				objMapping.MappingGroup = MappingGroup.Mouse;
				objMapping.MouseGroup.TurboMode.IsTurbo = ((TurboModeModel)(TurboModeControl.DataContext)).IsEnabled;
				objMapping.MouseGroup.TurboMode.KeysPerSecond = ((TurboModeModel)(TurboModeControl.DataContext)).TurboSpeed;
				((MouseFunctionModel)(oldButtonActionBaseModel)).SelectedFunction.Function = ((MouseFunctionModel)(GetSetObjIBaseModel)).SelectedFunction.Function;

				//Update the UI List if there is any change in keyboard/turbo
				objLocalMouseModel.TurboSpeed = ((TurboModeModel)(TurboModeControl.DataContext)).TurboSpeed;
				objLocalMouseModel.IsEnabled = ((TurboModeModel)(TurboModeControl.DataContext)).IsEnabled;
				((MouseFunctionModel)(oldButtonActionBaseModel)).TurboMode = new TurboModeModel();
				((MouseFunctionModel)(oldButtonActionBaseModel)).TurboMode.IsEnabled = objLocalMouseModel.IsEnabled;
				((MouseFunctionModel)(oldButtonActionBaseModel)).TurboMode.TurboSpeed = objLocalMouseModel.TurboSpeed;

				// Matching upper-cases both sides with the current culture, and the first equal
				// label wins. For example, "left click" matches a localized "Left Click". A label
				// that matches nothing leaves MouseAssignment at the new group's starting value.
				if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.LeftClick).ToUpper())
				{					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.LeftClick;
				}

				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.RightClick).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.RightClick;
				}

				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollRight).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.Right;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollLeft).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.Left;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollUp).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.Up;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollDown).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.Down;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.BackButton).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.BackButton;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ForwardButton).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.ForwardButton;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.XYScroll).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.XYScroll;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ThirdButton).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.ThirdClick;
				}
				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.FifthButton).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.FifthButton;
				}

				else if (((MouseFunctionModel)getSetObjIBaseModel).SelectedFunction.Function.ToUpper() == UtilityFunctions.GetLocalizedValue(MouseAssignmentType.FourthButton).ToUpper())
				{
					
					objMapping.MouseGroup.MouseAssignment = MouseAssignment.FourthButton;
				}


			}
			else if (getSetObjIBaseModel.GetType() == typeof(SensitivityModel))
			{
				// The sensitivity text is shown exactly as selected, while matching below trims it
				// and upper-cases it first.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Sensitivity);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue = ((SensitivityModel)getSetObjIBaseModel).SelectedType.Type;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Sensitivity;
				// A new SensitivityGroup is created, so X and Y from an older Drive mapping are
				// not kept for the DPI step actions.
				objMapping.SensitivityGroup = new Contract.MappingsLib.SensitivityGroup();
				// Only the Drive option carries DPI values. The other options store just the kind
				// of step.
				if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Drive).ToUpper())
				{
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.Drive;
					// ButtonAssignmentContent.Content must be a SensitivityType view here. Its DPI
					// model supplies the values and decides whether X and Y are independent.
					objMapping.SensitivityGroup.Independent = ((SensitivityType)ButtonAssignmentContent.Content).GetMouseDPIModel.IsXYSensitivity;
					// Convert.ToUInt32 throws OverflowException on negative values. Fractional
					// values are rounded to the nearest integer, with halves going to the even
					// neighbour, so 800.5 becomes 800.
					objMapping.SensitivityGroup.X = Convert.ToUInt32(((SensitivityType)ButtonAssignmentContent.Content).GetMouseDPIModel.X);
					objMapping.SensitivityGroup.Y = Convert.ToUInt32(((SensitivityType)ButtonAssignmentContent.Content).GetMouseDPIModel.Y);
				}
				else if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIDown).ToUpper())
				{
					
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.DPIDown;
				}
				else if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIUp).ToUpper())
				{
					
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.DPIUp;
				}
				else if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPICycleUp).ToUpper())
				{
					
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.DPICycleUp;
				}
				else if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPICycleDown).ToUpper())
				{
					
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.DPICycleDown;
				}
				else if (((SensitivityModel)getSetObjIBaseModel).SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIMaximum).ToUpper())
				{
					
					objMapping.SensitivityGroup.SensitivityAssignment = SensitivityAssignment.DPIMaximum;
				}
			}

            else if (getSetObjIBaseModel.GetType() == typeof(InterdeviceModel))
			{
				// The inter-device branch targets another device, identified by the selected
				// device's Product_ID and Edition_ID.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.InterDevice);
				objButtonModel.IsMapped=true;	

				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.InterDevice;	
                // InterDeviceGroup is used as it is on the built mapping, not recreated. Only the
                // fields written below are changed.
                objMapping.InterDeviceGroup.PID = ((InterdeviceModel)getSetObjIBaseModel).SelectedDevice.Device.Product_ID;
                objMapping.InterDeviceGroup.EID = ((InterdeviceModel)getSetObjIBaseModel).SelectedDevice.Device.Edition_ID;
                ((InterdeviceModel)getSetObjIBaseModel).IsSelectedDeviceMapped = true;

                // The option is compared with the application resource text, so the chosen option
                // string must equal one of the three resource values exactly. Any other option
                // leaves InterDeviceType unset here.
                if (((InterdeviceModel)getSetObjIBaseModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
				{
					// Only the sensitivity option sets the shown value from the nested sensitivity
					// model's type text.
					objButtonModel.AssignmentValue = ((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type;
					objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Sensitivity;
					objMapping.InterDeviceGroup.SensitivityGroup = new Contract.MappingsLib.SensitivityGroup();
					// The same trim and upper-case matching as the local sensitivity branch is
					// used. Here the DPI values are read from an InterDevice view instead.
					if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Drive).ToUpper())
					{

						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.Drive;
						objMapping.InterDeviceGroup.SensitivityGroup.Independent = ((InterDevice)ButtonAssignmentContent.Content).GetMouseDPIModel.IsXYSensitivity;
						objMapping.InterDeviceGroup.SensitivityGroup.X = Convert.ToUInt32(((InterDevice)ButtonAssignmentContent.Content).GetMouseDPIModel.X);
						objMapping.InterDeviceGroup.SensitivityGroup.Y = Convert.ToUInt32(((InterDevice)ButtonAssignmentContent.Content).GetMouseDPIModel.Y);




					}
					else if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIDown).ToUpper())
					{
						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.DPIDown;
					}
					else if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIUp).ToUpper())
					{
						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.DPIUp;
					}
					else if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPICycleUp).ToUpper())
					{
						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.DPICycleUp;
					}
					else if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPICycleDown).ToUpper())
					{
						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.DPICycleDown;
					}
					else if (((InterdeviceModel)getSetObjIBaseModel).ObjSensitivityModel.SelectedType.Type.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.DPIMaximum).ToUpper())
					{
						objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment = Contract.MappingsLib.SensitivityAssignment.DPIMaximum;
					}

				}
				else if (((InterdeviceModel)getSetObjIBaseModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString())
				{
                   
					// Keymap mode gets a new KeymapGroup, and the nav cases below create another
					// one again.
					objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Keymap;
					objMapping.InterDeviceGroup.KeymapGroup = new Contract.MappingsLib.KeymapGroup();
					// The target device's active profile is looked up by its handle. If none is
					// returned, Guid keeps its existing value.
					Contract.Common.Profile objProfile = objProfileControllerClient.GetActiveProfileByDeviceHandle(((InterdeviceModel)getSetObjIBaseModel).SelectedDevice.Device.Handle);
                    if (objProfile != null)
                    {
                        objMapping.InterDeviceGroup.Guid = objProfile.ProfileId;
                    }

                    // Only the KeyMapping action fills in Id, Name and the shown text. The next,
                    // previous and cycle actions store only a KeymapAssignmentType.
                    switch (((InterdeviceModel)getSetObjIBaseModel).SelectedProfileAction)
					{
						case InterDevice_ProfileNavigationAssignment.KeyMapping:
                            objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = Contract.MappingsLib.KeymapAssignmentType.Assignment;
                            
							objMapping.InterDeviceGroup.KeymapGroup.Id = ((InterdeviceModel)getSetObjIBaseModel).SelectedKeyMappingProfile.Id;
							objMapping.InterDeviceGroup.KeymapGroup.Name = ((InterdeviceModel)getSetObjIBaseModel).SelectedKeyMappingProfile.Name;
							// When lighting switches too, the assignment type becomes WithLightpac
							// and the lightpac's Guid is stored next to the keymap.
							if (((InterdeviceModel)getSetObjIBaseModel).SwitchLightpacsKeymap)
							{
								objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = Contract.MappingsLib.KeymapAssignmentType.WithLightpac;
								objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid = ((InterdeviceModel)getSetObjIBaseModel).SelectedLightPac.Guid;
							}
							// The shown value is built with fixed English text, for example
							// "Switch Keymap Gaming" for a keymap named Gaming.
							objButtonModel.AssignmentValue = "Switch Keymap " + ((InterdeviceModel)getSetObjIBaseModel).SelectedKeyMappingProfile.Name;

							break;
						case InterDevice_ProfileNavigationAssignment.NextKeymap:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Keymap;
							objMapping.InterDeviceGroup.KeymapGroup = new Contract.MappingsLib.KeymapGroup();
							objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = KeymapAssignmentType.Next;
							break;
						case InterDevice_ProfileNavigationAssignment.PreviousKeymap:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Keymap;
							objMapping.InterDeviceGroup.KeymapGroup = new Contract.MappingsLib.KeymapGroup();
							objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = KeymapAssignmentType.Previous;
							break;
						case InterDevice_ProfileNavigationAssignment.CycleKeymapsForward :
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Keymap;
							objMapping.InterDeviceGroup.KeymapGroup = new Contract.MappingsLib.KeymapGroup();
							objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = KeymapAssignmentType.Cycle;
							break;
						case InterDevice_ProfileNavigationAssignment.CycleKeymapsBackward:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Keymap;
							objMapping.InterDeviceGroup.KeymapGroup = new Contract.MappingsLib.KeymapGroup();
							objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType = KeymapAssignmentType.CycleBackwards;
							break;
					}
                    
				}
				else if (((InterdeviceModel)getSetObjIBaseModel).SelectedOption.Option == Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString())
				{
					
					// These three lines run before the switch and read SelectedProfile, so a
					// profile must be selected even for the navigation actions.
					objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Profile ;
					objMapping.InterDeviceGroup.Guid = ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile.ProfileId;
					objMapping.InterDeviceGroup.ProfileGroup = ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile;
					switch (((InterdeviceModel)getSetObjIBaseModel).SelectedProfileAction)
					{
						// This case writes the same three values again. It then switches the type
						// to Lightpac when lighting should change with the profile.
						case InterDevice_ProfileNavigationAssignment.SwitchProfiles:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Profile;
							objMapping.InterDeviceGroup.Guid = ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile.ProfileId;
							objMapping.InterDeviceGroup.ProfileGroup = ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile;
							if (((InterdeviceModel)getSetObjIBaseModel).SwitchLightpacsProfile)
							{
								objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.Lightpac;
								objMapping.InterDeviceGroup.LightpackGuid = ((InterdeviceModel)getSetObjIBaseModel).SelectedLightPac.Guid;
								
							}
							// As with keymaps, the shown text uses a fixed English prefix plus the
							// profile's Name.
							objButtonModel.AssignmentValue = "Switch Profile " + ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile.Name;
							break;
						// The navigation cases change the type to ProfileNavigation. Guid and
						// ProfileGroup set above stay on the mapping.
						case InterDevice_ProfileNavigationAssignment.NextProfile:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.ProfileNavigation;
		
							objMapping.InterDeviceGroup.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
							objMapping.InterDeviceGroup.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Next;
							break;
						case InterDevice_ProfileNavigationAssignment.PreviousProfile:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.ProfileNavigation;
							objMapping.InterDeviceGroup.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
							objMapping.InterDeviceGroup.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Previous;
							break;
						case InterDevice_ProfileNavigationAssignment.CycleProfilesForward:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.ProfileNavigation;
							objMapping.InterDeviceGroup.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
							objMapping.InterDeviceGroup.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.Cycle;
							break;
						case InterDevice_ProfileNavigationAssignment.CycleProfilesBackward:
							objMapping.InterDeviceGroup.InterDeviceType = Contract.MappingsLib.InterDeviceType.ProfileNavigation;
							objMapping.InterDeviceGroup.ProfileNavigationGroup = new Contract.MappingsLib.ProfileNavigationGroup();
							objMapping.InterDeviceGroup.ProfileNavigationGroup.ProfileNavigationAssignment = Contract.MappingsLib.ProfileNavigationAssignment.CycleBackwards;
							break;
					}
					
				}
				

			}
			else if (getSetObjIBaseModel.GetType() == typeof(MacrosConfigrationModel))
			{
				// The macro branch fills only the mapping. The button's shown assignment is
				// updated by the final UpdateAssignmentBinding call.
				MacrosConfigrationModel objMacroModel = getSetObjIBaseModel as MacrosConfigrationModel;
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Macro;
				objMapping.MacroGroup = new Contract.MappingsLib.MacroGroup();
                objMapping.MacroGroup.Id = objMacroModel.SelectedMacro.Guid;
				// RepeatCount is copied for every playback option, not only for Repeat.
				objMapping.MacroGroup.RepeatCount = objMacroModel.RepeatCount;
				// Playback options are matched by exact, case-sensitive comparison with the
				// localized labels, and no trimming is done. An option that matches no label
				// leaves MacroPlaybackOption at the new group's starting value.
				if (objMacroModel.SelectedPlybackOption.Option == UtilityFunctions.GetLocalizedValue(PlayBackOptionsEnum.Off))
				{
					
					objMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.Off;
				}
				else if (objMacroModel.SelectedPlybackOption.Option == UtilityFunctions.GetLocalizedValue(PlayBackOptionsEnum.On))
				{
					
					objMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.On;
				}
				else if (objMacroModel.SelectedPlybackOption.Option == UtilityFunctions.GetLocalizedValue(PlayBackOptionsEnum.OnRelease))
				{
					
					objMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.OnRelease;
				}
				else if (objMacroModel.SelectedPlybackOption.Option == UtilityFunctions.GetLocalizedValue(PlayBackOptionsEnum.WhileHold))
				{
					
					objMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.WhlieHold;
				}
				else if (objMacroModel.SelectedPlybackOption.Option == UtilityFunctions.GetLocalizedValue(PlayBackOptionsEnum.Repeat))
				{
					
					objMapping.MacroGroup.MacroPlaybackOption = MacroPlaybackOption.Repeat;
				}
				
			}
			else if (getSetObjIBaseModel.GetType() == typeof(LaunchProgramsModel))
			{
				// Program and website are exclusive choices. When neither is selected, the shown
				// value keeps its previous content.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Launch);
				objButtonModel.IsMapped=true;					
					// An empty path or address is not shown, so the earlier AssignmentValue stays
					// on the button.
					if (((LaunchProgramsModel)getSetObjIBaseModel).SelectedProgram)
					{
						if (((LaunchProgramsModel)getSetObjIBaseModel).ProgramPath != "")
						{
							objButtonModel.AssignmentValue = ((LaunchProgramsModel)getSetObjIBaseModel).ProgramPath;
						}					
					}
					else if (((LaunchProgramsModel)getSetObjIBaseModel).SelectedWebsite)
					{
						
						if (((LaunchProgramsModel)getSetObjIBaseModel).SiteAddress != "")
						{
							objButtonModel.AssignmentValue = ((LaunchProgramsModel)getSetObjIBaseModel).SiteAddress;
						}
					}
				
				UpdateAssignmentBinding(objButtonModel);
				if (((LaunchProgramsModel)getSetObjIBaseModel).FileName == null || ((LaunchProgramsModel)getSetObjIBaseModel).FileName == "")
				{
					((LaunchProgramsModel)getSetObjIBaseModel).FileName = objMapping.LaunchGroup.Path;
				}
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Launch;
				// Each save creates a new LaunchGroup with a fresh Guid.
				objMapping.LaunchGroup=new Contract.MappingsLib.LaunchGroup();
				objMapping.LaunchGroup.Id=Guid.NewGuid();
				// The stored path comes from FileName, while the shown value comes from
				// ProgramPath. Both depend on ProgramPath being non-empty.
				if (((LaunchProgramsModel)getSetObjIBaseModel).SelectedProgram)
				{
					if (((LaunchProgramsModel)getSetObjIBaseModel).ProgramPath != "")
					{
						objMapping.LaunchGroup.Path = ((LaunchProgramsModel)getSetObjIBaseModel).FileName;
					}
					// Program and website clear each other's field, so a mapping never keeps both
					// a path and a URL.
					objMapping.LaunchGroup.Url = string.Empty;
				}
				else if (((LaunchProgramsModel)getSetObjIBaseModel).SelectedWebsite)
				{
					
					if (((LaunchProgramsModel)getSetObjIBaseModel).SiteAddress != "")
					{
						objMapping.LaunchGroup.Url = ((LaunchProgramsModel)getSetObjIBaseModel).SiteAddress;
					}
					objMapping.LaunchGroup.Path = string.Empty;
				}
				// The save and cancel buttons are disabled a second time after the launch mapping
				// is built.
				DisableCancelSaveButton();
			}
			else if (getSetObjIBaseModel.GetType() == typeof(MultimediaModel))
			{
				// Multimedia labels are trimmed and compared without regard to case or culture.
				// For example, " Volume Up " matches a localized "volume up".
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Multimedia);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue = ((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Multimedia;
                objMapping.MultimediaGroup = new Contract.MappingsLib.MultimediaGroup();
				if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.MuteMicrophone), StringComparison.InvariantCultureIgnoreCase))
				{
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.MicrophoneMute;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.MuteSpeaker), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.SpeakerMute;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.VolumeDown), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.VolumeDown;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.VolumeUp), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.VolumeUp;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.NextTrack), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.NextTrack;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.PreviousTrack), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.PreviousTrack;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Stop), StringComparison.InvariantCultureIgnoreCase))
				{
					
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.Stop;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.PlayPause), StringComparison.InvariantCultureIgnoreCase))
				{
					
					if (objMapping.MultimediaGroup!=null)
				    {   
					    if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.PlayPause)
					    {
						    objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.Pause;
					    }
					    else
					    {
						    objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.PlayPause;
					    }
				   }
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.WebSearch), StringComparison.InvariantCultureIgnoreCase))
				{
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.WebSearch;
				}
				else if (((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function.Trim().Equals(UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.WebHome), StringComparison.InvariantCultureIgnoreCase))
				{
					objMapping.MultimediaGroup.MultimediaAssignment = MultimediaAssignment.WebHome;
				}
			}
			else if (getSetObjIBaseModel.GetType() == typeof(Windows8CharmsModel))
			{
				// The charm's Name is shown on the button, and the charm kind is stored in a new
				// Windows8CharmsGroup.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Windows8Charm);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue=((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Windows8Charm;
				objMapping.Windows8CharmsGroup = new Contract.MappingsLib.Windows8CharmsGroup();
				// These are separate if statements, not an else-if chain. Each compares the
				// trimmed name exactly and with case, and if two labels were equal the last one
				// assigned would win.
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Share))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Share;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Search))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Search;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Settings))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Settings;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Devices))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Devices;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Start))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Start;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Confirm))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Confirm;
				}

				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Cancel))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Cancel;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.DockWindows))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Dock;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Bookmark))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Bookmark;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.NextWindow))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.NextWindow;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.PreviousWindow))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.PreviousWindow;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Reader))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Reader;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Edge))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Edge;
				}
				if (((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name.Trim() == UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Wedge))
				{
					objMapping.Windows8CharmsGroup.Windows8CharmsAssignment = Windows8CharmsAssignment.Wedge;
				}
			}
			else if (getSetObjIBaseModel.GetType() == typeof(WindowsShortcutsModel))
			{
				// The shortcut text is shown as selected, and matching below trims it and
				// upper-cases it before comparing.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.WindowsShortcut);
				objButtonModel.IsMapped=true;	
				objButtonModel.AssignmentValue=((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut;
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.WindowsShortcut;
				objMapping.WindowsShortcutGroup = new Contract.MappingsLib.WindowsShortcutGroup();

				// The chain stops at the first localized label that matches. Text matching no
				// label leaves WindowsShortcutAssignment at the new group's starting value.
				if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowDesktop).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.ShowDesktop;
				}


				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.OpenExplorer).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.OpenExplorer;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowAllOpenWindows).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.ShowAllOpenWindows;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeDesktopWindows).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.MinimizeDesktopWindows;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeAllWindows).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.MinimizeAllWindows;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.CloseActiveWindow).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.CloseActiveWindow;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.RenameFile).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.RenameFile;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowRun).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.ShowRun;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.LockPC).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.LockPC;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeActiveWindow).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.MinimizeActiveWindow;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MaximizeActiveWindow).ToUpper())
				{

					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.MaximizeActiveWindow;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Explorer).ToUpper())
				{
					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.Explorer;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeAll).ToUpper())
				{
					
					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.MinimizeAll;
				}
				else if (((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut.Trim().ToUpper() == UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Run).ToUpper())
				{
					objMapping.WindowsShortcutGroup.WindowsShortcutAssignment = WindowsShortcutAssignment.Run;
				}
			}
			else if (getSetObjIBaseModel.GetType() == typeof(DisableModel))
			{
				// A disabled button still counts as mapped. IsDisabled is what marks it as inert.
				objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Disabled);
				objButtonModel.IsMapped=true;
				objButtonModel.IsDisabled=true;
				objButtonModel.AssignmentValue=UtilityFunctions.GetLocalizedValue(DisableAssignmentType.Disable);
				UpdateAssignmentBinding(objButtonModel);
				objMapping.IsDefault = false;
				objMapping.MappingGroup = MappingGroup.Disabled;
			}
            else if (getSetObjIBaseModel.GetType() == typeof(HypershiftModel))
            {
                // The shown value uses GetStringValue instead of a localized lookup. The
                // HyperShift layer is reconciled after the first save, further down.
                objButtonModel.Assignment = UtilityFunctions.GetStringValue(AssignmentType.Hypershift);
                objButtonModel.IsMapped = true;
                objButtonModel.AssignmentValue = UtilityFunctions.GetStringValue(HyperShiftAssignmentType.HyperShift);
                UpdateAssignmentBinding(objButtonModel);
                objMapping.IsDefault = false;
                objMapping.MappingGroup = MappingGroup.HyperShift;
            }

            // Saving resolves any pending unsaved changes, so the dirty-changes popup is closed if
            // it exists.
            if (popButtonAssignmentDirtyChanges != null)
            {
                popButtonAssignmentDirtyChanges.IsOpen = false;
            }
            // The saved model becomes the new baseline for detecting changes. Keyboard and mouse
            // models are not copied because their fields were already synced one by one above.
            if (getSetObjIBaseModel.GetType() != typeof(KeyboardFunctionModel) && getSetObjIBaseModel.GetType() != typeof(MouseFunctionModel))
            {
                oldButtonActionBaseModel = ObjectExtensions.Copy<IBaseModel>(getSetObjIBaseModel);
            }



            // The mapping is written to the HyperShift layer exactly when the profile is in dual
            // mode.
            if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
            {
                objMapping.IsHyperShift = true;
            }
            else
            {
                objMapping.IsHyperShift = false;
            }

            // Only this one mapping is sent. The full list is reloaded right after so the cache
            // matches what was stored.
            objMappings.MappingList.Add(objMapping);
			
            objMappingClient.Set(objMappings);
			// objKeyMappingList is replaced with a fresh read for the current device. Both
			// HyperShift steps below query this new list.
			objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);

            // Outside dual mode, if the button's assignment model is a HypershiftModel, this key's
            // HyperShift-layer entry is reset to the factory keyboard key.
            if (!objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode && objButtonModel.ButtonAssignmentModel != null && objButtonModel.ButtonAssignmentModel.GetType() == typeof(HypershiftModel))
            {
                // The query is lazy, so each FirstOrDefault below runs it again. The writes do not
                // change HID, page or the IsHyperShift flag, so every call returns the same entry.
                IEnumerable<Contract.MappingsLib.Mapping> objHyperShiftMappings = objKeyMappingList.MappingList.Where(p => p.KeyInput.HID_Id == Convert.ToUInt16(objButtonModel.HID) && p.KeyInput.HID_Page == Convert.ToUInt16(objButtonModel.PageID) && p.IsHyperShift == true);
                objHyperShiftMappings.FirstOrDefault().MappingGroup = MappingGroup.Keyboard;
                // The factory entry is matched with IsSameKey. If none is found, the ?. makes
                // KeyGroup null.
                Contract.MappingsLib.Mapping objDefaultMapping = _defaultMappings.MappingList.Where(p => p.IsSameKey(objHyperShiftMappings.FirstOrDefault())).FirstOrDefault();
                objHyperShiftMappings.FirstOrDefault().KeyGroup = objDefaultMapping?.KeyGroup;
                objHyperShiftMappings.FirstOrDefault().IsDefault = true;
                objHyperShiftMappings.FirstOrDefault().IsHyperShift = true;
                // The whole edited list is written back and then reloaded, so the cache reflects
                // the reset entry.
                objMappingClient.Set(objKeyMappingList);
                objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
            }

            // Outside dual mode, a newly saved HyperShift key also needs an entry on the
            // HyperShift layer itself.
            if (!objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode && objMapping.MappingGroup == MappingGroup.HyperShift)
            {
                IEnumerable<Contract.MappingsLib.Mapping> objMappingShift = objKeyMappingList.MappingList.Where(p => p.KeyInput.HID_Id == Convert.ToUInt16(objButtonModel.HID) && p.KeyInput.HID_Page == Convert.ToUInt16(objButtonModel.PageID) && p.IsHyperShift == true);
                // If the layer has no entry for this key, the same objMappings is sent again with
                // IsHyperShift set. The key then has a HyperShift mapping on both layers.
                if (objMappingShift.Count() == 0)
                {
                    objMapping.IsHyperShift = true;
                    objMappingClient.Set(objMappings);
                    objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                }
                else
                {
                    // If an entry already exists, it is marked as a non-default HyperShift mapping
                    // and the whole list is saved.
                    objMappingShift.FirstOrDefault().IsDefault = false;
                    objMappingShift.FirstOrDefault().MappingGroup = MappingGroup.HyperShift;
                    objMappingClient.Set(objKeyMappingList);
                    objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                }
            }


            // Key status is reloaded for the layer in use, passing true in dual mode and false
            // otherwise.
            if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
            {
                LoadKeysStatus(true);

            }
			else
			{
				LoadKeysStatus(false);
			}
            // The button's display is refreshed last, after every store and reload. Branches that
            // did not call UpdateAssignmentBinding themselves are shown correctly here.
            UpdateAssignmentBinding(objButtonModel);
        }

	}
}
