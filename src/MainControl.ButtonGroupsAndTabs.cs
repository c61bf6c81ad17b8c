/*
 * Loads a device-layout-specific button assignment list as JSON text and rebuilds the selected
 * profile's button groups from it. While rebuilding, it hides some keys and fills default
 * assignments according to whether the hypershift layer is being shown. It also drives the plugin
 * sub-menu tabs. Mouse-down and mouse-up handlers keep isMouseDown and isMouseUp. The preview
 * handler may prompt to save a pending remap, then selects the tab, runs that tab's one-time
 * initialization, and rewires the profile dropdown events. While the mouse is held, selection
 * changes are reverted to the sub-menu index recorded as current in the navigation history.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.CommonResources.Common;
using Ixtelin.Synapse3.Logging;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ViewModel;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        private void LoadButtonGroups()
        {
            // The path is the executing assembly's folder plus the current device's Layout value,
            // so each layout reads its own list. Nothing here catches a missing file; StreamReader
            // throws in that case.
            using (StreamReader sr = new StreamReader(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/ButtonAssignmentList_Charlotte4_" + ((Contract.Common.Device)ApplicationSetting._instance.CurrentDevice).Layout + ".txt"))
            {
                // Only the raw text is kept here; RefreshButtonGroup deserializes it on each call.
                btnGroupListJson = sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Hooked to each profile dropdown's ResetProfile event in the tab handler; it goes
        /// straight to ReloadProfile.
        /// </summary>
        private void ResetProfile(bool isKeyBindToBeReset)
        {
            ReloadProfile();
        }

        /// <summary>
        /// Makes the view model see a profile swap without changing which profile is selected.
        /// SelectedProfile is cleared and then set back, while IsCallFromUI and
        /// IsCallFromRemoveProfile are held at chosen values during both assignments.
        /// </summary>
        private void ReloadProfile()
        {
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsCallFromUI = false;
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsCallFromRemoveProfile = true;

            // The same profile object is reassigned at the end, so the reference must be taken
            // before SelectedProfile is nulled.
            var currentProfile = this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile;
            // The clone gets a fresh GUID as its name, so the DeviceProfile swapped in carries a
            // name that differs from the one it replaces.
            var defaultProfileData = currentProfile.DeviceProfile.Clone();
            defaultProfileData.Name = Convert.ToString(Guid.NewGuid());

            this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile.DeviceProfile = defaultProfileData;
            // The null assignment runs with IsCallFromRemoveProfile true; the restore below runs
            // with it false.
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile = null;

            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsCallFromRemoveProfile = false;
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile = currentProfile;
            // currentProfile is the object now selected again, so this renames the cloned
            // DeviceProfile from the temporary GUID back to ProfileNameLocal.
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile.DeviceProfile.Name = currentProfile.ProfileNameLocal;
            // IsCallFromUI goes back to true only after every assignment is done.
            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsCallFromUI = true;
        }

        /// <summary>
        /// Rebuilds the selected profile's button groups from btnGroupListJson and sets per-button
        /// visibility and defaults. isHyperShift selects which key set is visible. When the JSON is
        /// null, the existing collection is processed instead of a fresh one.
        /// </summary>
        private void RefreshButtonGroup(bool isHyperShift)
        {
            if (btnGroupListJson != null)
                objCharlotte5VM.SelectedProfile.GetSetButtonGroup = JsonConvert.DeserializeObject<ObservableCollection<ButtonGroup>>(btnGroupListJson);

            // The freshly deserialized groups pass through the helper before any per-button
            // visibility is set.
            Synapse3.ButtonAssignmentFunctionHelper.ButtonAssignmentFunctionHelper.HideFunctionBasedOnModulesInstalled(objCharlotte5VM.SelectedProfile.GetSetButtonGroup);

            {
                int defaultValueIndex;
                // The current culture's TextInfo title-cases the default text. For example, a
                // mapping text "LEFT CLICK" becomes "left click" and then "Left Click".
                TextInfo title = Thread.CurrentThread.CurrentCulture.TextInfo;
                // Only the first group's buttons are filtered and given defaults; an empty
                // collection makes the [0] index throw.
                foreach (ButtonModel objbtn in objCharlotte5VM.SelectedProfile.GetSetButtonGroup[0].ButtonList)
                {
                    defaultValueIndex = -1;

                    // Both function-modifier keys and the Window key are hidden on every layer.
                    if (objbtn.ButtonKey == "Key_Left_Function" || objbtn.ButtonKey == "Key_Right_Function")
                    {
                        objbtn.IsVisible = false;
                        continue;
                    }

                    if (objbtn.ButtonKey == "Key_Window")
                    {
                        objbtn.IsVisible = false;
                        continue;
                    }

                    if (this.FunctionKeys.Contains(objbtn.ButtonKey))
                    {
                        // A function key stays visible only when isHyperShift equals
                        // IsMultimediaEnabled. For example, the normal layer with multimedia
                        // enabled hides them, and the hypershift layer with multimedia disabled
                        // also hides them.
                        if ((isHyperShift && !this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile.GetFunctionKeyMode.IsMultimediaEnabled)
                         || (!isHyperShift && this.DataContext.As<Charlotte5VM>().GetCharlotte4.SelectedProfile.GetFunctionKeyMode.IsMultimediaEnabled))
                        {
                            objbtn.IsVisible = false;
                            continue;
                        }
                    }

                    // Arrow keys are hidden on the hypershift layer and left as they are on the
                    // normal layer.
                    if (this.ArrowKeys.Contains(objbtn.ButtonKey))
                    {
                        if (isHyperShift)
                        {
                            objbtn.IsVisible = false;
                            continue;
                        }
                    }

                    // Assign Default values for all Buttons
                    defaultValueIndex = this._defaultMappings.MappingList.FindIndex(x => Convert.ToString(x.KeyInput.HID_Id) == objbtn.HID && Convert.ToString(x.KeyInput.HID_Page) == objbtn.PageID);
                    // The match compares HID id and page id as strings. With no match FindIndex
                    // returns -1, and the button keeps its DefaultValue and AssignmentValue from
                    // the JSON.
                    if (defaultValueIndex >= 0)
                    {
						objbtn.DefaultValue = title.ToTitleCase(_keyHelper.GetAssignmentTextForCharlotte(this._defaultMappings.MappingList[defaultValueIndex]).ToLower());
                        // The current assignment is overwritten with the default, so a refresh
                        // resets the visible assignment text of matched buttons.
                        objbtn.AssignmentValue = objbtn.DefaultValue;
                    }
                }
            }

            // On the hypershift layer, every button in every group has its DEFAULT function
            // disabled. Each FunctionList must contain an entry named by the upper-cased DEFAULT
            // string, because the FirstOrDefault result is dereferenced directly.
            if (isHyperShift)
                objCharlotte5VM.SelectedProfile.GetSetButtonGroup.ToList().ForEach((ButtonGroup p) => { p.ButtonList.ForEach((ButtonModel q) => { q.FunctionList.Where((AssignmentFunctions r) => r.FunctionName == UtilityFunctions.GetStringValue(HyperShiftAssignmentType.DEFAULT).ToUpper()).FirstOrDefault().IsDisabled = true; }); });
        }

        /// <summary>
        /// Records the navigation when the sub menu tab changes; while the mouse is held down
        /// the tab index is restored from the navigation history instead.
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="e">
        /// </param>
        private void PluginMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged bubbles, so the Source check ignores selection changes raised
                // by selectors nested inside the tabs.
                if ((e.Source is TabControl) && (!selectedTabIndexInitialized))
                {
                    // Without a held mouse, the change is recorded in the navigation history.
                    if (IsMouseDown == false)
                        UpdatePluginHistory();
                    else
                    {                        
                        e.Handled = false;
                        // While the mouse is down, the tab reverts to the history entry marked
                        // current. At least one entry must be current, since FirstOrDefault is
                        // dereferenced.
                        this.tbPluginSubMenu.SelectedIndex = UserNavigationHistory.GetInstance().UserNavigation.Where((UserNavigationModel p) => p.IsCurrent.Equals(true))
                            .FirstOrDefault().SubMenuItemIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the current device name and is not rethrown.
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// function to select the tab and inject the view.
        /// </summary>
        /// <param name="sender"> Tab control </param>
        /// <param name="e"></param>
        private async void PluginMenu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string label = string.Empty;
                // Clicks on anything other than a tab header label or the tab item itself are
                // ignored.
                if (!((e.Source is Label) || (e.Source is RzTabItem)))
                    return;

                // Header text is upper-cased with the invariant culture on both sides, so the tab
                // lookup below ignores case.
                if (e.Source is Label)
                    label = ((Label)e.Source).Content.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture);

                else if (e.Source is RzTabItem)
                    label = ((RzTabItem)e.Source).Header.As<ContentControl>().Content.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture);

                int index = 0;
                // If no header matches, index ends at Items.Count and the indexer below throws;
                // the catch logs it.
                for (index = 0; index < this.tbPluginSubMenu.Items.Count; index++)
                    if ((this.tbPluginSubMenu.Items[index] as RzTabItem).Header.As<Label>().Content.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture).Equals(label))
                        break;

                TabItem sti = this.tbPluginSubMenu.Items[index] as TabItem;
                // Clicking the tab that is already selected does nothing.
                if (sti == (this.tbPluginSubMenu.SelectedItem as TabItem))
                    return;

                string performSavedRemap = string.Empty;
                if (!selectedTabIndexInitialized)
                {
                    // A prompt appears only when both remap models exist, the click did not follow
                    // a remap, and the current model differs from the saved one.
                    if (oldButtonActionBaseModel != null && GetSetObjIBaseModel != null && !isFromRemap && !GetSetObjIBaseModel.Compare(oldButtonActionBaseModel))
                    {
                        performSavedRemap = ShowSaveRemappedWindow();
                        if(performSavedRemap == "Cancel")
                        {
                            // Cancel marks isCancelRemap and handles the event, so the selection
                            // stays on the current tab.
                            isCancelRemap = true;
                            e.Handled = true;
                            return;
                        }
                    }
                    // isFromRemap suppresses only one prompt and is cleared on every tab click
                    // that gets this far.
                    isFromRemap = false;
                    // The tab switch work runs only when IsMouseDown is false; otherwise the else
                    // branch restores the history index.
                    if (this.IsMouseDown == false)
                    {
                        if (this.IsMouseUp == false)
                        {
                            // When no mouse-up has been seen yet, the first tab is also passed to
                            // updateTabStyle with false.
                            var firstTab = this.tbPluginSubMenu.Items[0] as TabItem;
                            updateTabStyle(firstTab, false);
                        }

                        updateTabStyle(sti, false);
                        this.isMouseUp = true;

                        // Both button mapping panels are closed before leaving, each through
                        // ShowHideButtonMapping with the updated visibility pair.
                        if (this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible == true)
                        {
                            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible = false;
                            UtilityFunctions.ShowHideButtonMapping(this.pnlButtonListing, false, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible);
                        }

                        if (this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible == true)
                        {
                            this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible = false;
                            UtilityFunctions.ShowHideButtonMapping(this.pnlButtonAssignments, false, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible);
                        }

                        // Closing the hypershift popup also stores IsHypershiftFirstLoad as false
                        // and saves settings, so it is treated as no longer first-load.
                        if (popUpIxtelinHypershift.Visibility == Visibility.Visible)
                        {
                            popUpIxtelinHypershift.Visibility = Visibility.Hidden;
                            animationIxtelinHypershift.Visibility = Visibility.Hidden;

                            ApplicationSetting.GetApplicationSettingInstance().IsHypershiftFirstLoad = false;
                            UtilityFunctions.UpdateSetting();
                        }

                        // MarginPlugin for tab change
                        var window = Window.GetWindow(this);
                        // When the control has no hosting window, the application's main window is
                        // searched for the content panel.
                        if (window == null)
                            window = Application.Current.MainWindow;

                        var pluginContentPanel = (ContentControl)window.FindName("pluginContent");
                        Thickness marginPlugin = new Thickness(0, 0, 0, 0);
                        // The margin is zeroed for every tab; only the lighting case sets a bottom
                        // margin again.
                        pluginContentPanel.Margin = marginPlugin;

                        if(performSavedRemap == "DontSave")
                        {
                            // After a DontSave answer, focus is cleared on every button in every
                            // group.
                            if (objCharlotte5VM?.SelectedProfile?.GetSetButtonGroup != null)
                            {
                                foreach (ButtonGroup b in objCharlotte5VM.SelectedProfile.GetSetButtonGroup)
                                {
                                    b.ButtonList.ToList().ForEach(c =>
                                    {
                                        c.IsFocused = false;
                                    });
                                }
                            }
                        }

                        // Each case selects its tab, then runs that tab's OnLoad calls only while
                        // its b*Tab flag is true, and clears the flag so they run once.
                        switch (sti.Name)
                        {
                            case "tabCustomize":
                                this.tbPluginSubMenu.SelectedItem = tabCustomize;
                                if (bCustomizeTab == true)
                                {
                                    // Customize initialization is queued on the dispatcher and
                                    // awaited, so bCustomizeTab is cleared only after it finishes.
                                    await this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        CustomizeScreenActionOnProfileChanged(sender);
                                    }));
                                    bCustomizeTab = false;
                                }

                                break;
                            case "tabLighting":
                                this.tbPluginSubMenu.SelectedItem = tabLighting;
                                lastSelectedButtonModel = null;
                                if (bLightingTab == true)
                                {
                                    this.BrightnessControl.OnLoad(hasLogoLighting);
                                    objCharlotte5VM.SystemLightingVM.OnLoad();
                                    this.LightingEffects.OnLoad();
                                    bLightingTab = false;
                                }

                                // Removing before adding keeps exactly one subscription per event
                                // across repeated visits; removing a handler that is not
                                // subscribed has no effect.
                                this.profileDropdownLighting.ReloadProfiles -= ReloadProfiles;
                                this.profileDropdownLighting.ResetProfile -= ResetProfile;
                                this.profileDropdownLighting.ReloadProfiles += ReloadProfiles;
                                this.profileDropdownLighting.ResetProfile += ResetProfile;

                                // Thickness is a value type, so changing Bottom alters only the
                                // local copy until it is assigned to Margin again.
                                marginPlugin.Bottom = 25;
                                pluginContentPanel.Margin = marginPlugin;
                                break;
                            case "tabPerformance":
                                this.tbPluginSubMenu.SelectedItem = tabPerformance;
                                if (bPerformanceTab == true)
                                {
                                    this.PerformanceCtl.OnLoad(_pluggedInPerformanceModel, _batteryPerformanceModel);
                                    this.objCharlotte5VM.MuxControlWithRefreshRateVM.OnLoad();
                                    this.objCharlotte5VM.ColorProfileVM.OnLoad();
                                    bPerformanceTab = false;
                                }
                                // The screen refresh control reloads on every visit, outside the
                                // one-time guard.
                                this.ScreenRefreshCtl.OnLoad();

                                this.profileDropdownPerformance.ReloadProfiles -= ReloadProfiles;
                                this.profileDropdownPerformance.ResetProfile -= ResetProfile;
                                this.profileDropdownPerformance.ReloadProfiles += ReloadProfiles;
                                this.profileDropdownPerformance.ResetProfile += ResetProfile;
                                break;
                            case "tabDisplay":
                                this.tbPluginSubMenu.SelectedItem = tabDisplay;
                                if (bDisplayTab == true)
                                {
                                    this.GameModeCtl.OnLoad();
                                    this.ColorCtl.OnLoad();
                                    bDisplayTab = false;
                                }

                                this.profileDropdownDisplay.ReloadProfiles -= ReloadProfiles;
                                this.profileDropdownDisplay.ResetProfile -= ResetProfile;
                                this.profileDropdownDisplay.ReloadProfiles += ReloadProfiles;
                                this.profileDropdownDisplay.ResetProfile += ResetProfile;
                                break;
                        }

                        // Leaving Customize resets the product cover margin; Customize instead
                        // repositions the product name for the current panel visibility.
                        if (sti.Name != ("tabCustomize"))
                        {
                            var bottomProductCover = UtilityFunctions.FindElementByName<Grid>(Application.Current.MainWindow, "bottomProductCover");
                            bottomProductCover.Margin = new Thickness(0, 0, 0, 0);
                        }
                        else
                        {
                            UtilityFunctions.UpdateProductNamePosition(this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible);
                        }
                    }
                    else
                    {
                        // A held mouse reverts the selection to the history's current sub-menu
                        // index.
                        e.Handled = false;
                        this.tbPluginSubMenu.SelectedIndex = UserNavigationHistory.GetInstance().UserNavigation.Where((UserNavigationModel p) => p.IsCurrent.Equals(true))
                            .FirstOrDefault().SubMenuItemIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Completes a click started in TabItem_MouseLeftButtonDown. An unsaved remap is prompted
        /// for here without the isFromRemap check used in the preview handler.
        /// </summary>
        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isMouseDown == true)
            {
                if (getSetObjIBaseModel != null && !getSetObjIBaseModel.Compare(oldButtonActionBaseModel))
                {
                    // Cancel clears both mouse flags and selects the first tab.
                    if(ShowSaveRemappedWindow() == "Cancel")
                    {
                        isMouseDown = false;
                        isMouseUp = true;
                        (this.tbPluginSubMenu.Items[0] as TabItem).IsSelected = true;
                    }
                    // After any prompt the handler returns, so the clicked tab is not selected by
                    // this call.
                    e.Handled = false;
                    return;
                }

                if (sender is TabItem)
                {
                    // Clearing isMouseDown here lets later selection changes be recorded instead
                    // of reverted.
                    this.isMouseDown = false;
                    this.isMouseUp = true;

                    TabItem sti = (TabItem)sender;
                    (sti.Header as Label).Opacity = 1;
                    updateTabStyle(sti, false);

                    (sender as TabItem).IsSelected = true;
                    this.tbPluginSubMenu.SelectedItem = (TabItem)sender;
                }
                else if (sender is Label)
                {
                    (sender as Label).Opacity = 1;
                }
            }
        }

        /// <summary>
        /// The sender must be a Label and a tab must be selected, since both casts and the Header
        /// access are unchecked.
        /// </summary>
        private void TabItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.isMouseDown = true;
            Label lblCurr = (Label)(this.tbPluginSubMenu.SelectedItem as TabItem).Header;
            Label lbl = (Label)sender;
            // The selected tab's own header is never dimmed; any other pressed header found by
            // name drops to half opacity.
            if (lbl.Name.ToString() != lblCurr.Name.ToString())
            {
                Control child = (Control)this.tbPluginSubMenu.FindName(lbl.Name.ToString());
                if (child != null)
                    child.Opacity = 0.5;
            }
        }

        private void TabItem_MouseEnter(object sender, MouseEventArgs e)
        {
            Label lbl = (Label)sender;
            // Unlike the other handlers, the element is looked up by the label's Content text
            // instead of its Name, and it gets a white foreground.
            Control child = (Control)this.tbPluginSubMenu.FindName(lbl.Content.ToString());
            if (child != null)
                child.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));
        }

        private void TabItem_MouseLeave(object sender, MouseEventArgs e)
        {
            Label lblCurr = (Label)(this.tbPluginSubMenu.SelectedItem as TabItem).Header;
            Label lbl = (Label)sender;
            // Headers other than the selected tab's get the inactive foreground, and their opacity
            // returns to 1.
            if (lbl.Name.ToString() != lblCurr.Name.ToString())
            {
                Control child = (Control)this.tbPluginSubMenu.FindName(lbl.Name.ToString());
                if (child != null)
                {
                    child.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4CFFFFFF"));
                    child.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Toggles the button list panel, flipping IsButtonListVisible before passing it with the
        /// action panel state to ShowHideButtonMapping.
        /// </summary>
        private void btnLeftMenuShow_Click(object sender, RoutedEventArgs e)
        {
            if (!this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible)
            {
                this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible = true;
                UtilityFunctions.ShowHideButtonMapping(this.pnlButtonListing, true, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible);
            }
            else
            {
                this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible = false;
                UtilityFunctions.ShowHideButtonMapping(this.pnlButtonListing, false, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonListVisible, this.DataContext.As<Charlotte5VM>().GetCharlotte4.IsButtonActionVisible);
            }
        }
    }
}
