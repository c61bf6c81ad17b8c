/*
 * Handlers in this part of MainControl listen to PropertyChanged events from the button-assignment
 * editor models and turn relevant property changes into enabling or disabling the Save and Cancel
 * buttons. Most handlers match one or a few property names and call EnableCancelSaveButton. The
 * interdevice and switch-profile handlers also look at the sender's current state, such as the
 * chosen profile action or its IsCallBackFromEdit flag. When the device collection changes, the
 * interdevice handler also copies the current model's device, profile, keymap, sensitivity and
 * option values onto oldButtonActionBaseModel, and it re-evaluates two warning elements on every
 * event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Configurator.Plugins;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.Logging;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Every branch reads the sender as an InterdeviceModel, and the sensitivity check above
        /// this chain is a separate if, so it runs before the name chain is tested.
        /// </summary>
        private void InterdeviceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            //if sensitivty is changed, the Cancel/Save Buttons are enabled.
            if (e.PropertyName == "IsSensitivityChanged")
            {
                EnableCancelSaveButton();
            }

            // Profile, keymap and the two light pack switch properties count as edits whatever
            // their new value is.
            if (e.PropertyName == "SelectedProfile" || e.PropertyName == "SelectedKeyMappingProfile" || e.PropertyName == "SwitchLightpacsProfile" || e.PropertyName == "SwitchLightpacsKeymap")
            {
                EnableCancelSaveButton();
            }
           else if ((e.PropertyName == "SelectedLightPac") && (!((sender as InterdeviceModel).IsCallBackFromEdit)))
            {
                // When IsCallBackFromEdit is true, a SelectedLightPac change leaves the buttons as
                // they are.
                EnableCancelSaveButton();
            }
            else if (e.PropertyName == "SelectedOption" || e.PropertyName == "SelectedProfileAction")
            {
                // Choosing None as the profile action disables Save and Cancel even if earlier
                // changes enabled them, and any other action enables them. A SelectedOption change
                // re-applies this check to the current action.
                if ((sender as InterdeviceModel).SelectedProfileAction != InterDevice_ProfileNavigationAssignment.None)     
                {
                    EnableCancelSaveButton();
                }
                else
                {
                    DisableCancelSaveButton();
                }
            }
            else if (e.PropertyName == "SelectedDevice")
            {
                // Selecting a disabled device disables the buttons, while selecting an enabled
                // device or a null device leaves them in their current state.
                if (((sender as InterdeviceModel).SelectedDevice != null) && (!(sender as InterdeviceModel).SelectedDevice.Enabled))
                {
                    DisableCancelSaveButton();
                }
            }
            else if (e.PropertyName == "IsDevicesCollectionChanged")
            {
                    (oldButtonActionBaseModel as InterdeviceModel).ConnectedDevices = (GetSetObjIBaseModel as InterdeviceModel).ConnectedDevices;

                    (oldButtonActionBaseModel as InterdeviceModel).SelectedDevice = (GetSetObjIBaseModel as InterdeviceModel).SelectedDevice;
                    (oldButtonActionBaseModel as InterdeviceModel).SelectedProfile = (GetSetObjIBaseModel as InterdeviceModel).SelectedProfile;
                    (oldButtonActionBaseModel as InterdeviceModel).DeviceProfiles = (GetSetObjIBaseModel as InterdeviceModel).DeviceProfiles;
                    (oldButtonActionBaseModel as InterdeviceModel).KeyMappingProfiles = (GetSetObjIBaseModel as InterdeviceModel).KeyMappingProfiles;
                    (oldButtonActionBaseModel as InterdeviceModel).SelectedKeyMappingProfile = (GetSetObjIBaseModel as InterdeviceModel).SelectedKeyMappingProfile;
                    (oldButtonActionBaseModel as InterdeviceModel).ObjSensitivityModel = (GetSetObjIBaseModel as InterdeviceModel).ObjSensitivityModel;
                    (oldButtonActionBaseModel as InterdeviceModel).SelectedOption = (GetSetObjIBaseModel as InterdeviceModel).SelectedOption;
                    (oldButtonActionBaseModel as InterdeviceModel).ValuesToBeLoaded = (GetSetObjIBaseModel as InterdeviceModel).ValuesToBeLoaded;
                    (oldButtonActionBaseModel as InterdeviceModel).SelectedProfileAction = (GetSetObjIBaseModel as InterdeviceModel).SelectedProfileAction;
                    (oldButtonActionBaseModel as InterdeviceModel).SelectedLightPac = (GetSetObjIBaseModel as InterdeviceModel).SelectedLightPac;
                    (oldButtonActionBaseModel as InterdeviceModel).ShowKeymaps = (GetSetObjIBaseModel as InterdeviceModel).ShowKeymaps;
                    (oldButtonActionBaseModel as InterdeviceModel).SwitchLightpacsProfile = (GetSetObjIBaseModel as InterdeviceModel).SwitchLightpacsProfile;
                    (oldButtonActionBaseModel as InterdeviceModel).SwitchLightpacsKeymap = (GetSetObjIBaseModel as InterdeviceModel).SwitchLightpacsKeymap;
                    (oldButtonActionBaseModel as InterdeviceModel).Options = (GetSetObjIBaseModel as InterdeviceModel).Options;
            }

           // Both warnings are collapsed first on every event, so each stays visible only if the
           // checks below show it again for the model's current state.
           onthefly.Visibility = System.Windows.Visibility.Collapsed;

            InvalidOBMFunctionMsg.Visibility = System.Windows.Visibility.Collapsed;

            if ((sender as InterdeviceModel).SelectedOption != null)
            {
                // The sensitivity option is recognised by comparing its Option text with the
                // INTERDEVICE_OPTION_SENSITIVITY resource string, so the two must match exactly,
                // including case.
                if ((sender as InterdeviceModel).SelectedOption.Option ==
                    Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString())
                {
                    // Both sides are upper-cased, so the type match ignores case. If the
                    // sensitivity model, its selected type or its Type text is null, the left side
                    // is null, never equals the resource text, and onthefly stays collapsed.
                    if ((sender as InterdeviceModel).ObjSensitivityModel?.SelectedType?.Type?.ToUpper() ==
                        Application.Current.TryFindResource("On_The_Fly_Sensitivity").ToString().ToUpper())
                    {
                        onthefly.Visibility = Visibility.Visible;
                    }
                }

                // This check runs for any selected option, not only sensitivity. If the current
                // device reports OBM support, the message is shown whichever option is chosen.
                if (DeviceHelper.GetDeviceInstance((Contract.Common.Device)ApplicationSetting.GetApplicationSettingInstance().CurrentDevice).IsOBMSupported == true)
                {
                    InvalidOBMFunctionMsg.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Only SelectedFunction changes enable the buttons, and no property change here disables
        /// them.
        /// </summary>
        private void MouseModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFunction")
            {
                EnableCancelSaveButton();
            }
        }

        /// <summary>
        /// SelectedLightpac pertaining to SwitchLighting
        /// </summary>
        private void SwitchLightingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //if SelectedLightpac is changed, the Cancel/Save Buttons are enabled.
            if (e.PropertyName == "SelectedLightpac")
            {
                // Only the exact name SelectedLightpac triggers this, which differs in case from
                // the SelectedLightPac name the other handlers check.
                EnableCancelSaveButton();
            }
        }
        private void MacrosConfigurationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //if SelectedMacro or SelectedPlybackOption or RepeatCount is changed, the Cancel/Save Buttons are enabled.
            if (e.PropertyName == "SelectedMacro" || e.PropertyName == "SelectedPlybackOption" || e.PropertyName == "RepeatCount")
            {
                EnableCancelSaveButton();
            }
        }

        /// <summary>
        /// Uses the same profile-action rules as the interdevice handler, but has no keymap, device
        /// or sensitivity handling.
        /// </summary>
        private void SwitchProfileModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedProfile" || e.PropertyName == "SwitchLightpacsProfile")
            {
                EnableCancelSaveButton();
            }
            else if ((e.PropertyName == "SelectedLightPac") && (!((sender as SwitchProfileModel).IsCallBackFromEdit)))
            {
                EnableCancelSaveButton();
            }
            else if (e.PropertyName == "SelectedProfileAction")
            {
                if ((sender as SwitchProfileModel).SelectedProfileAction != InterDevice_ProfileNavigationAssignment.None)
                {
                    EnableCancelSaveButton();
                }
                else
                {
                    // Resetting the action to None disables the buttons again.
                    DisableCancelSaveButton();
                }

            }

            // Collapsed after every event from this model and never shown again by this handler.
            InvalidOBMFunctionMsg.Visibility = System.Windows.Visibility.Collapsed;
        }
       
        /// <summary>
        /// As with the mouse model, only SelectedFunction changes enable the buttons.
        /// </summary>
        private void MultimediaModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedFunction")
            {
                EnableCancelSaveButton();
            }
        }
        /// <summary>
        /// Both buttons are always enabled together. DisableCancelSaveButton undoes this only in
        /// the interdevice and switch-profile cases above, when the action is None or a disabled
        /// device is chosen.
        /// </summary>
        private void EnableCancelSaveButton()
        {
            btnSave.IsEnabled = true;
            btnButtonAssignmentCancel.IsEnabled = true;
        }

        /// <summary>
        /// Only a change of SelectedCharm enables the buttons.
        /// </summary>
        private void Windows8CharmsModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedCharm")
            {
                EnableCancelSaveButton();
            }
        }

        /// <summary>
        /// Only a change of SelectedShortcut enables the buttons.
        /// </summary>
        private void WindowsShortcutsModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedShortcut")
            {
                EnableCancelSaveButton();
            }
        }
    }
}
