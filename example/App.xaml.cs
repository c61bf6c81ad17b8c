using System.Windows;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.Example
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The host's current device; its Layout names the plug-in's key list file
            // (ButtonAssignmentList_Charlotte4_US.txt).
            var device = new DeviceInfo { Handle = 1, Name = "Charlotte 4", Product_ID = 595, Edition_ID = 0, Layout = "US" };
            ApplicationSetting._instance.CurrentDevice = device;
            ApplicationSetting._instance.PlugedDevices.Add(device);
            base.OnStartup(e);
        }
    }
}
