/*
 * Decides whether the model held in the shared field getSetObjIBaseModel differs from the
 * assignment a ButtonModel already records, and refreshes the customize view's assignment binding.
 * ValidateChangeInAssignment matches the model's exact runtime type against a fixed list of model
 * classes and compares the relevant selection with the button's Assignment or AssignmentValue
 * strings. UpdateAssignmentBinding asks Charlotte4CustomizeViewControl to rebind and discards any
 * exception it raises.
 */
using Ixtelin.Synapse3.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using Ixtelin.Synapse3.Model;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {





        #region Help Functions

        /// <summary>
        /// Returns true when applying the current model would change the button. Types are matched
        /// with GetType() equality, so a subclass of a listed model matches no branch and yields
        /// false.
        /// </summary>
        private bool ValidateChangeInAssignment(ButtonModel objButton)
        {
            {
                bool retValue = false;
                // A null button or a null current model means there is nothing to compare, so the
                // result stays false.
                if (objButton != null && getSetObjIBaseModel != null)
                {
                    if (getSetObjIBaseModel.GetType() == typeof(DefaultModel))
                    {
                        // Assignment holds the model's full type name as Type.ToString() gives it,
                        // including the namespace.
                        if (objButton.Assignment != getSetObjIBaseModel.GetType().ToString())
                        {
                            retValue = true;
                        }
                        // The two checks are independent, so a differing type name or a differing
                        // key alone is enough to report a change.
                        if (objButton.AssignmentValue != ((DefaultModel)getSetObjIBaseModel).DefaultKey)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(MouseFunctionModel))
                    {
                        // Mouse and keyboard function models count as a change without comparing
                        // anything on the button.
                        retValue = true;
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(KeyboardFunctionModel))
                    {
                        retValue = true;
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(InterdeviceModel))
                    {

                        // With no selected profile the result stays false, even when the button
                        // holds some other value.
                        if (((InterdeviceModel)getSetObjIBaseModel).SelectedProfile != null && objButton.AssignmentValue
                             != ((InterdeviceModel)getSetObjIBaseModel).SelectedProfile.Name)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(SensitivityModel))
                    {
                        // As with DefaultModel, either a differing type name or a differing
                        // selected sensitivity type marks a change.
                        if (objButton.Assignment != getSetObjIBaseModel.GetType().ToString())
                        {
                            retValue = true;
                        }
                        if (objButton.AssignmentValue != ((SensitivityModel)getSetObjIBaseModel).SelectedType.Type)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(SwitchProfileModel))
                    {
                        // The stored value is compared with the localized text of the selected
                        // action, not with the action value itself.
                        if (objButton.AssignmentValue != UtilityFunctions.GetLocalizedValue(((SwitchProfileModel)getSetObjIBaseModel).SelectedProfileAction))
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(MacrosConfigrationModel))
                    {
                        // Any selected macro counts as a change, even if it is the macro already
                        // assigned to the button.
                        if (((MacrosConfigrationModel)getSetObjIBaseModel).SelectedMacro != null)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(SwitchLightingModel))
                    {
                        // With no selected lighting pack the result stays false.
                        if (((SwitchLightingModel)getSetObjIBaseModel).SelectedLightpac != null && objButton.AssignmentValue != ((SwitchLightingModel)getSetObjIBaseModel).SelectedLightpac.Name)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(LaunchProgramsModel))
                    {
                        // A change is reported only when the value matches neither field. For
                        // example, if AssignmentValue equals SiteAddress, the result is false even
                        // though ProgramPath differs.
                        if (objButton.AssignmentValue != ((LaunchProgramsModel)getSetObjIBaseModel).ProgramPath && objButton.AssignmentValue != ((LaunchProgramsModel)getSetObjIBaseModel).SiteAddress)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(MultimediaModel))
                    {
                        if (objButton.AssignmentValue != ((MultimediaModel)getSetObjIBaseModel).SelectedFunction.Function)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(Windows8CharmsModel))
                    {
                        if (objButton.AssignmentValue != ((Windows8CharmsModel)getSetObjIBaseModel).SelectedCharm.Name)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(WindowsShortcutsModel))
                    {
                        if (objButton.AssignmentValue != ((WindowsShortcutsModel)getSetObjIBaseModel).SelectedShortcut.Shourtcut)
                        {
                            retValue = true;
                        }
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(DisableModel))
                    {
                        // Disable, text and hypershift models count as a change without any
                        // comparison.
                        retValue = true;
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(TextFunctionModel))
                    {
                        retValue = true;
                    }
                    else if (getSetObjIBaseModel.GetType() == typeof(HypershiftModel))
                    {
                        retValue = true;
                    }

                }
                // Any model type not listed above falls through to false.
                return retValue;
            }
        }

        private void UpdateAssignmentBinding(ButtonModel objButtonModel)
        {

            try
            {
                // Any exception thrown while rebinding is caught and discarded, so the caller
                // carries on either way.
                Charlotte4CustomizeViewControl.AssignmentBinding();

            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
