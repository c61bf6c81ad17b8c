/*
 * Handles the main customization control's load and unload, and records key combinations typed for
 * a keyboard-function assignment. Loaded subscribes to plugged-device changes and puts the
 * customize view back at the top of MainStack. Unloaded undoes that: it detaches events, disposes
 * the service clients, unloads the sub-controls and clears DataContext. While the window is in the
 * foreground, the global key-down handler builds a display name for the pressed key and starts a
 * 70 ms timer. The first of that timer or the key-up writes a name into the txtKeyCode text block
 * and stops the timer.
 */
using Contract.Common;
using Gma.System.MouseKeyHook;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Logging;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ViewModel;
using Ixtelin.Synapse3.ProfileControl;
using Ixtelin.Synapse3.TurboMode;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Contract.MappingsLib;
using Path = System.Windows.Shapes.Path;
using Forms = System.Windows.Forms;
using System.Windows.Markup;
using Ixtelin.Synapse3.SystemGameModeControl;
using Ixtelin.Synapse3.CommonFunctionKeyControl;
using Ixtelin.Synapse3.ButtonAssignment;
using Synapse3.Macros.Common.Utilities;
using Ixtelin.Synapse3.SystemColorProfileControl;
using Ixtelin.Synapse3.CommonSystemBrightness;
using Ixtelin.Synapse3.CombinedLightingEffects;
using Ixtelin.Synapse3.CommonScreenRefresh;
using static Ixtelin.Synapse3.Common.UtilityFunctions;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Main Control Unload
        /// </summary>
        private void MainControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // High-contrast reset path returns before any other teardown, so on that path events,
            // clients, hooks and the DataContext are left in place for the next load. Only the
            // device handler is detached, since the next load attaches it again.
            if (ApplicationSetting.GetApplicationSettingInstance().WindowsHighContrastTheme)
            {
                //Reset windows high contrast theme
                ApplicationSetting.GetApplicationSettingInstance().WindowsHighContrastTheme = false;
                ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.CollectionChanged -= this.PlugedDevices_CollectionChanged;
                return;
            }

            // If the first-load Hypershift popup is still showing, it is hidden and
            // IsHypershiftFirstLoad is cleared and saved through UpdateSetting, so
            // MainControl_Loaded will not show it again.
            if (popUpIxtelinHypershift.Visibility == Visibility.Visible)
            {
                popUpIxtelinHypershift.Visibility = Visibility.Hidden;
                animationIxtelinHypershift.Visibility = Visibility.Hidden;

                ApplicationSetting.GetApplicationSettingInstance().IsHypershiftFirstLoad = false;
                UpdateSetting();
            }

            ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.CollectionChanged -= this.PlugedDevices_CollectionChanged;

            ((StackPanel)this.FindName("MainStack")).Children.RemoveAt(0);
            // The view was just removed from MainStack at index 0, where MainControl_Loaded
            // inserts it. Its Borders and its Path named Key_Enter get transparent brushes, so it
            // goes back into the stack without these colors on the next load.
            foreach (Border border in FindVisualChildren<Border>((UIElement)this.Charlotte4CustomizeViewControl))
            {
                border.Background = Brushes.Transparent;
                border.BorderBrush = Brushes.Transparent;
            }

            foreach (Path keyenter in FindVisualChildren<Path>((UIElement)this.Charlotte4CustomizeViewControl).Where(p => p.Name.Equals("Key_Enter")))
            {
                keyenter.Fill = Brushes.Transparent;
                keyenter.Stroke = Brushes.Transparent;
            }

            //Making the flag true so that Tab Index change wont trigger in this screen.
            selectedTabIndexInitialized = true;
            // -1 leaves no plugin tab selected; the flag set just above suppresses the handling
            // this change would otherwise trigger.
            tbPluginSubMenu.SelectedIndex = -1;

            // The visibility flag is cleared before ShowHideButtonMapping is called, so the call
            // receives the new false value for this panel and the current value for the other.
            if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible)
            {
                ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible = false;
                ShowHideButtonMapping(pnlButtonListing, false, ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible, rectDummyButtonList, 227);
            }
            if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible)
            {
                ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible = false;
                ShowHideButtonMapping(pnlButtonAssignments, false, ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible, ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible, rectDummyButtonList, 227);
            }
            // Drops the button models held for the assignment panel, so the next load starts
            // without them.
            getSetObjIBaseModel = null;
            oldButtonActionBaseModel = null;

            btnDualModeToggle.IsChecked = false;
            // Each removal matches a subscription made on load. UtilityFunctions.LanguageChange is
            // referenced through the class, so while subscribed it keeps a reference to this
            // control.
            Application.Current.MainWindow.SizeChanged -= this.MainWindow_SizeChanged;
            UtilityFunctions.LanguageChange -= this.UtilityFunctions_LanguageChanged;
            GamingModeControl.UpdateDisableKeys -= this.GamingModeControl_UpdateDisableKeys;
            FunctionKeyControl.FunctionKeyModeChanged -= this.FunctionKeyControl_FunctionKeyModeChanged;

            objCharlotte5VM.MuxControlWithRefreshRateVM.GpuModeChanged -= MuxCtl_GpuModeChanged;
            custProfile.ReloadProfiles -= this.ReloadProfiles;
            custProfile.ResetProfile -= this.ResetProfile;
            custProfile.InvokeProfileActions -= this.CustProfile_InvokeProfileActions;
            BrightnessControl.UncheckBatterySlider -= BrightnessControl_UncheckBatterySlider;

            UtilityFunctions.RemoveCurrentPluginCallBack();

            // dec may be null, and its three events are detached only when it is set.
            if (dec != null)
            {
                dec.OnProfileChanged -= this.Dec_OnProfileChanged;
                dec.OnMappingsChanged -= this.Dec_OnMappingsChanged;
                dec.OnEventResetOnboardMemChanged -= this.Dec_OnEventResetOnboardMemChanged;
            }

            objCharlotte5VM.GetCharlotte4.PropertyChanged -= this.GetCharlotte4_PropertyChanged;

            bCustomizeTab = false;
            bLightingTab = false;
            bPerformanceTab = false;
            bDisplayTab = false;
            // Each client is disposed with ?. and then set to null, so a repeated unload skips it.
            // Any later use needs a new instance; the key-down handler uses _keyLib.
            objProfileControllerClient?.Dispose();
            objProfileControllerClient = null;
            objMacroClient?.Dispose();
            objMacroClient = null;
            objMappingClient?.Dispose();
            objMappingClient = null;
            _defaultMappingsClient?.Dispose();
            _defaultMappingsClient = null;
            _keyLib?.Dispose();
            _keyLib = null;
            _keyHelper?.Dispose();
            _keyHelper = null;
            effectsClient?.Dispose();
            effectsClient = null;
            _mappingStateClient?.Dispose();
            _mappingStateClient = null;

            btnGroupListJson = string.Empty;

            // Each sub-control is unloaded only if present, through ?.
            LightingEffects?.Unload();
            BrightnessControl?.Unload();
            GamingModeControl?.Unload();
            ScreenRefreshCtl?.Unload();
            objCharlotte5VM.MuxControlWithRefreshRateVM?.Unload();
            GameModeCtl?.Unload();
            ColorCtl?.Unload();
            ((UserControl)this.Charlotte4CustomizeViewControl).DataContext = null;
            RemoveHooks();
            DataContext = null;
        }

        /// <summary>
        /// Main Control Loaded
        /// </summary>
        private void MainControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on every load and removed on unload, so a load and unload pair leaves
            // exactly one subscription.
            ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.CollectionChanged += PlugedDevices_CollectionChanged;
            // The customize view is inserted at index 0 only when MainStack holds no
            // ICustomizeView child, so repeated loads never add it twice. Index 0 is also where
            // MainControl_Unloaded removes it.
            RzLogger.UIPerformanceTimeLog("MainControl_Loaded Start");
            StackPanel stackPanel = (StackPanel)this.FindName("MainStack");
            if (stackPanel != null)
            {
                if (stackPanel.Children.OfType<ICustomizeView>().Count() == 0)
                {
                    stackPanel.Children.Insert(0, (UIElement)this.Charlotte4CustomizeViewControl);
                }
            }

            // display Ixtelin Hypershift popup
            if (ApplicationSetting.GetApplicationSettingInstance().IsHypershiftFirstLoad)
            {
                // MainControl_Unloaded hides this popup and clears the first-load flag if the
                // popup is still visible then.
                popUpIxtelinHypershift.Visibility = Visibility.Visible;
                animationIxtelinHypershift.Visibility = Visibility.Visible;
            }
            RzLogger.UIPerformanceTimeLog("MainControl_Loaded End");
        }

        /// <summary>
        /// If device state change
        /// </summary>
        private void PlugedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // DataContext is null after an unload, and nothing is refreshed then.
            if (DataContext == null)
            {
                return;
            }
            // On Add, keys refresh only when some button is marked IsInterDeviceNotConnected. On
            // other actions they refresh only when some button has an InterdeviceModel assignment.
            // The first match refreshes once and returns, so each event causes at most one reload.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ButtonGroup buttonGroup in ((Charlotte5VM)DataContext).GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                    {
                        foreach (ButtonModel buttonModel in buttonGroup.ButtonList)
                        {
                            if (buttonModel.IsInterDeviceNotConnected)
                            {
                                LoadKeysStatus(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);
                                Charlotte4CustomizeViewControl.AssignmentBinding();
                                return;
                            }
                        }
                    }
                    break;

                default:
                    foreach (ButtonGroup buttonGroup in ((Charlotte5VM)DataContext).GetCharlotte4.SelectedProfile.GetSetButtonGroup)
                    {
                        foreach (ButtonModel buttonModel in buttonGroup.ButtonList)
                        {
                            if (buttonModel.ButtonAssignmentModel is InterdeviceModel)
                            {
                                LoadKeysStatus(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);
                                Charlotte4CustomizeViewControl.AssignmentBinding();
                                return;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reload profile if changes happened
        /// </summary>
        private void ReloadProfiles()
        {
            // Basic mode skips the reload. Otherwise profiles for the current device handle are
            // fetched, and those not yet in GetProfileList are wrapped and appended. The list is
            // then rebuilt sorted by ProfileNameLocal. For example, shown A, C and fetched A, B, C
            // gives A, B, C. Profiles are only added here, never removed.
            if (!ApplicationSetting.GetApplicationSettingInstance().IsBasicMode)
            {
                objProfileList = objProfileControllerClient.GetProfilesByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                foreach (Profile o in objProfileList.Except(objCharlotte5VM.GetProfileList.Select(x => x.DeviceProfile)).ToList())
                {
                    Charlotte4Profile objCharlotte4Profile = new Charlotte4Profile();
                    objCharlotte4Profile.DeviceProfile = o;
                    objCharlotte4Profile.ProfileNameLocal = o.Name;
                    objCharlotte5VM.GetCharlotte4.GetProfileList.Add(objCharlotte4Profile);
                }
                objCharlotte5VM.GetProfileList = new ObservableCollection<Charlotte4Profile>(objCharlotte5VM.GetCharlotte4.GetProfileList.OrderBy(o => o.ProfileNameLocal));
            }
        }

        /// <summary>
        /// The four gaming-mode values are copied into the selected profile before
        /// UpdateDisabledKeys runs. Exceptions from rebinding the view are caught and ignored, so
        /// they never reach the caller raising the event.
        /// </summary>
        private void GamingModeControl_UpdateDisableKeys(int state, bool windowsKey, bool isAltTabKey, bool isAltF4Key, bool isGameRunning)
        {
            objCharlotte5VM.SelectedProfile.GetGamingMode.GamingModeState = state;
            objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableWindowsKey = windowsKey;
            objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableAltTab = isAltTabKey;
            objCharlotte5VM.SelectedProfile.GetGamingMode.IsDisableAltF4 = isAltF4Key;
            UpdateDisabledKeys(isGameRunning);
            try
            {
                Charlotte4CustomizeViewControl.AssignmentBinding();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads key mappings for the current device before the key status and bindings are
        /// refreshed, then rebinds ButtonAssignmentList to the button groups. Any exception is only
        /// logged.
        /// </summary>
        private void FunctionKeyControl_FunctionKeyModeChanged()
        {
            try
            {
                objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                LoadKeysStatus(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);
                Charlotte4CustomizeViewControl.AssignmentBinding();
                ButtonAssignmentList.ItemsSource = objCharlotte5VM.GetCharlotte4.SelectedProfile.GetSetButtonGroup;
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("Exception:" + ex);
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the update on the UI thread and blocks the calling thread until
        /// it finishes. Nothing happens unless a plugin tab is selected and a profile with the
        /// given id exists. The profile is then selected on the main view model and on each of the
        /// three dropdowns' view models, and SetProfile is called by name.
        /// </summary>
        private void Dec_OnProfileChanged(Device device, Guid guid)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (tbPluginSubMenu.SelectedItem != null)
                {
                    Charlotte4Profile targetProfile = ((Charlotte5VM)DataContext).GetCharlotte4.GetProfileList.FirstOrDefault(p => p.DeviceProfile.ProfileId == guid);
                    if (targetProfile != null)
                    {
                        ((Charlotte5VM)this.DataContext).GetCharlotte4.SelectedProfile = targetProfile;
                        custProfile.SetProfile(targetProfile.DeviceProfile.Name);
                        ((Charlotte5VM)profileDropdownLighting.DataContext).GetCharlotte4.SelectedProfile = targetProfile;
                        ((Charlotte5VM)this.DataContext).GetCharlotte4.IsCallFromUI = false;
                        // IsCallFromUI is false only while the lighting dropdown's SetProfile
                        // runs, and is set to true afterwards whatever it was before.
                        profileDropdownLighting.SetProfile(targetProfile.DeviceProfile.Name);
                        ((Charlotte5VM)this.DataContext).GetCharlotte4.IsCallFromUI = true;
                        ((Charlotte5VM)profileDropdownDisplay.DataContext).GetCharlotte4.SelectedProfile = targetProfile;
                        profileDropdownDisplay.SetProfile(targetProfile.DeviceProfile.Name);
                        ((Charlotte5VM)profileDropdownPerformance.DataContext).GetCharlotte4.SelectedProfile = targetProfile;
                        profileDropdownPerformance.SetProfile(targetProfile.DeviceProfile.Name);
                    }
                }
            }));
        }

        /// <summary>
        /// Returns true only when the foreground window belongs to this process and neither the
        /// turbo-mode text box nor the profile window has focus, so typing there is not captured.
        /// GetForegroundWindow returns zero when no window is active.
        /// </summary>
        public bool ApplicationIsActivated()
        {
            var activatedHandle = GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
            {
                return false;       // No window is currently activated
            }

            var procId = Process.GetCurrentProcess().Id;
            int activeProcId;
            GetWindowThreadProcessId(activatedHandle, out activeProcId);

            return activeProcId == procId && !TurboModeControl.IsTextBoxFocused() && !custProfile.IsProfileWindowFocused();
        }

        /// <summary>
        /// Acts only when the app is active, ValidateKeyUp passes and the assignment area shows a
        /// KeyboardFunction. If key recording is selected, originalCombination is written, which
        /// lacks the held-key prefixes. Stopping the timer then makes an already queued timer
        /// callback do nothing, because it checks _timer for null.
        /// </summary>
        private void GlobalHook_KeyUpExt(object sender, KeyEventArgsExt e)
        {
            if (!ApplicationIsActivated()) return;
            if (!ValidateKeyUp(e)) return;
            if (!string.IsNullOrEmpty(ButtonAssignmentContent.Content?.ToString()) && ButtonAssignmentContent.Content.GetType() == typeof(KeyboardFunction))
            {
                if (!string.IsNullOrEmpty(originalCombination) && _keyboardFunctionCommon.IsKeyRecordingSelected())
                {
                    SetKeyCodeVal(originalCombination);
                    EnableCancelSaveButton();
                }
                StopKeyDownTimer();
            }
        }

        /// <summary>
        /// Keyboard focus moves to the cancel button on every key down while active. A special key
        /// press is marked handled and recorded nothing.
        /// </summary>
        private void GlobalHook_KeyDownExt(object sender, KeyEventArgsExt e)
        {
            if (ApplicationIsActivated())
            {
                if (IsHandleKeyDown(e))
                {
                    e.Handled = true;
                }

                Keyboard.Focus(btnButtonAssignmentCancel);
                if (!CheckSpecialKeyPress(e.KeyCode))
                {
                    // Both names are cleared on each key down, so only the latest key and the
                    // modifiers held with it are recorded.
                    originalCombination = string.Empty;
                    pressedKeyName = string.Empty;
                    scanCode = (ushort)e.ScanCode;
                    virtualKey = (ushort)e.KeyCode;
                    // The modifier comes from the key code. Extended keys also get
                    // Modifier.Extended, which selects the extended name in _keyLib.GetKeyName.
                    int rzModifier = RzKeyConverter.GetRzModifierForMappings((int)e.KeyCode);
                    modifier = (Modifier)rzModifier;

                    if (e.IsExtended)
                    {
                        extendedKey = ExtendedKey.Extended;
                        modifier = modifier | Modifier.Extended;
                    }
                    else
                    {
                        extendedKey = ExtendedKey.NotExtended;

                    }

                    string modifierName = string.Empty;
                    string keyName = string.Empty;
                    // F22 and F24 get no key or modifier name, and the left-Ctrl check below skips
                    // them as well.
                    if (e.KeyCode != Forms.Keys.F22 && e.KeyCode != Forms.Keys.F24)
                    {
                        modifierName = RzKeyConverter.GetRzModifierName(rzModifier);
                        keyName = modifierName + _keyLib.GetKeyName(scanCode, modifier.HasFlag(Modifier.Extended), ApplicationSetting._instance.CurrentDevice.Layout);
                    }
                    // Held Shift, Ctrl and Alt keys are read from WPF's keyboard state and added
                    // as prefixes. For example, with modifierName empty, keyName "A" and left Ctrl
                    // held, pressedKeyName ends as "Ctrl + A".
                    if (Keyboard.IsKeyDown(Key.LeftShift) && !pressedKeyName.Contains("Shift"))
                    {
                        pressedKeyName += "Shift + ";
                    }
                    if (Keyboard.IsKeyDown(Key.RightShift) && !pressedKeyName.Contains("Right Shift"))
                    {
                        pressedKeyName += "Right Shift + ";
                    }
                    if (Keyboard.IsKeyDown(Key.LeftCtrl)
                        && e.KeyCode != Forms.Keys.F22 && e.KeyCode != Forms.Keys.F24 && !pressedKeyName.Contains("Ctrl"))
                    {
                        pressedKeyName += "Ctrl + ";
                    }
                    if (Keyboard.IsKeyDown(Key.RightCtrl) && !pressedKeyName.Contains("Right Ctrl"))
                    {
                        pressedKeyName += "Right Ctrl + ";
                    }
                    if (Keyboard.IsKeyDown(Key.LeftAlt) && !pressedKeyName.Contains("Alt"))
                    {
                        pressedKeyName += "Alt + ";
                    }
                    if (Keyboard.IsKeyDown(Key.RightAlt) && !pressedKeyName.Contains("Right Alt"))
                    {
                        pressedKeyName += "Right Alt + ";
                    }
                    // The key name is appended only if the prefixes do not already contain it,
                    // compared case-insensitively.
                    if (!pressedKeyName.ToLower().Contains(keyName.ToLower()))
                    {
                        pressedKeyName += keyName;
                    }
                    // When the key itself has a modifier name, the held-key prefixes are dropped
                    // and only keyName remains.
                    if (modifierName != string.Empty)
                    {
                        pressedKeyName = keyName;
                    }
                    originalCombination = keyName;
                    // A timer is created only if none exists, so further key downs do not restart
                    // it. It fires 70 ms after the first key down of a sequence.
                    if (_timer == null)
                    {
                        _timer = new System.Timers.Timer { Enabled = true, Interval = 70 };
                        _timer.Elapsed += _timer_Elapsed;
                        _timer.Start();
                    }

                }
                else
                {
                    e.Handled = true;
                }
            }

        }
        /// <summary>
        /// System.Timers.Timer raises Elapsed off the UI thread, so the work is queued to the
        /// dispatcher. A null _timer means a key-up already stopped it, and the callback then does
        /// nothing. Otherwise pressedKeyName, with its prefixes, is written if recording is
        /// selected, and the timer is stopped so it acts only once.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.BeginInvoke((System.Action)(() =>
            {
                if (_timer != null)
                {
                    if (!string.IsNullOrEmpty(ButtonAssignmentContent.Content?.ToString()) && ButtonAssignmentContent.Content.GetType() == typeof(KeyboardFunction))
                    {
                        if (!string.IsNullOrEmpty(pressedKeyName) && _keyboardFunctionCommon.IsKeyRecordingSelected())
                        {
                            SetKeyCodeVal(pressedKeyName);
                            EnableCancelSaveButton();
                        }
                    }
                    StopKeyDownTimer();
                }
            }));
        }

        /// <summary>
        /// Detaches, stops, disposes and clears the timer; when no timer exists this does nothing.
        /// </summary>
        private void StopKeyDownTimer()
        {
            if (_timer != null)
            {
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// The value goes both to the visible text block and to _keyboardFunctionCommon.
        /// </summary>
        private void SetKeyCodeVal(string val)
        {
            GetKeyCodeControl().Text = val;
            _keyboardFunctionCommon.SetTextBoxKey(val);
        }

        private TextBlock GetKeyCodeControl()
        {
            // Walks from ButtonAssignmentContent to its first ContentPresenter, then through the
            // KeyboardFunction and its StackPanel content to txtKeyCode. The casts throw if that
            // structure differs, and callers first check that the content is a KeyboardFunction.
            return (TextBlock)((StackPanel)((KeyboardFunction)FindVisualChild<ContentPresenter>(ButtonAssignmentContent).Content).Content).FindName("txtKeyCode");
        }
    }
}
