using System.Collections;
using System.Windows;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.Example
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var settings = ApplicationSetting._instance;
            // The host's current device; its Layout names the plug-in's key list file
            // (ButtonAssignmentList_Charlotte4_US.txt).
            var device = new DeviceInfo { Handle = 1, Name = "Charlotte 4", Product_ID = 595, Edition_ID = 0, Layout = "US" };
            settings.CurrentDevice = device;
            settings.PlugedDevices.Add(device);
            // A second device, a mouse, for inter-device keys to act on.
            settings.PlugedDevices.Add(new DeviceInfo { Handle = 2, Name = "Mouse", Product_ID = 100, Edition_ID = 0 });
            // The host's English strings, key to text, from the strings merged in App.xaml.
            foreach (ResourceDictionary strings in Resources.MergedDictionaries)
            {
                foreach (DictionaryEntry entry in strings)
                {
                    if (entry.Value is string text)
                        settings.EnglishDictionary[entry.Key.ToString()] = text;
                }
            }
            // The host's plug-ins by name and code: this device plug-in is 2, the macro module 21.
            UtilityFunctions.pluginListDictionary["Charlotte 4"] = 2;
            UtilityFunctions.pluginListDictionary[Constants.IXTELIN_MACRO_MODULE] = 21;
            UtilityFunctions.pluginListDictionary[Constants.IXTELIN_CHROMA_MODULE] = (int)PluginCode.IXTELIN_CHROMA_MODULE;
            // Settings live in memory only, so every start is a first start: the Hypershift hint shows.
            settings.IsHypershiftFirstLoad = true;
            base.OnStartup(e);
        }
    }
}
