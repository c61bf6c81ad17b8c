using Ixtelin.Synapse3.Charlotte5CustomizeView;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.UI
{
    public class TopViewFactory
    {
        public static ICustomizeView GetObject(DeviceInfo objdevice)
        {
            ICustomizeView pobjtopview = TopViewLoader.GetCommonTopViewControl(objdevice);
            // Falls back to the device-specific view when no shared preview exists for this
            // device.
            if (pobjtopview == null)
                pobjtopview = new Charlotte5CustomizeView();
            return pobjtopview;

        }
    }
}
