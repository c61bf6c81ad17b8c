using System.Collections.ObjectModel;
using Contract.Common;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Model;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>One of the device's profiles with the settings the panels show for it.</summary>
    public class Charlotte4Profile : ObservableObjectModel
    {
        private bool isDualMode;
        private bool isTopViewActive;
        private ObservableCollection<ButtonGroup> getSetButtonGroup = new ObservableCollection<ButtonGroup>();

        public Profile DeviceProfile { get; set; }

        /// <summary>The name shown in the lists; it stays when DeviceProfile is swapped for a reload.</summary>
        public string ProfileNameLocal { get; set; }

        /// <summary>True while the Hypershift layer is edited.</summary>
        public bool IsDualMode { get => isDualMode; set => Set(ref isDualMode, value); }

        public bool IsTopViewActive { get => isTopViewActive; set => Set(ref isTopViewActive, value); }

        public ObservableCollection<ButtonGroup> GetSetButtonGroup { get => getSetButtonGroup; set => Set(ref getSetButtonGroup, value); }

        public BrightnessModel GetBrightness { get; } = new BrightnessModel();

        public GamingModeModel GetGamingMode { get; } = new GamingModeModel();

        public FunctionKeyModeModel GetFunctionKeyMode { get; } = new FunctionKeyModeModel();

        public LightingModel GetLighting { get; } = new LightingModel();
    }
}
