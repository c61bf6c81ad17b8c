using System.ComponentModel;
using System.Windows;
using Ixtelin.Charlotte4.UI;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.Example
{
    /// <summary>The host's main window: it starts the plug-in, shows its panel and asks it before closing.</summary>
    public partial class MainWindow : Window
    {
        private RzCharlotte5UI plugin;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            plugin = new RzCharlotte5UI { GetSetPluginModel = new PluginModel { Name = "Charlotte 4" } };
            plugin.OnPluginStart();
            pluginContent.Content = plugin.GetUiContent();
        }

        /// <summary>The plug-in's save check answers true when the user cancels its save prompt: the window stays.</summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = UtilityFunctions.InvokeCurrentPluginCallBack();
        }
    }
}
