using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using Ixtelin.Synapse3.CommonScreenRefresh;
using Ixtelin.Synapse3.CommonSystemLighting;
using Ixtelin.Synapse3.SystemColorProfileControl;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// The panel's DataContext. SelectedProfile and GetProfileList are GetCharlotte4's own, so
    /// both paths reach one object.
    /// </summary>
    public class Charlotte5VM
    {
        /// <param name="busyAnimation">the element shown while the panel loads</param>
        /// <param name="uiContext">the context of the thread that built the panel</param>
        public Charlotte5VM(FrameworkElement busyAnimation, SynchronizationContext uiContext)
        {
        }

        public Charlotte4 GetCharlotte4 { get; } = new Charlotte4();

        public Charlotte4Profile SelectedProfile
        {
            get => GetCharlotte4.SelectedProfile;
            set => GetCharlotte4.SelectedProfile = value;
        }

        public ObservableCollection<Charlotte4Profile> GetProfileList
        {
            get => GetCharlotte4.GetProfileList;
            set => GetCharlotte4.GetProfileList = value;
        }

        public SystemLightingVM SystemLightingVM { get; } = new SystemLightingVM();

        public MuxControlWithRefreshRateVM MuxControlWithRefreshRateVM { get; } = new MuxControlWithRefreshRateVM();

        public ColorProfileVM ColorProfileVM { get; } = new ColorProfileVM();
    }
}
