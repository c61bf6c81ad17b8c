using System.Collections.ObjectModel;
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>
    /// The device's state that the panel and the top view share: the profiles, the selected one,
    /// the key the top view picked, and which side panels are open.
    /// </summary>
    public class Charlotte4 : ObservableObjectModel
    {
        private Charlotte4Profile selectedProfile;
        private string buttonActionName;
        private bool isButtonListVisible;
        private bool isButtonActionVisible;
        private bool isCallFromUI = true;
        private bool isCallFromRemoveProfile;
        private bool isFromMacro;
        private ObservableCollection<Charlotte4Profile> getProfileList = new ObservableCollection<Charlotte4Profile>();

        public Charlotte4Profile SelectedProfile { get => selectedProfile; set => Set(ref selectedProfile, value); }

        /// <summary>The ButtonKey of the key picked in the top view.</summary>
        public string ButtonActionName { get => buttonActionName; set => Set(ref buttonActionName, value); }

        /// <summary>False while the device, not the user, switches the profile.</summary>
        public bool IsCallFromUI { get => isCallFromUI; set => Set(ref isCallFromUI, value); }

        public bool IsCallFromRemoveProfile { get => isCallFromRemoveProfile; set => Set(ref isCallFromRemoveProfile, value); }

        /// <summary>While true, the panel does not act on profile and key changes.</summary>
        public bool IsFromMacro { get => isFromMacro; set => Set(ref isFromMacro, value); }

        public bool IsButtonListVisible { get => isButtonListVisible; set => Set(ref isButtonListVisible, value); }

        public bool IsButtonActionVisible { get => isButtonActionVisible; set => Set(ref isButtonActionVisible, value); }

        public ObservableCollection<Charlotte4Profile> GetProfileList { get => getProfileList; set => Set(ref getProfileList, value); }
    }
}
