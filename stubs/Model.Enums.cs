// Stand-in for the host program's assignment enums (Ixtelin.Synapse3.Model): every member the
// plug-in names. Where the plug-in's files call one action by several names, the later names are
// aliases of the first, which UtilityFunctions reads for the action's text.
using Ixtelin.Synapse3.Common;

namespace Ixtelin.Synapse3.Model
{
    /// <summary>A key's assignment; its string value is the name of the function in the key's function list.</summary>
    public enum AssignmentType
    {
        [StringValue("DEFAULT")] Default,
        [StringValue("KEYBOARD FUNCTION")] KeyboardFunction,
        Keyboard = KeyboardFunction,
        [StringValue("MOUSE FUNCTION")] Mouse,
        [StringValue("SENSITIVITY")] Sensitivity,
        [StringValue("INTER-DEVICE")] InterDevice,
        [StringValue("MACRO")] MacroProfile,
        [StringValue("SWITCH PROFILE")] Profile,
        [StringValue("SWITCH LIGHTING")] LightingEffect,
        Lightpac = LightingEffect,
        [StringValue("LAUNCH PROGRAM")] LaunchProgram,
        Launch = LaunchProgram,
        [StringValue("MULTIMEDIA")] Multimedia,
        [StringValue("WINDOWS 8 CHARMS")] Windows8Charm,
        [StringValue("WINDOWS SHORTCUTS")] WindowsShortcut,
        [StringValue("TEXT FUNCTION")] TextFunction,
        Text = TextFunction,
        [StringValue("DISABLE")] Disable,
        Disabled = Disable,
        [StringValue("IXTELIN HYPERSHIFT")] HyperShift,
        Hypershift = HyperShift
    }

    public enum MouseAssignmentType
    {
        LeftClick,
        RightClick,
        ScrollUp,
        ScrollDown,
        ScrollLeft,
        ScrollUpTilt = ScrollLeft,
        ScrollRight,
        ScrollDownTilt = ScrollRight,
        ForwardButton,
        ForwardScroll = ForwardButton,
        BackButton,
        BackwardScroll = BackButton,
        ThirdButton,
        MiddleClick = ThirdButton,
        XYScroll,
        ThumbButton1,
        FourthButton,
        FifthButton
    }

    public enum MultimediaAssignmentType
    {
        PlayPause,
        Play = PlayPause,
        MuteSpeaker,
        Mute = MuteSpeaker,
        VolumeDown,
        VolumeUp,
        PreviousTrack,
        Previous = PreviousTrack,
        NextTrack,
        Next = NextTrack,
        Stop,
        WebHome,
        Home = WebHome,
        MuteMicrophone,
        WebSearch,
        Back,
        Forward
    }

    public enum WindowsShortcutAssignmentType
    {
        ShowDesktop,
        OpenExplorer,
        ShowAllOpenWindows,
        MinimizeDesktopWindows,
        MinimizeAllWindows,
        CloseActiveWindow,
        RenameFile,
        ShowRun,
        LockPC,
        MinimizeActiveWindow,
        MaximizeActiveWindow,
        Explorer,
        MinimizeAll,
        Run,
        AeroPeek,
        FlipThrough3D,
        MinimizeAllButActive,
        CycleThroughTaskbar,
        ToggleAeroEffects,
        ToggleThrough3D,
        VolK,
        VolJ,
        Mute,
        Play,
        Stop,
        Previous,
        Next
    }

    public enum Windows8CharmsAssignmentType
    {
        Share,
        Search,
        Settings,
        Devices,
        Start,
        Confirm,
        Cancel,
        DockWindows,
        Bookmark,
        NextWindow,
        PreviousWindow,
        Reader,
        Edge,
        Wedge
    }

    public enum SensitivityAssignmentType
    {
        /// <summary>Custom sensitivity, the type that carries X and Y.</summary>
        Drive,
        Slow = Drive,
        SENSITIVITYSWITCHER = Drive,
        CUSTOM = Drive,
        Default = Drive,
        DPIDown,
        Medium = DPIDown,
        DPIUp,
        Fast = DPIUp,
        DPICycleUp,
        SuperFast = DPICycleUp,
        DPICycleDown,
        Lighting = DPICycleDown,
        DPIMaximum,
        Extreme = DPIMaximum,
        /// <summary>Sensitivity adjusted on the fly.</summary>
        OnTheFly,
        SENSITIVITYADJUST = OnTheFly,
        ONTHEFLY = OnTheFly,
        Ignore = OnTheFly
    }

    /// <summary>DEFAULT is the function-list name; Default is the Hypershift action's other name.</summary>
    public enum HyperShiftAssignmentType
    {
        DEFAULT,
        HyperShift,
        Default = HyperShift
    }

    /// <summary>The same values as Contract.MappingsLib.MacroPlaybackOption; 4 is the play-sequence option.</summary>
    public enum PlayBackOptionsEnum
    {
        Off = 0,
        On = 1,
        PlayUntilClickedAgain = On,
        OnRelease = 2,
        PlayPressAndReleaseOrder = OnRelease,
        WhileHold = 3,
        PlayRepeatedlyWhenHeld = WhileHold,
        Repeat = 5,
        PlayRepeatedlyWhenClicked = Repeat,
        PlayForInfinity = 6
    }

    /// <summary>The playback option that simple macros get: they loop (PlayForInfinity).</summary>
    public enum Playback
    {
        Loop = (int)PlayBackOptionsEnum.PlayForInfinity
    }

    /// <summary>What a switch-profile or inter-device key does with profiles and keymaps.</summary>
    public enum InterDevice_ProfileNavigationAssignment
    {
        None = -1,

        /// <summary>Switch to a fixed profile.</summary>
        SwitchToSpecifiedProfile,
        SwitchProfiles = SwitchToSpecifiedProfile,
        GoTo = SwitchToSpecifiedProfile,
        ChangeProfile = SwitchToSpecifiedProfile,
        SwitchProfile = SwitchToSpecifiedProfile,
        ProfileSwitchProfileAndKeymappingProfile = SwitchToSpecifiedProfile,
        SwitchToProfile = SwitchToSpecifiedProfile,

        NextProfile,
        GoToNextProfile = NextProfile,
        Next = NextProfile,
        ProfileIncrement = NextProfile,

        PreviousProfile,
        GoToPrevProfile = PreviousProfile,
        Previous = PreviousProfile,
        ProfileDecrement = PreviousProfile,

        CycleProfiles,
        CycleProfilesForward = CycleProfiles,
        ToggleFirstAndLastProfile = CycleProfiles,
        StepThroughNext = CycleProfiles,
        FirstProfile = CycleProfiles,
        PageUp = CycleProfiles,
        ProfileToggleBetweenTwoProfiles = CycleProfiles,

        LastProfile,
        CycleProfilesBackward = LastProfile,
        GoToFirstProfile = LastProfile,
        StepThroughPrevious = LastProfile,
        PageDown = LastProfile,
        ProfileSetOnlyToProfile = LastProfile,

        /// <summary>Switch another device to a fixed keymap.</summary>
        SwitchKeyMappingModeProfile,
        KeyMapping = SwitchKeyMappingModeProfile,
        GoToKeyMap = SwitchKeyMappingModeProfile,
        KeyMapNavigation_On_ChangeProfile = SwitchKeyMappingModeProfile,
        SwitchKeyMappingProfile = SwitchKeyMappingModeProfile,
        SwitchKeymapProfileLightingPac = SwitchKeyMappingModeProfile,
        SwitchToKeyMappingProfile = SwitchKeyMappingModeProfile,

        NextImage,
        NextKeymap = NextImage,
        GoToFirstKeyMap = NextImage,
        SwitchKeyMapProfile_Next = NextImage,
        NextKeyMappingProfile = NextImage,
        KeyMappingProfileIncrement = NextImage,

        PreviousImage,
        PreviousKeymap = PreviousImage,
        GoToPrevKeyMap = PreviousImage,
        SwitchKeyMapProfile_Previous = PreviousImage,
        PreviousKeyMappingProfile = PreviousImage,
        KeyMappingProfileDecrement = PreviousImage,

        CycleImages,
        CycleKeymapsForward = CycleImages,
        ToggleFirstAndLastKeymap = CycleImages,
        SwitchKeyMapProfile_StepThroughNext = CycleImages,
        FirstKeyMappingProfile = CycleImages,
        NextKeyMapping = CycleImages,
        KeyMappingProfileToggleBetweenTwoKeyMappingProfiles = CycleImages,

        LastImage,
        CycleKeymapsBackward = LastImage,
        GoToLastKeyMap = LastImage,
        SwitchKeyMapProfile_StepThroughPrevious = LastImage,
        LastKeyMappingProfile = LastImage,
        PreviousKeyMapping = LastImage,
        KeyMappingProfileSetOnlyToKeyMappingProfile = LastImage
    }

    public enum DisableAssignmentType
    {
        Disable
    }

    public enum GamingModeState
    {
        Disabled,
        Enabled
    }

    public enum CanSwitchProfilesMessage
    {
        None,
        CouldNotSwitchProfile,
        CouldNotSwitchLightpac
    }
}
