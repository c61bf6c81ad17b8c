// Stand-in for the host program's assignment enums (Ixtelin.Synapse3.Model): every member the plug-in names.
namespace Ixtelin.Synapse3.Model
{
    public enum AssignmentType
    {
        Default,
        Disable,
        Disabled,
        HyperShift,
        Hypershift,
        InterDevice,
        Keyboard,
        KeyboardFunction,
        Launch,
        LaunchProgram,
        LightingEffect,
        Lightpac,
        MacroProfile,
        Mouse,
        Multimedia,
        Profile,
        Sensitivity,
        Text,
        TextFunction,
        Windows8Charm,
        WindowsShortcut
    }

    public enum MouseAssignmentType
    {
        BackButton,
        BackwardScroll,
        FifthButton,
        ForwardButton,
        ForwardScroll,
        FourthButton,
        LeftClick,
        MiddleClick,
        RightClick,
        ScrollDown,
        ScrollDownTilt,
        ScrollLeft,
        ScrollRight,
        ScrollUp,
        ScrollUpTilt,
        ThirdButton,
        ThumbButton1,
        XYScroll
    }

    public enum MultimediaAssignmentType
    {
        Back,
        Forward,
        Home,
        Mute,
        MuteMicrophone,
        MuteSpeaker,
        Next,
        NextTrack,
        Play,
        PlayPause,
        Previous,
        PreviousTrack,
        Stop,
        VolumeDown,
        VolumeUp,
        WebHome,
        WebSearch
    }

    public enum WindowsShortcutAssignmentType
    {
        AeroPeek,
        CloseActiveWindow,
        CycleThroughTaskbar,
        Explorer,
        FlipThrough3D,
        LockPC,
        MaximizeActiveWindow,
        MinimizeActiveWindow,
        MinimizeAll,
        MinimizeAllButActive,
        MinimizeAllWindows,
        MinimizeDesktopWindows,
        Mute,
        Next,
        OpenExplorer,
        Play,
        Previous,
        RenameFile,
        Run,
        ShowAllOpenWindows,
        ShowDesktop,
        ShowRun,
        Stop,
        ToggleAeroEffects,
        ToggleThrough3D,
        VolJ,
        VolK
    }

    public enum Windows8CharmsAssignmentType
    {
        Bookmark,
        Cancel,
        Confirm,
        Devices,
        DockWindows,
        Edge,
        NextWindow,
        PreviousWindow,
        Reader,
        Search,
        Settings,
        Share,
        Start,
        Wedge
    }

    public enum HyperShiftAssignmentType
    {
        DEFAULT,
        Default,
        HyperShift
    }

    public enum InterDevice_ProfileNavigationAssignment
    {
        ChangeProfile,
        CycleImages,
        CycleKeymapsBackward,
        CycleKeymapsForward,
        CycleProfiles,
        CycleProfilesBackward,
        CycleProfilesForward,
        FirstKeyMappingProfile,
        FirstProfile,
        GoTo,
        GoToFirstKeyMap,
        GoToFirstProfile,
        GoToKeyMap,
        GoToLastKeyMap,
        GoToNextProfile,
        GoToPrevKeyMap,
        GoToPrevProfile,
        KeyMapNavigation_On_ChangeProfile,
        KeyMapping,
        KeyMappingProfileDecrement,
        KeyMappingProfileIncrement,
        KeyMappingProfileSetOnlyToKeyMappingProfile,
        KeyMappingProfileToggleBetweenTwoKeyMappingProfiles,
        LastImage,
        LastKeyMappingProfile,
        LastProfile,
        Next,
        NextImage,
        NextKeyMapping,
        NextKeyMappingProfile,
        NextKeymap,
        NextProfile,
        None,
        PageDown,
        PageUp,
        Previous,
        PreviousImage,
        PreviousKeyMapping,
        PreviousKeyMappingProfile,
        PreviousKeymap,
        PreviousProfile,
        ProfileDecrement,
        ProfileIncrement,
        ProfileSetOnlyToProfile,
        ProfileSwitchProfileAndKeymappingProfile,
        ProfileToggleBetweenTwoProfiles,
        StepThroughNext,
        StepThroughPrevious,
        SwitchKeyMapProfile_Next,
        SwitchKeyMapProfile_Previous,
        SwitchKeyMapProfile_StepThroughNext,
        SwitchKeyMapProfile_StepThroughPrevious,
        SwitchKeyMappingModeProfile,
        SwitchKeyMappingProfile,
        SwitchKeymapProfileLightingPac,
        SwitchProfile,
        SwitchProfiles,
        SwitchToKeyMappingProfile,
        SwitchToProfile,
        SwitchToSpecifiedProfile,
        ToggleFirstAndLastKeymap,
        ToggleFirstAndLastProfile
    }

    public enum SensitivityAssignmentType
    {
        CUSTOM,
        DPICycleDown,
        DPICycleUp,
        DPIDown,
        DPIMaximum,
        DPIUp,
        Default,
        Drive,
        Extreme,
        Fast,
        Ignore,
        Lighting,
        Medium,
        ONTHEFLY,
        OnTheFly,
        SENSITIVITYADJUST,
        SENSITIVITYSWITCHER,
        Slow,
        SuperFast
    }

    public enum PlayBackOptionsEnum
    {
        Off,
        On,
        OnRelease,
        PlayForInfinity,
        PlayPressAndReleaseOrder,
        PlayRepeatedlyWhenClicked,
        PlayRepeatedlyWhenHeld,
        PlayUntilClickedAgain,
        Repeat,
        WhileHold
    }

    public enum DisableAssignmentType
    {
        Disable
    }

    public enum Playback
    {
        Loop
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
