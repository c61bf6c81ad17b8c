/*
 * Event handlers for a main user control. They keep macro playback options in line with the macro
 * type, show a tooltip only when its text is cut off, open the system character map, dismiss a
 * first-run overlay and store that, switch the tab menu to the macro module, and size the
 * customize panel to the window width and the visible side panels. The scroll handler also moves a
 * background grid's margins as the view scrolls, unless the isFromWheel field is set, and it
 * clears that field every time. Three handlers share the restart popup: a GPU mode change disables
 * the performance area and opens the popup, the two buttons close it, and its Closed handler reads
 * fromRestart to choose Restart or Cancel on the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Contract.MacroLib;
using Contract.MappingState;
using Microsoft.Win32;
using Ixtelin.Synapse3.ButtonAssignment;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.CommonResources.Common;
using Ixtelin.Synapse3.DynamicTabMenuControl;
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
        private void UpdateMacroPlaybackSettings(Macro objMacro, ObservableCollection<PlaybackOption> options)
        {
            if (objMacro.Type == MacroType.Sequence)
            {
                // The check looks for the option by its Id, since a new option takes its text from
                // the culture dictionary. Only sequence macros get the option with Id 4. Any other
                // type has it removed.
                if (options.Where(t => t.Id == 4).Count() > 0)
                    return;
                // The option text comes from the English dictionary only when the culture is
                // exactly "en-US", and from the other dictionary otherwise. First() throws if that
                // dictionary has no "Play_Sequence" key.
                if (ApplicationSetting.GetApplicationSettingInstance().CurrentCulture == "en-US")
                    options.Add(new PlaybackOption()
                    {
                        Option = ApplicationSetting.GetApplicationSettingInstance().EnglishDictionary.Where(x => x.Key == "Play_Sequence").First().Value,
                        Id = 4
                    });
                else
                    options.Add(new PlaybackOption()
                    {
                        Option = ApplicationSetting.GetApplicationSettingInstance().OthersDictionary.Where(x => x.Key.Equals("Play_Sequence")).First().Value,
                        Id = 4
                    });
            }
            else
            {
                // Only the first option with Id 4 is removed, so any duplicates stay in the list.
                if (options.Where(p => p.Id == 4).FirstOrDefault() != null)
                    options.Remove(options.Where(p => p.Id == 4).FirstOrDefault());
            }
        }

        private void txtCounter_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // Marking the event handled stops the tooltip from opening, so it appears only when
            // the text is trimmed.
            e.Handled = !IsTextTrimmed(sender as TextBlock);
        }

        private bool IsTextTrimmed(TextBlock textBlock)
        {
            // Measuring with unlimited space makes DesiredSize hold the full untrimmed width plus
            // margins. For example, ActualWidth 100 with margins 5 and 5 against a desired width
            // of 130 gives 110 < 130, so the text counts as trimmed.
            textBlock.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            return textBlock.ActualWidth + textBlock.Margin.Right + textBlock.Margin.Left < textBlock.DesiredSize.Width;
        }

        private void launchCharacterMap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure to start the program, such as a missing executable, is logged with
                // the current device name and not rethrown.
                Process.Start("charmap.exe");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + ex.ToString());
            }
        }

        private void popUpIxtelinHypershift_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.popUpIxtelinHypershift.Visibility = Visibility.Hidden;
            this.animationIxtelinHypershift.Visibility = Visibility.Hidden;
            // The first-load flag is cleared, and UpdateSetting is then called so the change is
            // stored.
            ApplicationSetting.GetApplicationSettingInstance().IsHypershiftFirstLoad = false;
            UtilityFunctions.UpdateSetting();
        }

        private void tbPluginSubMenu_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The End key is consumed in the preview phase, so the submenu never receives it.
            if(e.Key == Key.End)
            {
                e.Handled = true;
            }
        }

        private void animationIxtelinHypershift_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the storyboard resource is missing, the animation is neither started nor stopped.
            // Begin is called with isControllable set to true because Stop on the same element has
            // an effect only on a controllable storyboard.
            BeginStoryboard storyboard = (BeginStoryboard)this.TryFindResource("animationIxtelinHypershiftStoryboard");
            if (storyboard == null) return;
            if ((bool)e.NewValue == true)
            {
                storyboard.Storyboard.Begin(sender as FrameworkElement, true);
            }
            else
            {
                storyboard.Storyboard.Stop(sender as FrameworkElement);
            }
        }

        /// <summary>
        /// Setting CurentPlugin on the main window's tab menu view model switches it to the macro
        /// module. Type is the first key mapped to 21 in pluginListDictionary, or the default value
        /// if no key maps to it.
        /// </summary>
        private void configureMacros_Click(object sender, RoutedEventArgs e)
        {
            ((TabMenuVM)((TabMenu)Window.GetWindow(this).FindName("MainTabMenu")).DataContext).CurentPlugin = new PluginModel()
            {
                Name = Application.Current.TryFindResource(Constants.IXTELIN_MACRO_MODULE).ToString().ToUpper(),
                PluginCode = Constants.IXTELIN_MACRO_MODULE,
                Type = UtilityFunctions.pluginListDictionary.Where(p => p.Value == 21).Select(p => p.Key).FirstOrDefault()
            };
        }

        private void pnlButtonAssignments_KeyDown(object sender, KeyEventArgs e)
        {
            // R is swallowed unless the user is typing in the LaunchProgram website box or the
            // TextFunction text box, so those fields still receive the letter.
            if (ButtonAssignmentContent?.Content?.GetType() == typeof(LaunchProgram))
            {
                if (((LaunchProgram)ButtonAssignmentContent.Content).IsWebsiteBoxFocused())
                    return;
            }
            else if (ButtonAssignmentContent?.Content?.GetType() == typeof(TextFunction))
            {
                if (((TextFunction)ButtonAssignmentContent.Content).IsTextBoxFocused())
                    return;
            }
            if (e.Key == Key.R)
                e.Handled = true;
        }

        private void MainStack_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere in the main stack ends an in-progress profile edit.
            if (this.custProfile.IsEditProfileInFocus())
            {
                this.custProfile.LostProfileEditFocus();
            }
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The window width picks the panel width: below 1280 it is 650, otherwise 1260. The
            // else-if condition is always true once it is reached.
            if (Application.Current.MainWindow.ActualWidth < 1280d)
            {
                GrdCustomizeWrapPanel.Width = 650d;
            }
            else if (Application.Current.MainWindow.ActualWidth >= 1280d)
            {
                GrdCustomizeWrapPanel.Width = 1260d;
            }
        }

        private void RzScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrViewer = sender as ScrollViewer;

            // This block sets a base width from the panel flags and the window width. The next
            // chain then overrides it while side panels are visible, taking 690 off the window
            // width for both panels, 230 for the list alone and 460 for the action panel alone.
            // For example, with both panels visible, a 2000-wide window leaves 1310, which gives
            // width 1260 and no scrollbar, while an 1800-wide window leaves 1110, which gives
            // width 650 and a scrollbar.
            if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible || ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible || Application.Current.MainWindow.ActualWidth < 1280d)
            {
                GrdCustomizeWrapPanel.Width = 650d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else if (!((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible && !((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible && Application.Current.MainWindow.ActualWidth >= 1280d)
            {
                GrdCustomizeWrapPanel.Width = 1260d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }

            if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible && ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible && Application.Current.MainWindow.ActualWidth - 690d >= 1280d)
            {
                GrdCustomizeWrapPanel.Width = 1260d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
            else if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible && ((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible && Application.Current.MainWindow.ActualWidth - 690d < 1280d)
            {
                GrdCustomizeWrapPanel.Width = 650d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            }
            else if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonListVisible == true && Application.Current.MainWindow.ActualWidth - 230d >= 1280d)
            {
                GrdCustomizeWrapPanel.Width = 1260d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }
            else if (((Charlotte5VM)DataContext).GetCharlotte4.IsButtonActionVisible == true && Application.Current.MainWindow.ActualWidth - 460d >= 1280d)
            {
                GrdCustomizeWrapPanel.Width = 1260d;
                scrViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            }

            // Scrolling down raises the top margin by the change, down to no less than 0, and
            // grows the bottom margin. Scrolling up lowers the top margin, but never below 70, and
            // shrinks the bottom margin, but not under 100. For example, top 70 and bottom 100
            // become 40 and 130 after scrolling down by 30, then return to 70 and 100 after
            // scrolling up by 30.
            if (isFromWheel == false)
            {
                if (e.VerticalChange > 0)
                {
                    TextureGrid.Margin = new Thickness(TextureGrid.Margin.Left, ((TextureGrid.Margin.Top - e.VerticalChange) < 0d) ? 0d : TextureGrid.Margin.Top - e.VerticalChange, TextureGrid.Margin.Right, TextureGrid.Margin.Bottom + e.VerticalChange);
                }
                else if (e.VerticalChange < 0)
                {
                    TextureGrid.Margin = new Thickness(TextureGrid.Margin.Left, ((TextureGrid.Margin.Top - e.VerticalChange) < 70d) ? TextureGrid.Margin.Top - e.VerticalChange : 70d,
                                                      TextureGrid.Margin.Right, ((TextureGrid.Margin.Bottom + e.VerticalChange) < 100d) ? 100d : TextureGrid.Margin.Bottom + e.VerticalChange);
                }
            }
            // The flag is reset so the next scroll event adjusts the margins unless the flag is
            // set again first.
            isFromWheel = false;
        }

        private void restartBtn_Click(object sender, RoutedEventArgs e)
        {
            // The flag must be set before the popup closes, because the Closed handler reads it.
            fromRestart = true;
            rzRestartPopUp.IsOpen = false;
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The flag stays false, so the Closed handler calls Cancel; any close that does not
            // come from the restart button leads to Cancel as well.
            rzRestartPopUp.IsOpen = false;
        }
        private void rzRestartPopUp_Closed(object sender, EventArgs e)
        {
            // This re-enables the area that MuxCtl_GpuModeChanged disabled. The flag is reset so
            // the next close defaults to Cancel.
            scrPerformance.IsEnabled = true;
            if (fromRestart)
            {
                fromRestart = false;
                objCharlotte5VM.MuxControlWithRefreshRateVM.Restart();
            }
            else
            {
                objCharlotte5VM.MuxControlWithRefreshRateVM.Cancel();
            }
        }

        private void MuxCtl_GpuModeChanged()
        {
            scrPerformance.IsEnabled = false;
            rzRestartPopUp.IsOpen = true;
        }
        /// <summary>
        /// Keys are compared with all spaces removed and case-sensitively, so "Left Click" matches
        /// "LeftClick". lastSelectedButtonModel must be set before this is called.
        /// </summary>
        private bool IsLastSelectedButton(Ixtelin.Synapse3.Model.ButtonModel p) { return p.ButtonKey.Replace(" ", "").Equals(this.lastSelectedButtonModel.ButtonKey.Replace(" ", "")); }
    }
}
