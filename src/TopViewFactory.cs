/*
 * Picks the customize view for a device: the shared top-view loader's control when it returns one,
 * otherwise a new Charlotte5CustomizeView.
 */
using Ixtelin.Synapse3.Charlotte5CustomizeView;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.UI
{
    public class TopViewFactory
    {
        public static ICustomizeView GetObject(DeviceInfo device)
        {
            ICustomizeView topView = TopViewLoader.GetCommonTopViewControl(device);
            if (topView == null)
                topView = new Charlotte5CustomizeView();
            return topView;

        }
    }
}
