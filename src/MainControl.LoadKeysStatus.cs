/*
 * Rebuilds what the customize view shows for each button of the selected profile from the stored
 * key mappings whose IsHyperShiftMapping flag matches the argument. For each such mapping it looks
 * in the profile's button groups for the button whose key name equals the mapping's input, then
 * branches on the mapping group. Each branch sets the button's display text (AssignmentValue),
 * marks exactly one entry of its FunctionList as selected, attaches a model describing the
 * assignment and records the assignment type. It reads shared state on MainControl:
 * objKeyMappingList, objCharlotte5VM, objLightPacks, objMacroClient and lastSelectedButtonModel.
 * The order of calls is fixed: RefreshButtonGroup runs first, the mappings are applied, the
 * previously selected button and function are re-selected, and UpdateDisabledKeys runs last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contract.Common;
using Contract.DefaultMappingsLib;
using Contract.KeymappingsLib;
using Contract.LightingEffectsLib;
using Contract.MacroLib;
using Contract.MappingsLib;
using Contract.MappingState;
using Gma.System.MouseKeyHook;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;
using Synapse3.Macros.Common.Utilities;
using UserControl = System.Windows.Controls.UserControl;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Applies one layer of mappings to the buttons: true takes the mappings flagged as
        /// HyperShift mappings, false takes the rest. The method returns nothing and works only by
        /// changing ButtonModel objects in place, plus the ItemsSource of
        /// ButtonAssignmentFunctions. A button that no mapping reaches keeps the values it had
        /// after RefreshButtonGroup, and so does any property a branch below does not set.
        /// </summary>
        public void LoadKeysStatus(bool isHyperShift)
        {
            // Runs before any mapping is applied, so the button state it leaves behind is the base
            // that the branches below overwrite. A branch whose enum comparisons all fail leaves
            // AssignmentValue as it stood at this point.
            RefreshButtonGroup(isHyperShift);            
            // Mappings whose IsHyperShiftMapping differs from the argument are skipped. If no
            // mapping passes, no button is updated, but the focus restore and UpdateDisabledKeys
            // at the end still run.
            foreach (Mapping objMapping in objKeyMappingList.MappingList.Where(ctrl => ctrl.IsHyperShiftMapping == isHyperShift))
            {
                // Each mapping is tried against the button groups in order. A non-default mapping
                // stops at the first group that has a matching button (see the break at the end of
                // the body). A default mapping is applied to every group that has one.
                foreach (ButtonGroup objButtonGroup in objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                {
                    // A fresh list for each group. It stays empty for the escape and HyperShift
                    // inputs, because the name lookup below is skipped for them, and an empty list
                    // means nothing is changed for this group.
                    var filteredButtonList = new List<ButtonModel>();
                    
                    // Both sides are compared as strings, so the mapping input has to render the
                    // same text as the hardware key name. The name match then upper-cases both the
                    // button key and the input, making it case-insensitive: a button key of
                    // "space" matches an input rendered as "SPACE".
                    if ((objMapping.DKMInput.ToString() != UtilityFunctions.GetStringValue(HardwareKeyType.KEY_ESCAPE)) && (objMapping.DKMInput.ToString() != UtilityFunctions.GetStringValue(HardwareKeyType.KEY_RAZERHYPERSHIFT)))
                        filteredButtonList = objButtonGroup.ButtonList.Where(obj => obj.ButtonKey.ToUpper() == objMapping.DKMInput.ToString().ToUpper()).ToList();

                    // The JP layout is recognised by the full runtime type name of the customize
                    // view, compared as a string. If that type is renamed or moved to another
                    // namespace, the fallbacks below stop running, with no compile error.
                    if (Charlotte4CustomizeViewControl.GetType().ToString() == "Ixtelin.Synapse3.Charlotte4CustomizeViewJP.Charlotte4CustomizeViewJP")
                    {
                        //JP Special Case
                        if (filteredButtonList.Count() == 0 && objMapping.KeyInput.HID_Id == 49)
                        {
                            // Fallback used only when the name lookup found nothing and the
                            // mapping's HID_Id is 49. The button is then found by the fixed key
                            // "RIGHTALTL", compared after upper-casing the button key.
                            filteredButtonList = objButtonGroup.ButtonList.Where(obj => obj.ButtonKey.ToUpper() == "RIGHTALTL").ToList();
                        }

                        // Checked after the HID_Id 49 fallback. If that fallback already filled
                        // the list, this test fails because the list is no longer empty. Otherwise
                        // HID_Id 50 maps to the button keyed "RIGHTALTR".
                        if (filteredButtonList.Count() == 0 && objMapping.KeyInput.HID_Id == 50)
                        {
                            filteredButtonList = objButtonGroup.ButtonList.Where(obj => obj.ButtonKey.ToUpper() == "RIGHTALTR").ToList();
                        }
                    }

                    // With no matching button in this group nothing is written and there is no
                    // break, so the same mapping goes on to the next group.
                    if (filteredButtonList.Count() > 0)
                    {
                        // Only the first matching button is updated, even if the group holds
                        // several buttons with the same key. This query is lazy: it is evaluated
                        // again on every Count() and FirstOrDefault() below, against that first
                        // button's FunctionList.
                        var filteredFunctionList = filteredButtonList.FirstOrDefault().FunctionList.Where(f => f.FunctionKey.Equals("MOUSE FUNCTION"));

                        // A default mapping changes the button only when its FunctionList contains
                        // a "MOUSE FUNCTION" entry. It marks that entry selected without clearing
                        // the others, and it never sets IsMapped because of the IsDefault check at
                        // the end.
                        if (objMapping.IsDefault)
                        {
                            if (filteredFunctionList.Count() > 0)
                            {
                                // A default mapping in the DisableMapping group shows the
                                // localized Disable text and gets a DefaultModel rather than a
                                // DisableModel, so it is still presented as a default assignment.
                                if (objMapping.MappingGroup == MappingGroup.DisableMapping)
                                {
                                    // Text first, then the function selection, then the model.
                                    // None of these three assignments depends on the others, so
                                    // their order has no effect here.
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(DisableAssignmentType.Disable);
                                    filteredFunctionList.FirstOrDefault().IsSelected = true;
                                    filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new DefaultModel();
                                }
                                else
                                {
                                    // Any other default mapping keeps the mouse function selected.
                                    // Its text comes from
                                    // _keyHelper.GetAssignmentTextForCharlotte; the model and
                                    // Assignment keep their earlier values.
                                    filteredFunctionList.FirstOrDefault().IsSelected = true;
                                    filteredButtonList.FirstOrDefault().AssignmentValue = _keyHelper.GetAssignmentTextForCharlotte(objMapping);
                                }
                            }
                        }
                        else if (objMapping.MappingGroup == MappingGroup.SensitivityMapping)
                        {
                            //Update sensitivity assignment value 
                            if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Slow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Slow);
                            else if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Medium)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Medium);
                            else if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Fast)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Fast);
                            else if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.SuperFast)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.SuperFast);
                            else if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Lighting)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Lighting);
                            else if (objMapping.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Extreme)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Extreme);

                            // Selects "SENSITIVITY" and clears every other function, so exactly
                            // one entry is marked selected if the list holds that key once. If the
                            // key is missing, none is selected.
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "SENSITIVITY") ? true : false;
                            }

                            // Builds a new sensitivity model from the mapping group. Independent
                            // sets IsXYSensitivityEnabled, and X and Y go through Convert.ToInt32.
                            // For a fractional floating value that call rounds to the nearest
                            // integer, with halves going to the even neighbour: 2.5 becomes 2 and
                            // 3.5 becomes 4.
                            var objSensFncModel = new Ixtelin.Synapse3.Model.SensitivityModel(false);
                            objSensFncModel.Stage.IsXYSensitivityEnabled = objMapping.SensitivityGroup.Independent;
                            objSensFncModel.Stage.XValue = Convert.ToInt32(objMapping.SensitivityGroup.X);
                            objSensFncModel.Stage.YValue = Convert.ToInt32(objMapping.SensitivityGroup.Y);

                            // The model replaces whatever ButtonAssignmentModel the button had,
                            // and Assignment is set to the string form of
                            // AssignmentType.Sensitivity.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = objSensFncModel;
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Sensitivity);
                            // Title-cases the text with the current thread's culture. Under an
                            // English culture, "super fast" becomes "Super Fast", while a word
                            // written entirely in capitals is treated as an acronym and left as it
                            // is. Applied after the enum chain, so it also reshapes text left over
                            // from before when no case matched.
                            filteredButtonList.FirstOrDefault().AssignmentValue = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(filteredButtonList.FirstOrDefault().AssignmentValue);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.MouseMapping)
                        {
                            // Mouse mappings select only "MOUSE FUNCTION". The text then comes
                            // from the chain below, which maps each MouseAssignment value to its
                            // localized label.
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "MOUSE FUNCTION") ? true : false;
                            }

                            // Update Mouse Assignment Value
                            if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Left)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.LeftClick);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Right)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.RightClick);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Wheel_Up)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollUp);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_ForwardWheel)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ForwardScroll);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_BackWheel)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.BackwardScroll);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Wheel_Down)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollDown);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Wheel_Up_Tilt)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollUpTilt);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.Mouse_Wheel_Down_Tilt)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ScrollDownTilt);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.MiddleButton)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.MiddleClick);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.ThumbButton1)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.ThumbButton1);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.FourthButton)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.FourthButton);
                            else if (objMapping.MouseGroup.MouseAssignment == MouseAssignment.FifthButton)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MouseAssignmentType.FifthButton);

                            // Assignment type plus the mouse turbo settings: IsTurbo switches
                            // turbo on or off and KeysPerSecond becomes TurboSpeed. The keyboard
                            // branch fills the separate TurboModeKeyboard from its own group.
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Mouse);
                            filteredButtonList.FirstOrDefault().TurboModeMouse.IsEnabled = objMapping.MouseGroup.TurboMode.IsTurbo;
                            filteredButtonList.FirstOrDefault().TurboModeMouse.TurboSpeed = objMapping.MouseGroup.TurboMode.KeysPerSecond;
                            // The same current-culture title casing as the sensitivity branch, so
                            // a label such as "scroll up" shows as "Scroll Up".
                            filteredButtonList.FirstOrDefault().AssignmentValue = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(filteredButtonList.FirstOrDefault().AssignmentValue);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.WindowsShortcutMapping)
                        {
                            // Each WindowsShortcutAssignment value maps to the localized label of
                            // the same name. A value with no case here leaves AssignmentValue
                            // unchanged, and the selection, model and assignment type below are
                            // still set.
                            if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.ShowDesktop)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowDesktop);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.OpenExplorer)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.OpenExplorer);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.ShowAllOpenWindows)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowAllOpenWindows);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MinimizeDesktopWindows)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeDesktopWindows);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MinimizeAllWindows)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeAllWindows);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.CloseActiveWindow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.CloseActiveWindow);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.RenameFile)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.RenameFile);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.ShowRun)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ShowRun);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.LockPC)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.LockPC);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MinimizeActiveWindow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeActiveWindow);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MaximizeActiveWindow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MaximizeActiveWindow);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Explorer)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Explorer);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MinimizeAll)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeAll);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Run)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Run);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.AeroPeek)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.AeroPeek);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.FlipThrough3D)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.FlipThrough3D);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.MinimizeAllButActive)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.MinimizeAllButActive);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.CycleThroughTaskbar)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.CycleThroughTaskbar);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.ToggleAeroEffects)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ToggleAeroEffects);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.ToggleThrough3D)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.ToggleThrough3D);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.VolK)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.VolK);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.VolJ)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.VolJ);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Mute)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Mute);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Play)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Play);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Stop)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Stop);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Previous)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Previous);
                            else if (objMapping.WindowsShortcutGroup.WindowsShortcutAssignment == WindowsShortcutAssignment.Next)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(WindowsShortcutAssignmentType.Next);

                            // Selects only the "WINDOWS SHORTCUTS" function, clearing the others.
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "WINDOWS SHORTCUTS") ? true : false;
                            }

                            // A new, empty WindowsShortcutsModel is attached; the chosen shortcut
                            // itself is carried only in the display text. The text is then
                            // title-cased like the mouse and sensitivity labels.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new WindowsShortcutsModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.WindowsShortcut);
                            filteredButtonList.FirstOrDefault().AssignmentValue = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(filteredButtonList.FirstOrDefault().AssignmentValue);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.Windows8Charm)
                        {
                            // Windows 8 charm labels. Dock is the one value whose label name
                            // differs, showing the DockWindows label. Unlike the mouse and
                            // shortcut branches, this text is not title-cased.
                            if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Share)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Share);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Search)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Search);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Settings)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Settings);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Devices)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Devices);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Start)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Start);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Confirm)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Confirm);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Cancel)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Cancel);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Dock)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.DockWindows);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Bookmark)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Bookmark);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.NextWindow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.NextWindow);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.PreviousWindow)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.PreviousWindow);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Reader)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Reader);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Edge)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Edge);
                            else if (objMapping.Windows8CharmsGroup.Windows8CharmsAssignment == Windows8CharmsAssignment.Wedge)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(Windows8CharmsAssignmentType.Wedge);

                            // Selects only "WINDOWS 8 CHARMS".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "WINDOWS 8 CHARMS") ? true : false;
                            }
                            // Attaches a new, empty Windows8CharmsModel; the charm itself is kept
                            // only in AssignmentValue.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new Windows8CharmsModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Windows8Charm);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.InterDeviceMapping)
                        {
                            // Inter-device mappings set the assignment type before anything else.
                            // The text and the model depend on InterDeviceType, below.
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.InterDevice);
                            // Selects only "INTER-DEVICE".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "INTER-DEVICE") ? true : false;
                            }
                            // The model records the target device's product and edition IDs and is
                            // flagged as mapped. Everything else in it is filled by the
                            // type-specific blocks below.
                            var objInterDevGroup = new InterdeviceModel(false);
                            objInterDevGroup.SelectedDevice.Device.Product_ID = objMapping.InterDeviceGroup.PID;
                            objInterDevGroup.SelectedDevice.Device.Edition_ID = objMapping.InterDeviceGroup.EID;
                            objInterDevGroup.IsSelectedDeviceMapped = true;
                            // Looks up connected devices by both PID and EID. A device with the
                            // same PID and a different EID does not count as a match.
                            var pluggeddevice = ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.Where(d => d.Product_ID == objMapping.InterDeviceGroup.PID && d.Edition_ID == objMapping.InterDeviceGroup.EID);
                            // With no connected match, the button is flagged as pointing at a
                            // disconnected device. This method only ever sets the flag to true, so
                            // clearing it is left to whatever reset the button earlier.
                            if (pluggeddevice.Count() == 0)
                            {
                                filteredButtonList.FirstOrDefault().IsInterDeviceNotConnected = true;
                            }
                            // The type tests below are separate ifs, not an else-if chain, but
                            // InterDeviceType holds a single value, so at most one of them runs.
                            if (objMapping.InterDeviceGroup.InterDeviceType == InterDeviceType.Sensitivity)
                            {
                                // The option label is read from the application's resources by
                                // key, so its text follows the loaded resource dictionary.
                                objInterDevGroup.SelectedOption = new InterdeviceOptions()
                                {
                                    Option = Application.Current.TryFindResource("INTERDEVICE_OPTION_SENSITIVITY").ToString()
                                };
                                // Only the Slow level copies Independent, X and Y into the
                                // inter-device sensitivity model, with Convert.ToInt32 as above.
                                // The other levels set only the label, leaving the model's
                                // sensitivity stage at its default.
                                if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Slow)
                                {
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Slow);
                                    objInterDevGroup.ObjSensitivityModel.Stage.IsXYSensitivityEnabled = objMapping.InterDeviceGroup.SensitivityGroup.Independent;
                                    objInterDevGroup.ObjSensitivityModel.Stage.XValue = Convert.ToInt32(objMapping.InterDeviceGroup.SensitivityGroup.X);
                                    objInterDevGroup.ObjSensitivityModel.Stage.YValue = Convert.ToInt32(objMapping.InterDeviceGroup.SensitivityGroup.Y);
                                }
                                else if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Medium)
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Medium);
                                else if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Fast)
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Fast);
                                else if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.SuperFast)
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.SuperFast);
                                else if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Lighting)
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Lighting);
                                else if (objMapping.InterDeviceGroup.SensitivityGroup.SensitivityAssignment == SensitivityAssignment.Extreme)
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(SensitivityAssignmentType.Extreme);

                            }

                            // Profile-group targets use the same switch-profile option label as
                            // SwitchProfile and PNG. This block and the SwitchProfile block below
                            // do exactly the same work.
                            if (objMapping.InterDeviceGroup.InterDeviceType == InterDeviceType.ProfileGroup)
                            {
                                objInterDevGroup.SelectedOption = new InterdeviceOptions()
                                {
                                    Option = Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString()
                                };
                                // The profile is stored on the model with a GoTo action. The text
                                // is built from a fixed English prefix plus the profile name: a
                                // profile named "Work" shows "Switch Profile Work".
                                objInterDevGroup.SelectedProfile = objMapping.InterDeviceGroup.ProfileGroup;
                                objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoTo;
                                filteredButtonList.FirstOrDefault().AssignmentValue = "Switch Profile " + objMapping.InterDeviceGroup.ProfileGroup.Name;
                                // An empty lightpack GUID means no lighting change, and the text
                                // stays as set above.
                                if (objMapping.InterDeviceGroup.LightpackGuid != Guid.Empty)
                                {
                                    // The GUID is only used if it exists in objLightPacks. An
                                    // unknown GUID is ignored rather than reported, and the
                                    // model's SelectedLightPac stays unset.
                                    if (objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).Count() > 0)
                                    {
                                        // A found lightpack is attached to the model and its name
                                        // appended after " , ": the profile "Work" with lightpack
                                        // "Blue" shows "Switch Profile Work , Blue".
                                        objInterDevGroup.SelectedLightPac = objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).FirstOrDefault();
                                        filteredButtonList.FirstOrDefault().AssignmentValue += " , " + objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).FirstOrDefault().Name;
                                    }
                                }
                            }

                            // SwitchProfile targets are handled exactly like ProfileGroup targets
                            // above: same option label, GoTo action, "Switch Profile" text and
                            // lightpack suffix.
                            if (objMapping.InterDeviceGroup.InterDeviceType == InterDeviceType.SwitchProfile)
                            {
                                objInterDevGroup.SelectedOption = new InterdeviceOptions()
                                {
                                    Option = Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString()
                                };
                                objInterDevGroup.SelectedProfile = objMapping.InterDeviceGroup.ProfileGroup;
                                objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoTo;
                                filteredButtonList.FirstOrDefault().AssignmentValue = "Switch Profile " + objMapping.InterDeviceGroup.ProfileGroup.Name;
                                if (objMapping.InterDeviceGroup.LightpackGuid != Guid.Empty)
                                {
                                    if (objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).Count() > 0)
                                    {
                                        objInterDevGroup.SelectedLightPac = objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).FirstOrDefault();
                                        filteredButtonList.FirstOrDefault().AssignmentValue += " , " + objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.LightpackGuid).FirstOrDefault().Name;
                                    }
                                }
                            }

                            // Profile navigation targets use the switch-profile option label, with
                            // the action and text chosen from the navigation assignment below.
                            if (objMapping.InterDeviceGroup.InterDeviceType == InterDeviceType.PNG)
                            {
                                objInterDevGroup.SelectedOption = new InterdeviceOptions()
                                {
                                    Option = Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHPROFILE").ToString()
                                };
                                // Each of the four navigation values sets both the model's action
                                // and the matching localized label. Any other value leaves both
                                // untouched.
                                switch (objMapping.InterDeviceGroup.ProfileNavigationGroup.ProfileNavigationAssignment)
                                {
                                    case ProfileNavigationAssignment.ToggleFirstAndLastProfile:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastProfile;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastProfile);
                                        break;
                                    case ProfileNavigationAssignment.GoToFirstProfile:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToFirstProfile;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToFirstProfile);
                                        break;
                                    case ProfileNavigationAssignment.GoToNextProfile:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToNextProfile;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToNextProfile);
                                        break;
                                    case ProfileNavigationAssignment.GoToPrevProfile:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToPrevProfile;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToPrevProfile);
                                        break;
                                }
                            }

                            // Keymap targets get the switch-keymap option label. The keymap
                            // group's own LightpackGuid drives the lighting suffix here, not the
                            // inter-device group's.
                            if (objMapping.InterDeviceGroup.InterDeviceType == InterDeviceType.Keymaps)
                            {
                                objInterDevGroup.SelectedOption = new InterdeviceOptions()
                                {
                                    Option = Application.Current.TryFindResource("INTERDEVICE_OPTION_SWITCHKEYMAP").ToString()
                                };

                                // The cases build the action and the text differently: GoTo and
                                // GoToNextKeymap name a specific keymap, while the rest use a
                                // localized label.
                                switch (objMapping.InterDeviceGroup.KeymapGroup.KeymapAssignmentType)
                                {
                                    // A new Keymapping carries only the Id from the mapping. The
                                    // text is "Switch Keymap " plus the keymap name, and a
                                    // lightpack found in objLightPacks is appended after " , " as
                                    // in the profile case.
                                    case KeymapAssignmentType.KeymapAssignmentType_GoTo:
                                        objInterDevGroup.SelectedKeyMappingProfile = new Keymapping();
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToKeyMap;
                                        objInterDevGroup.SelectedKeyMappingProfile.Id = objMapping.InterDeviceGroup.KeymapGroup.Id;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = "Switch Keymap " + objMapping.InterDeviceGroup.KeymapGroup.Name;
                                        if (objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid != Guid.Empty)
                                        {
                                            if (objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).Count() > 0)
                                            {
                                                objInterDevGroup.SelectedLightPac = objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).FirstOrDefault();
                                                filteredButtonList.FirstOrDefault().AssignmentValue += " , " + objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).FirstOrDefault().Name;
                                            }
                                        }
                                        break;
                                    // Handled exactly like GoTo: the same GoToKeyMap action, a
                                    // keymap Id and the "Switch Keymap" text, so a next-keymap
                                    // mapping looks like a go-to in the editor.
                                    case KeymapAssignmentType.KeymapAssignmentType_GoToNextKeymap:
                                        objInterDevGroup.SelectedKeyMappingProfile = new Keymapping();
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToKeyMap;
                                        objInterDevGroup.SelectedKeyMappingProfile.Id = objMapping.InterDeviceGroup.KeymapGroup.Id;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = "Switch Keymap " + objMapping.InterDeviceGroup.KeymapGroup.Name;
                                        if (objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid != Guid.Empty)
                                        {
                                            if (objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).Count() > 0)
                                            {
                                                objInterDevGroup.SelectedLightPac = objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).FirstOrDefault();
                                                filteredButtonList.FirstOrDefault().AssignmentValue += " , " + objLightPacks.Where(obj => obj.Guid == objMapping.InterDeviceGroup.KeymapGroup.LightpackGuid).FirstOrDefault().Name;
                                            }
                                        }
                                        break;
                                    // The first, last, previous and toggle cases set only the
                                    // action and its localized label; SelectedKeyMappingProfile is
                                    // not created for them.
                                    case KeymapAssignmentType.KeymapAssignmentType_GoToFirstKeymap:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToFirstKeyMap;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToFirstKeyMap);
                                        break;
                                    case KeymapAssignmentType.KeymapAssignmentType_GoToLastKeymap:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToLastKeyMap;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToLastKeyMap);
                                        break;
                                    case KeymapAssignmentType.KeymapAssignmentType_GoToPrevKeyMap:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToPrevKeyMap;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToPrevKeyMap);
                                        break;
                                    case KeymapAssignmentType.KeymapAssignmentType_ToggleFirstAndLast:
                                        objInterDevGroup.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastKeymap;
                                        filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastKeymap);
                                        break;
                                }

                            }

                            // The model is attached even when no type block above matched, in
                            // which case it carries only the device IDs and the mapped flag.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = objInterDevGroup;
                        }
                        else if (objMapping.MappingGroup == MappingGroup.TextFunction)
                        {
                            // Selects only "TEXT FUNCTION".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "TEXT FUNCTION") ? true : false;
                            }
                            // The button shows the mapped text itself. An empty text gives an
                            // empty label.
                            filteredButtonList.FirstOrDefault().AssignmentValue = objMapping.TextBlockGroup.Text;

                            // A new, empty TextFunctionModel is attached; the text lives only in
                            // AssignmentValue here.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new TextFunctionModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.TextFunction);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.ProfileMapping || objMapping.MappingGroup == MappingGroup.ProfileNavigationMapping || objMapping.MappingGroup == MappingGroup.KeymapMapping)
                        {
                            // Profile, profile-navigation and keymap mappings all share the
                            // Profile assignment type and the "SWITCH PROFILE" function.
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Profile);
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "SWITCH PROFILE") ? true : false;
                            }
                            // The model takes the mapping's ProfileGroup as it is. A non-empty
                            // ProfileId sets a GoTo action and shows the profile name.
                            var objSwitchProModel = new SwitchProfileModel();
                            objSwitchProModel.SelectedProfile = objMapping.ProfileGroup;
                            if (objSwitchProModel.SelectedProfile.ProfileId != Guid.Empty)
                            {
                                objSwitchProModel.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoTo;
                                filteredButtonList.FirstOrDefault().AssignmentValue = objSwitchProModel.SelectedProfile.Name;
                            }
                            // A matching navigation value then overrides both the action and the
                            // text set for GoTo. For example, a profile with a non-empty id and a
                            // GoToNextProfile navigation shows the localized next-profile label,
                            // not the profile name.
                            switch (objMapping.ProfileNavigationGroup.ProfileNavigationAssignment)
                            {
                                case ProfileNavigationAssignment.ToggleFirstAndLastProfile:
                                    objSwitchProModel.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastProfile;
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.ToggleFirstAndLastProfile);
                                    break;
                                case ProfileNavigationAssignment.GoToFirstProfile:
                                    objSwitchProModel.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToFirstProfile;
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToFirstProfile);
                                    break;
                                case ProfileNavigationAssignment.GoToNextProfile:
                                    objSwitchProModel.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToNextProfile;
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToNextProfile);
                                    break;
                                case ProfileNavigationAssignment.GoToPrevProfile:
                                    objSwitchProModel.SelectedProfileAction = InterDevice_ProfileNavigationAssignment.GoToPrevProfile;
                                    filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(InterDevice_ProfileNavigationAssignment.GoToPrevProfile);
                                    break;
                            }
                            // A lightpack GUID that is in objLightPacks sets
                            // SwitchLightpacsProfile, stores the lightpack and appends its name
                            // after " , ". A profile "Work" with lightpack "Blue" shows "Work ,
                            // Blue". An unknown GUID is ignored.
                            if (objMapping.LightpacGroup.Guid != Guid.Empty)
                            {
                                if (objLightPacks.Where(obj => obj.Guid == objMapping.LightpacGroup.Guid).Count() > 0)
                                {
                                    objSwitchProModel.SwitchLightpacsProfile = true;
                                    objSwitchProModel.SelectedLightPac = objLightPacks.Where(obj => obj.Guid == objMapping.LightpacGroup.Guid).FirstOrDefault();
                                    filteredButtonList.FirstOrDefault().AssignmentValue += " , " + objLightPacks.Where(obj => obj.Guid == objMapping.LightpacGroup.Guid).FirstOrDefault().Name;
                                }
                            }
                            // The finished profile model replaces the button's previous model.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = objSwitchProModel;
                        }
                        else if (objMapping.MappingGroup == MappingGroup.LightingEffectsMapping)
                        {
                            // Lighting-effect mappings show the lightpack name from the mapping
                            // itself, without checking it against objLightPacks.
                            filteredButtonList.FirstOrDefault().AssignmentValue = objMapping.LightpacGroup.Name;
                            // Selects only "SWITCH LIGHTING".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "SWITCH LIGHTING") ? true : false;
                            }
                            // A new, empty SwitchLightingModel is attached, so the lightpack is
                            // carried only in the text.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new SwitchLightingModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.LightingEffect);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.MacroMapping)
                        {
                            // The macro is fetched by id through objMacroClient, and its Name
                            // becomes the button text, so renaming the macro changes what is
                            // shown.
                            Macro objMacro = objMacroClient.Get(objMapping.MacroGroup.Id);
                            filteredButtonList.FirstOrDefault().AssignmentValue = objMacro.Name;
                            // Selects only "MACRO".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "MACRO") ? true : false; ;
                            }
                            // RepeatCount is copied as it is. The playback option's numeric enum
                            // value becomes the option Id, so the Id follows the integer values of
                            // MacroPlaybackOption.
                            var objMacroModel = new MacrosConfigrationModel() { RepeatCount = objMapping.MacroGroup.RepeatCount };
                            objMacroModel.SelectedPlybackOption.Id = (int)objMapping.MacroGroup.MacroPlaybackOption;
                            // Each playback enum value maps to the string form of the
                            // PlayBackOptionsEnum member of the same name. A value not listed
                            // leaves Option as the model created it.
                            switch (objMapping.MacroGroup.MacroPlaybackOption)
                            {
                                case MacroPlaybackOption.PlayForInfinity:
                                    objMacroModel.SelectedPlybackOption.Option = UtilityFunctions.GetStringValue(PlayBackOptionsEnum.PlayForInfinity);
                                    break;
                                case MacroPlaybackOption.PlayPressAndReleaseOrder:
                                    objMacroModel.SelectedPlybackOption.Option = UtilityFunctions.GetStringValue(PlayBackOptionsEnum.PlayPressAndReleaseOrder);
                                    break;
                                case MacroPlaybackOption.PlayRepeatedlyWhenClicked:
                                    objMacroModel.SelectedPlybackOption.Option = UtilityFunctions.GetStringValue(PlayBackOptionsEnum.PlayRepeatedlyWhenClicked);
                                    break;
                                case MacroPlaybackOption.PlayRepeatedlyWhenHeld:
                                    objMacroModel.SelectedPlybackOption.Option = UtilityFunctions.GetStringValue(PlayBackOptionsEnum.PlayRepeatedlyWhenHeld);
                                    break;
                                case MacroPlaybackOption.PlayUntilClickedAgain:
                                    objMacroModel.SelectedPlybackOption.Option = UtilityFunctions.GetStringValue(PlayBackOptionsEnum.PlayUntilClickedAgain);
                                    break;
                            }
                            UtilityFunctions.ConvertDevice(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice);
                            // IsMacro is set only in this branch. Together with the configuration
                            // model and the MacroProfile assignment type, it marks the button as a
                            // macro button.
                            filteredButtonList.FirstOrDefault().IsMacro = true;
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = objMacroModel;
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.MacroProfile);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.Multimedia)
                        {
                            if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Play)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Play);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Mute)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Mute);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Volume_Down)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.VolumeDown);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Volume_Up)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.VolumeUp);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Previous)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Previous);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.Music_Next)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Next);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WWW_Back)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Back);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WWW_Next || objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WWW_Forward )
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Forward);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WWW_Stop)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Stop);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WWW_Web_Home)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.Home);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.MicrophoneMute)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.MuteMicrophone);
                            else if (objMapping.MultimediaGroup.MultimediaAssignment == MultimediaAssignment.WebSearch)
                                filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(MultimediaAssignmentType.WebSearch);

                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "MULTIMEDIA") ? true : false;
                            }
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new MultimediaModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Multimedia);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.KeyboardMapping)
                        {
                            // Starts from an empty string so that a mapping without a key group
                            // shows an empty label.
                            string strAssignmentValue = string.Empty;
                            // With no key group, the assignment text stays empty and the turbo
                            // settings are kept.
                            if (objMapping.KeyGroup != null)
                            {
                                // The text is the modifier name followed by the key name. The key
                                // name is resolved with the Extended flag from the modifier flags.
                                // The turbo settings are read from the same group.
                                strAssignmentValue = RzKeyConverter.GetRzModifierName((int)objMapping.KeyGroup.KeyAssignment.Modifier);
                                strAssignmentValue += _keyLib.GetKeyName(objMapping.KeyGroup.KeyAssignment.Scancode, objMapping.KeyGroup.KeyAssignment.Modifier.HasFlag(Modifier.Extended), objMapping.KeyGroup.KeyAssignment.VirtualKey);
                                filteredButtonList.FirstOrDefault().TurboModeKeyboard.IsEnabled = objMapping.KeyGroup.TurboMode.IsTurbo;
                                filteredButtonList.FirstOrDefault().TurboModeKeyboard.TurboSpeed = objMapping.KeyGroup.TurboMode.KeysPerSecond;
                            }

                            filteredButtonList.FirstOrDefault().AssignmentValue = strAssignmentValue;
                            // The same text and the button key are passed to
                            // _keyboardFunctionCommon together with the mapping, after the
                            // button's own text has been set.
                            _keyboardFunctionCommon.SetKeyboardFunctionAssignmentValue(objMapping, strAssignmentValue, filteredButtonList.FirstOrDefault().ButtonKey);
                            // Selects only "KEYBOARD FUNCTION".
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "KEYBOARD FUNCTION") ? true : false;
                            }
                            // A new, empty KeyboardFunctionModel is attached; the key is carried
                            // in the text and the turbo settings set above.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new KeyboardFunctionModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.KeyboardFunction);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.DisableMapping)
                        {
                            // A non-default disable mapping shows the localized Disable label,
                            // selects only "DISABLE" and attaches a DisableModel. This is unlike
                            // the default disable case near the top, which keeps the mouse
                            // function and a DefaultModel.
                            filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetLocalizedValue(DisableAssignmentType.Disable);
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "DISABLE") ? true : false;
                            }

                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new DisableModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.Disable);
                            // IsDisabled is set here and, when the profile is in dual mode, in the
                            // HyperShift branch. This method never clears it.
                            filteredButtonList.FirstOrDefault().IsDisabled = true;

                        }
                        else if (objMapping.MappingGroup == MappingGroup.LaunchProgram)
                        {
                            // A non-empty Path takes priority over Url. If both are empty, the
                            // text is unchanged and neither SelectedProgram nor SelectedWebsite is
                            // set.
                            var objLaunchPrgModel = new LaunchProgramsModel();
                            if (objMapping.LaunchGroup.Path != "")
                            {
                                // Shows only the last segment after splitting on backslashes.
                                // "C:\Tools\app.exe" gives "app.exe", a path with no backslash is
                                // shown whole, and a path ending in a backslash gives an empty
                                // label.
                                var strFileName = objMapping.LaunchGroup.Path.Split('\\')[objMapping.LaunchGroup.Path.Split('\\').Length - 1];
                                filteredButtonList.FirstOrDefault().AssignmentValue = strFileName;
                                objLaunchPrgModel.SelectedProgram = true;
                            }
                            else if (objMapping.LaunchGroup.Url != "")
                            {
                                // The URL is shown in full, with no shortening.
                                filteredButtonList.FirstOrDefault().AssignmentValue = objMapping.LaunchGroup.Url;
                                objLaunchPrgModel.SelectedWebsite = true;
                            }
                            // Selects only "LAUNCH PROGRAM", then attaches the launch model and
                            // the LaunchProgram assignment type.
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == "LAUNCH PROGRAM") ? true : false;
                            }

                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = objLaunchPrgModel;
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.LaunchProgram);
                        }
                        else if (objMapping.MappingGroup == MappingGroup.IxtelinHshift)
                        {
                            // The HyperShift label comes from GetStringValue rather than
                            // GetLocalizedValue, unlike most of the labels above.
                            filteredButtonList.FirstOrDefault().AssignmentValue = UtilityFunctions.GetStringValue(HyperShiftAssignmentType.Default);
                            // Every function except "IXTELIN HYPERSHIFT" is cleared and skipped;
                            // the HyperShift entry is selected. In dual mode the button is also
                            // disabled when that entry is reached.
                            foreach (AssignmentFunctions objAssignmentFunctions in filteredButtonList.FirstOrDefault().FunctionList)
                            {
                                // Disable Hypershift mapping for Dual mode profile.
                                if (objAssignmentFunctions.FunctionKey != "IXTELIN HYPERSHIFT")
                                {
                                    objAssignmentFunctions.IsSelected = false;
                                    continue;
                                }
                                // Depends on the selected profile's IsDualMode at the time of
                                // loading, so switching the profile's mode takes effect only on
                                // the next load.
                                if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
                                {
                                    filteredButtonList.FirstOrDefault().IsDisabled = true;
                                }
                                objAssignmentFunctions.IsSelected = true;
                            }

                            // In case HyperShift mapping has set, but currently profile is Dual mode
                            if (objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode)
                            {
                                // Repeats the dual-mode disable after the loop, so the button is
                                // disabled even when its FunctionList has no "IXTELIN HYPERSHIFT"
                                // entry.
                                filteredButtonList.FirstOrDefault().IsDisabled = true;
                            }
                            // Attaches a new HypershiftModel and the HyperShift assignment type,
                            // whether or not the button was disabled.
                            filteredButtonList.FirstOrDefault().ButtonAssignmentModel = new HypershiftModel();
                            filteredButtonList.FirstOrDefault().Assignment = UtilityFunctions.GetStringValue(AssignmentType.HyperShift);
                        }
                        // Default mappings neither set IsMapped nor break, so they go on to the
                        // remaining groups.
                        if (!objMapping.IsDefault)
                        {
                            // MiddleMapping never marks a button as mapped. No branch above
                            // handles that group, so such a mapping changes nothing on the button,
                            // but it still ends the search through the groups.
                            if (objMapping.MappingGroup != MappingGroup.MiddleMapping)
                                filteredButtonList.FirstOrDefault().IsMapped = true;
                            // Leaves only the button-group loop, so a non-default mapping changes
                            // at most one button. The outer loop then moves to the next mapping,
                            // and a later mapping for the same key overwrites this one.
                            break;
                        }
                    }
                }
            }


            // Restores the selection after the buttons have been rebuilt. With no stored button,
            // nothing is focused and ButtonAssignmentFunctions keeps its current source.
            if (lastSelectedButtonModel != null)
            {
                foreach (ButtonGroup objButtonGroup in objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                {
                    // This lookup compares ButtonKey exactly, unlike the upper-cased match used
                    // for mappings. The loop visits every group, so if several groups hold that
                    // key, each match is focused and ItemsSource ends up on the last one.
                    var matchingButton = objButtonGroup.ButtonList.Where(x => x.ButtonKey == lastSelectedButtonModel.ButtonKey).FirstOrDefault();
                    if (matchingButton != null)
                    {
                        matchingButton.IsFocused = true;
                        // The function list panel is bound to the rebuilt button's FunctionList,
                        // so it shows the selection flags set by the mapping branches.
                        ButtonAssignmentFunctions.ItemsSource = matchingButton.FunctionList;
                        // The function to restore is read from the stored model's own
                        // FunctionList. If nothing was selected there, the selection from the
                        // mapping branches is kept.
                        var lastSelectedFunction = lastSelectedButtonModel.FunctionList.FirstOrDefault(x => x.IsSelected == true);
                        if (lastSelectedFunction!=null)
                        {
                            foreach (AssignmentFunctions objAssignmentFunctions in matchingButton.FunctionList)
                            {
                                // Selects the function with the same FunctionKey and clears the
                                // rest. This overrides the selection the mapping branch made, so
                                // the function tab that was selected before the reload stays
                                // selected.
                                objAssignmentFunctions.IsSelected = (objAssignmentFunctions.FunctionKey == lastSelectedFunction.FunctionKey) ? true : false;
                            }
                        }
                    }
                }
            }
            // Called last, after every mapping and the focus restore, so it works on the buttons
            // in their final state for this load.
            UpdateDisabledKeys(false);
        }
    }
}
