using System.ComponentModel;
using System.Linq;
using System.Windows;
using Contract.Common;
using Contract.MappingsLib;
using Ixtelin.Charlotte4.UI;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;
using Ixtelin.Synapse3.ViewModel;

namespace Ixtelin.Charlotte4.Example
{
    /// <summary>
    /// The host's main window: it starts the plug-in, shows its panel and asks it before closing.
    /// When the tab menu opens the macro module, it plays that module's part with the plug-in's
    /// macro form.
    /// </summary>
    public partial class MainWindow : Window
    {
        private RzCharlotte5UI plugin;
        private RzCharlotte5UI macroForm;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            plugin = new RzCharlotte5UI { GetSetPluginModel = new PluginModel { Name = "Charlotte 4" } };
            plugin.OnPluginStart();
            pluginContent.Content = plugin.GetUiContent();
            ((TabMenuVM)MainTabMenu.DataContext).PropertyChanged += TabMenu_PropertyChanged;
        }

        /// <summary>The macro module builds the plug-in's macro form for the current device, which loads its data in the background.</summary>
        private void TabMenu_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (((TabMenuVM)sender).CurentPlugin?.PluginCode != Constants.IXTELIN_MACRO_MODULE)
                return;
            UtilityFunctions.MacroDataLoaded += MacroForm_DataLoaded;
            macroForm = new RzCharlotte5UI(Constants.IXTELIN_MACRO_MODULE);
        }

        /// <summary>
        /// The macro module's calls on the loaded form: it lists the device's profiles, hands over
        /// the active profile's mappings and the first macro as name|playback id|option|repeat count.
        /// </summary>
        private void MacroForm_DataLoaded()
        {
            UtilityFunctions.MacroDataLoaded -= MacroForm_DataLoaded;
            var macroModule = (IMacro)macroForm.GetUiContent();
            long handle = ApplicationSetting._instance.CurrentDevice.Handle;
            macroProfiles.Text = string.Join(", ", macroModule.GetDeviceProfiles(handle).Select(p => p.Name));
            macroModule.SetMappings(new MappingClient().GetByDeviceHandle(handle));
            var macro = new MacroClient().GetAllNameAndIdOnly().First();
            macroModule.UpdateMacroSettings(string.Join("|", macro.Name, (int)Playback.Loop, UtilityFunctions.GetLocalizedValue(Playback.Loop), 1));
        }

        /// <summary>The plug-in's save check answers true when the user cancels its save prompt: the window stays.</summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = UtilityFunctions.InvokeCurrentPluginCallBack();
        }
    }
}
