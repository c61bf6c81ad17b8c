/*
 * Hosts a device settings page by wiring a view model, service clients and child controls
 * together, then loading profiles, key mappings, light packs and default mappings in the
 * background. InitializePlugin resets the page state and subscribes to device, language and
 * child-control events. It then starts a worker that loads the selected profile and hands its
 * parts to each child control. The string-taking constructor builds the same clients without that
 * wiring and loads profile and mapping data, raising a notice when done. Unsaved remap edits are
 * found by comparing the edited button action with a copy kept from before editing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Contract.Common;
using Contract.DefaultMappingsLib;
using Contract.LightingEffectsLib;
using Contract.MappingsLib;
using Contract.MappingState;
using Gma.System.MouseKeyHook;
using Ixtelin.Synapse3.ButtonAssignment;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.CommonFunctionKeyControl;
using Ixtelin.Synapse3.CommonPerformance;
using Ixtelin.Synapse3.CommonResources.Common;
using Ixtelin.Synapse3.CommonScreenRefresh;
using Ixtelin.Synapse3.CommonSystemBrightness;
using Ixtelin.Synapse3.CommonSystemLighting;
using Ixtelin.Synapse3.CombinedLightingEffects;
using Ixtelin.Synapse3.ProfileControl;
using Ixtelin.Synapse3.SystemColorProfileControl;
using Ixtelin.Synapse3.SystemGameModeControl;
using Ixtelin.Synapse3.TurboMode;
using Ixtelin.Synapse3.ViewModel;
using Ixtelin.Synapse3.Model;
using Synapse3.Macros.Common.Utilities;

namespace Ixtelin.Charlotte4.UI
{
    using Ixtelin.Synapse3.Logging;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, CommonNavigationalPropertiesInterface, IMacro
    {
        /// <summary>
        /// Win32 import that returns the handle of the window that currently has focus, or zero
        /// when no window has it.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Win32 import that returns the id of the thread that created the window and writes the
        /// owning process id to the out parameter.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern int GetWindowThreadProcessId(IntPtr handle, out int processId);
        /// <summary>
        /// Backing field for IsBackForward; InitializePlugin resets it to -1.
        /// </summary>
        private int isBackForward;

        private bool isMouseUp;

        public bool IsFirstRun { get; set; }

        public bool IsMouseDown
        {
            get { return isMouseDown; }
            set { isMouseDown = value; }
        }

        public bool IsMouseUp
        {
            get { return isMouseUp; }
            set { isMouseUp = value; }
        }

        private bool isMouseDown;
        private BrushConverter converter;
        private UserNavigationHistory objUserNavigationHistory;
        private ushort scanCode;
        private ushort virtualKey;
        private ExtendedKey extendedKey;
        private Modifier modifier;
        private string originalCombination;
        /// <summary>
        /// Write-only; the value goes straight to the plugin sub-menu TabControl's SelectedIndex
        /// with no range check here.
        /// </summary>
        public int SelectedTab
        {
            set { tbPluginSubMenu.SelectedIndex = value; }
        }
        public string SelectedGrid
        {
            set { }
        }
        public int IsBackForward
        {
            get { return isBackForward; }
            set { isBackForward = value; }
        }
        /// <summary>
        /// Returns the device-specific top view that TopViewFactory picked for the current device.
        /// </summary>
        public ICustomizeView GetCustomizeView
        {
            get { return Charlotte4CustomizeViewControl; }
        }

        public PluginModel PluginModelObject { get; set; }
        private bool selectedTabIndexInitialized;

        /// <summary>
        /// Light packs that the InitializePlugin worker loads synchronously; both setup paths
        /// assign an empty list first, so it is not null before loading finishes.
        /// </summary>
        private List<LightingEffects> objLightPacks;
        /// <summary>
        /// True only when the current device's Edition_ID is 0; the worker passes it to the
        /// brightness control's OnLoad.
        /// </summary>
        private bool hasLogoLighting;
        private bool isFromRemap;
        private bool isCancelRemap;
        private bool isFromWheel;
        private bool fromRestart;
        private bool bCustomizeTab;
        private bool bLightingTab;
        private bool bPerformanceTab;
        private bool bDisplayTab;
        /// <summary>
        /// Top view for the current device. InitializePlugin casts it to UserControl to set its
        /// DataContext, so the factory result needs to be a UserControl there.
        /// </summary>
        private ICustomizeView Charlotte4CustomizeViewControl;
        /// <summary>
        /// Button action being edited. When it does not Compare equal to oldButtonActionBaseModel,
        /// the remap counts as unsaved.
        /// </summary>
        private IBaseModel getSetObjIBaseModel;
        /// <summary>
        /// Copy of the button action from before editing, used by the dirty checks and refreshed
        /// alongside the edited model on language change.
        /// </summary>
        private IBaseModel oldButtonActionBaseModel;
        /// <summary>
        /// Shared device event source from getInstance; InitializePlugin subscribes to its profile,
        /// mapping and onboard-memory reset events.
        /// </summary>
        private DeviceEventsClient dec;
        private ProfileControllerClient objProfileControllerClient;
        private MappingClient objMappingClient;
        /// <summary>
        /// Mappings for the current device handle, fetched again after profiles load and on each
        /// mapping change event.
        /// </summary>
        private Mappings objKeyMappingList;
        private Profile objCurrentSelectedProfile;
        private MacroClient objMacroClient;
        private IKeyboardMouseEvents globalHook;
        private KeyHelper _keyHelper;
        private TurboModeModel objLocalMouseModel;
        private TurboModeModel objLocalKeyboardModel;
        private Charlotte5VM objCharlotte5VM;
        private const string topViewImage = "pack://application:,,,/Ixtelin.Synapse3.CommonResources;component/Images/PluginImages/Charlotte4_top@1x.png";
        private const int CH5 = 595;
        private const int CH6 = 621;
        private const int DANA5 = 597;
        private const int DANA6 = 623;
        private const int OLIVIA = 616;
        private const int DANA5_UHDSKU = 2;
        private string btnGroupListJson;
        private LightingEffectsClient effectsClient;
        private MappingStateClient _mappingStateClient;
        private KeyboardKeysClient _keyLib;
        private PerformanceModel _pluggedInPerformanceModel;
        private PerformanceModel _batteryPerformanceModel;
        private Ixtelin.Synapse3.Model.ButtonModel lastSelectedButtonModel;
        private KeyboardFunctionCommon _keyboardFunctionCommon;
        private Timer _timer;

        private string pressedKeyName = string.Empty;
        private List<Profile> objProfileList = new List<Profile>();
        private List<string> FunctionKeys = new List<string>() { "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12" };
        private List<string> ArrowKeys = new List<string>() { "Key_LeftArrow", "Key_RightArrow", "Key_UpArrow", "Key_DownArrow" };

        /// <summary>
        /// Builds only the XAML tree, leaving the view model, clients and most subscriptions to
        /// InitializePlugin. Subscribing to SizeChanged here requires
        /// Application.Current.MainWindow to exist when the control is created.
        /// </summary>
        public MainControl()
        {
            InitializeComponent();
            Loaded += MainControl_Loaded;
            Unloaded += MainControl_Unloaded;
            Application.Current.MainWindow.SizeChanged += MainWindow_SizeChanged;
        }
        /// <summary>
        /// The string parameter is never read; it only selects this overload. InitializeComponent
        /// is not called, and the clients and view model are created the same way as in
        /// InitializePlugin.
        /// </summary>
        public MainControl(string forMacro)
        {
            // The two callbacks let the shared key function logic enable or disable this page's
            // cancel and save buttons.
            _keyboardFunctionCommon = new KeyboardFunctionCommon(EnableCancelSaveButton, DisableCancelSaveButton);
            lastSelectedButtonModel = null;
            // The view model receives the busy animation and the SynchronizationContext captured
            // on the constructing thread.
            objCharlotte5VM = new Charlotte5VM(customizeTabBusyAnimation, System.Threading.SynchronizationContext.Current);
            this.DataContext = objCharlotte5VM;
            objProfileControllerClient = new ProfileControllerClient();
            objMappingClient = new MappingClient();
            objKeyMappingList = new Mappings();
            objCurrentSelectedProfile = new Profile();
            objMacroClient = new MacroClient();
            objLightPacks = new List<LightingEffects>();
            objLocalMouseModel = new TurboModeModel();
            objLocalKeyboardModel = new TurboModeModel();
            _keyHelper = new KeyHelper();
            _defaultMappingsClient = new DefaultMappingClient();
            effectsClient = new LightingEffectsClient();
            _mappingStateClient = new MappingStateClient();
            _keyLib = new KeyboardKeysClient();

           // The top view is chosen once per construction from the current device and must exist
           // before LoadButtonGroups runs.
           Charlotte4CustomizeViewControl = TopViewFactory.GetObject(ApplicationSetting._instance.CurrentDevice);
            LoadButtonGroups();

            // Loading runs off the calling thread. Worker_LoadMacroData catches its own
            // exceptions, so RunWorkerCompleted raises the loaded notice even after an early
            // return or a logged failure.
            var worker = new BackgroundWorker();
            worker.DoWork += Worker_LoadMacroData;
            worker.RunWorkerCompleted += Worker_MacroDataLoaded;
            worker.RunWorkerAsync();
        }

        private void Worker_MacroDataLoaded(object sender, RunWorkerCompletedEventArgs e)
        {
            UtilityFunctions.RaiseMacroDataLoadedEvent();
        }

        /// <summary>
        /// Loads profiles, makes the selected profile active and fetches default and current
        /// mappings. When no profile is selected it returns and sets nothing else.
        /// </summary>
        private void Worker_LoadMacroData(object sender, DoWorkEventArgs e)
        {
            try
            {
                LoadProfiles();
                if (objCharlotte5VM.GetCharlotte4.SelectedProfile == null)
                {
                    return;
                }
                // Removing a handler that was never added is a no-op for C# events, so this is
                // harmless if no subscription exists.
                ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.CollectionChanged -= PlugedDevices_CollectionChanged;

                ApplicationSetting._instance.ActiveProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                // Default mappings load fire-and-forget on the thread pool, so _defaultMappings
                // can still be null when this method returns.
                Task.Run(() => SetDefaultMappings());
                objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("exception:" + ex);
            }
        }

        /// <summary>
        /// Reapplies translated text after a language change to the key status, the edited and
        /// snapshot button actions, the performance control and the lighting effects.
        /// </summary>
        private void UtilityFunctions_LanguageChanged()
        {
            LoadKeysStatus(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);

            if (null != GetSetObjIBaseModel)
            {
                // Non-default models refresh themselves. A DefaultModel needs the button action
                // name from the view model, so the edited model and the snapshot both receive that
                // name.
                if (GetSetObjIBaseModel.GetType() != typeof(DefaultModel))
                {
                    GetSetObjIBaseModel.UpdateTranslations();
                    oldButtonActionBaseModel.UpdateTranslations();
                }
                else if (GetSetObjIBaseModel is DefaultModel)
                {
                    var ButtonActionName =
                        ((Charlotte5VM)DataContext).GetCharlotte4.ButtonActionName;

                    (GetSetObjIBaseModel as DefaultModel).UpdateTranslations(ButtonActionName);
                    (oldButtonActionBaseModel as DefaultModel).UpdateTranslations(ButtonActionName);
                }
            }
            PerformanceCtl.OnLoad(this._pluggedInPerformanceModel, this._batteryPerformanceModel);
            LightingEffects.UtilityFunctions_LanguageChanged();
        }
        /// <summary>
        /// Sets up the page for the current device: resets the page state, rebuilds the view model
        /// and clients, subscribes to events, and starts the background load. It reads
        /// Application.Current.MainWindow and sets DataContext, so it has to run on the UI thread.
        /// </summary>
        public void InitializePlugin()
        {
            RzLogger.UIPerformanceTimeLog("InitializePlugin Start");
            _keyboardFunctionCommon = new KeyboardFunctionCommon(EnableCancelSaveButton, DisableCancelSaveButton);
            selectedTabIndexInitialized = false;
            isBackForward = -1;
            isMouseUp = false;
            lastSelectedButtonModel = null;
            objLightPacks = new List<LightingEffects>();
            objCharlotte5VM = new Charlotte5VM(customizeTabBusyAnimation, System.Threading.SynchronizationContext.Current);
            this.DataContext = objCharlotte5VM;
            dec = DeviceEventsClient.getInstance();
            // The parameterless constructor also subscribes to this event, so the handler is
            // removed first to keep a single subscription.
            Application.Current.MainWindow.SizeChanged -= MainWindow_SizeChanged;
            Application.Current.MainWindow.SizeChanged += MainWindow_SizeChanged;
            // Device events can arrive off the UI thread; the mapping and reset handlers in this
            // class queue their work with Dispatcher.BeginInvoke.
            dec.OnProfileChanged += Dec_OnProfileChanged;
            dec.OnMappingsChanged += Dec_OnMappingsChanged;
            dec.OnEventResetOnboardMemChanged += Dec_OnEventResetOnboardMemChanged;
            objUserNavigationHistory = UserNavigationHistory.GetInstance();
            objProfileControllerClient = new ProfileControllerClient();
            objMappingClient = new MappingClient();
            objKeyMappingList = new Mappings();
            objCurrentSelectedProfile = new Profile();
            objMacroClient = new MacroClient();
            isFromRemap = false;
            objLocalMouseModel = new TurboModeModel();
            objLocalKeyboardModel = new TurboModeModel();
            _keyHelper = new KeyHelper();
            _defaultMappingsClient = new DefaultMappingClient();
            effectsClient = new LightingEffectsClient();
            _mappingStateClient = new MappingStateClient();
            _keyLib = new KeyboardKeysClient();

            Charlotte4CustomizeViewControl = TopViewFactory.GetObject(ApplicationSetting._instance.CurrentDevice);
            LoadButtonGroups();
            (Charlotte4CustomizeViewControl as UserControl).DataContext = objCharlotte5VM;
            UtilityFunctions.LanguageChange += UtilityFunctions_LanguageChanged;
            // The main window must contain a Grid named bottomProductCover for its margin to be
            // cleared. Any failure in this block is only logged with the device name, and setup
            // continues.
            try
            {
                (objCharlotte5VM.GetCharlotte4 as ObservableObjectModel).PropertyChanged += GetCharlotte4_PropertyChanged;
                Application.Current.MainWindow.FindElementByName<Grid>("bottomProductCover").Margin = new Thickness(0, 0, 0, 0);


            }
            catch (Exception ex)
            {
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine
                + "Exception: " + Environment.NewLine + ex.ToString());
            }

            // Child controls report profile reloads, resets, pending profile actions, mode changes
            // and slider changes back to this page through these events.
            GamingModeControl.UpdateDisableKeys += GamingModeControl_UpdateDisableKeys;
            custProfile.ReloadProfiles += ReloadProfiles;
            custProfile.ResetProfile += ResetProfile;
            // The profile control asks this page whether the user cancelled at the unsaved remap
            // prompt before it acts on a profile.
            custProfile.InvokeProfileActions += CustProfile_InvokeProfileActions;
            FunctionKeyControl.FunctionKeyModeChanged += FunctionKeyControl_FunctionKeyModeChanged;
            objCharlotte5VM.MuxControlWithRefreshRateVM.GpuModeChanged += MuxCtl_GpuModeChanged;
            BrightnessControl.UncheckBatterySlider += BrightnessControl_UncheckBatterySlider;

            // Profile data and child controls load on this worker; the last step of Worker_DoWork
            // hides the busy animation shown right after.
            var worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerAsync();
            customizeTabBusyAnimation.Visibility = Visibility.Visible;
            SetPerformanceModeBasedOnDevice();

            // Registers the save-button check. The callback returns true only when an unsaved
            // remap led the user to choose Cancel.
            UtilityFunctions.SetCurrentPluginCallBack(CallBackType.SaveButtonClickCheckCallBack,
                delegate (object func)
                {
                    return CheckForDirtyChange();
                });
            SetHasLogoLighting();
            RzLogger.UIPerformanceTimeLog("InitializePlugin End");
        }

        /// <summary>
        /// Default performance state per power source. Both models start balanced, only the
        /// plugged-in one has custom mode on, and only it sets CPU wattage to Optimize.
        /// </summary>
        private void SetPerformanceModeBasedOnDevice()
        {
            _pluggedInPerformanceModel = new PerformanceModel()
            {
                isBalancedMode = true,
                isGamingMode = false,
                isProductivityMode = false,
                isUltrabookMode = false,
                isCustomMode = true,
                CPUWattageModeType = WattageModeEnum.Optimize
            };
            _batteryPerformanceModel = new PerformanceModel()
            {
                isBalancedMode = true,
                isGamingMode = false,
                isProductivityMode = false,
                isUltrabookMode = false,
                isCustomMode = false
            };
        }
        private void SetHasLogoLighting()
        {
            // Edition_ID 0 gives true; any other edition, for example 1, gives false, and the
            // brightness control then loads without logo lighting.
            hasLogoLighting = ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Edition_ID == 0;
        }
        private void BrightnessControl_UncheckBatterySlider()
        {
            objCharlotte5VM.SystemLightingVM.UncheckBatterySlider();
        }

        /// <summary>
        /// Prompts only when an edited action exists and differs from the snapshot. It returns true
        /// just for a "Cancel" result; any other result, or no difference, gives false.
        /// </summary>
        private bool CheckForDirtyChange()
        {
            bool isSaveRemapClicked = false;
            if (getSetObjIBaseModel != null && !getSetObjIBaseModel.Compare(oldButtonActionBaseModel))
            {
                var saveRemapResult = ShowSaveRemappedWindow();
                if (saveRemapResult == "Cancel")
                {
                    isSaveRemapClicked = true;
                }
                else
                {
                    isSaveRemapClicked = false;
                }
            }
            return isSaveRemapClicked;
        }

        /// <summary>
        /// Same test as CheckForDirtyChange, used for the profile control's InvokeProfileActions
        /// event.
        /// </summary>
        private bool CustProfile_InvokeProfileActions()
        {
            bool isSaveRemapClicked = false;
            if (getSetObjIBaseModel != null && !getSetObjIBaseModel.Compare(oldButtonActionBaseModel))
            {
                if (ShowSaveRemappedWindow() == "Cancel")
                {
                    isSaveRemapClicked = true;
                }
            }
            return isSaveRemapClicked;
        }

        /// <summary>
        /// Loads in a fixed order. Profiles, the active profile, mappings and light packs load on
        /// the worker; key status and bindings then load on the UI thread. Child-control data
        /// contexts are set next, and each control's OnLoad runs last.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LoadProfiles();
                if (objCharlotte5VM.GetCharlotte4.SelectedProfile == null)
                {
                    return;
                }

                // Marks the profile's brightness model for animation before the brightness control
                // loads it.
                objCharlotte5VM.GetCharlotte4.SelectedProfile.GetBrightness.IsAnimation = true;

                ApplicationSetting._instance.ActiveProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                var currentProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile;
                if (currentProfile == null) return;
                Task.Run(() => SetDefaultMappings());
                objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                objLightPacks = effectsClient.LoadLightPacsSync();

                // Key status and assignment bindings touch UI elements, so Dispatcher.Invoke runs
                // them on the UI thread and blocks the worker until they finish.
                Dispatcher.Invoke(() =>
                {
                    LoadKeysStatus(objCharlotte5VM.GetCharlotte4.SelectedProfile.IsDualMode);
                    Charlotte4CustomizeViewControl.AssignmentBinding();
                });
                
                // Each child control gets the selected profile's device profile and its own part
                // of the profile as data context. Nothing is assigned if no profile is selected
                // when this runs.
                Dispatcher.Invoke(() =>
                {
                    if (objCharlotte5VM.GetCharlotte4.SelectedProfile == null)
                        return;

                    GamingModeControl.DataContext = objCharlotte5VM.GetCharlotte4.SelectedProfile.GetGamingMode;
                    GamingModeControl.GetSetProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                    FunctionKeyControl.DataContext = objCharlotte5VM.GetCharlotte4.SelectedProfile.GetFunctionKeyMode;
                    FunctionKeyControl.GetSetProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                    BrightnessControl.GetSetProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                    objCharlotte5VM.SystemLightingVM.GetSetProfile = objCharlotte5VM.GetCharlotte4.SelectedProfile.DeviceProfile;
                    LightingEffects.DataContext = objCharlotte5VM.GetCharlotte4.SelectedProfile.GetLighting;
                });

                // The OnLoad calls come after the assignments above, so each control already has
                // its profile when it loads.
                GamingModeControl.OnLoad();
                FunctionKeyControl.OnLoad();
                BrightnessControl.OnLoad(hasLogoLighting);
                objCharlotte5VM.SystemLightingVM.OnLoad();
                LightingEffects.OnLoad();
                PerformanceCtl.OnLoad(this._pluggedInPerformanceModel, this._batteryPerformanceModel);
                objCharlotte5VM.MuxControlWithRefreshRateVM.OnLoad();
                objCharlotte5VM.ColorProfileVM.OnLoad();
                Dispatcher.Invoke(() =>
                {
                    customizeTabBusyAnimation.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine("Exception:" + ex);
            }
        }

        /// <summary>
        /// The reload reads the profile through objCharlotte5VM.SelectedProfile, unlike the other
        /// loaders, which go through GetCharlotte4.
        /// </summary>
        private void Dec_OnMappingsChanged(Mappings mappings)
        {
            // Runs asynchronously on the UI thread because the event can arrive on another thread.
            // A failure while reloading is logged and leaves the previous key status on screen.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    objKeyMappingList = objMappingClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
                    LoadKeysStatus(objCharlotte5VM.SelectedProfile.IsDualMode);
                    Charlotte4CustomizeViewControl.AssignmentBinding();
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLine("Exception:" + ex);
                }
            }));
        }

        /// <summary>
        /// Reacts only when the reset device has the current device's Product_ID; the success flag
        /// is not read.
        /// </summary>
        private void Dec_OnEventResetOnboardMemChanged(Device device, bool success)
        {
            if (device.Product_ID == ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Product_ID)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // After profiles reload, the device's active profile is selected by name.
                    // IsCallFromUI is false only while SetProfile runs and is set back to true
                    // afterwards.
                    ReloadProfiles();
                    Profile selectedProfile = objProfileControllerClient.GetActiveProfileByDeviceHandle(device.Handle);
                    (this.DataContext as Charlotte5VM).GetCharlotte4.IsCallFromUI = false;
                    custProfile.SetProfile(selectedProfile.Name);
                    (this.DataContext as Charlotte5VM).GetCharlotte4.IsCallFromUI = true;
                }));
            }
        }

        /// <summary>
        /// Default mappings for the current device, filled in by SetDefaultMappings and null until
        /// that task completes.
        /// </summary>
        private Contract.DefaultMappingsLib.DefaultMappings _defaultMappings;
        private DefaultMappingClient _defaultMappingsClient;

        /// <summary>
        /// Awaits the default mapping client's result for the current device handle and stores it
        /// in _defaultMappings.
        /// </summary>
        private async Task SetDefaultMappings()
        {
            _defaultMappings = await _defaultMappingsClient.GetByDeviceHandle(ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Handle);
        }
    }
}
