// Stand-in for the device service's mapping enums (Contract.MappingsLib): every member the plug-in names.
namespace Contract.MappingsLib
{
    public enum MappingGroup
    {
        DisableMapping,
        Disabled,
        HyperShift,
        InterDevice,
        InterDeviceMapping,
        IxtelinHshift,
        Keyboard,
        KeyboardMapping,
        KeymapMapping,
        Launch,
        LaunchProgram,
        LightingEffectsMapping,
        LightpAcProfile,
        Macro,
        MacroMapping,
        MiddleMapping,
        Model,
        Mouse,
        MouseMapping,
        Multimedia,
        NativeAssignment,
        Profile,
        ProfileMapping,
        ProfileNavigationMapping,
        Sensitivity,
        SensitivityMapping,
        SwitchLightpac,
        Text,
        TextFunction,
        Windows8Charm,
        WindowsShortcut,
        WindowsShortcutMapping
    }

    public enum MouseAssignment
    {
        BackButton,
        Down,
        ForwardButton,
        Left,
        LeftClick,
        MiddleButton,
        Mouse_BackWheel,
        Mouse_ForwardWheel,
        Mouse_Left,
        Mouse_Right,
        Mouse_Wheel_Down,
        Mouse_Wheel_Down_Tilt,
        Mouse_Wheel_Up,
        Mouse_Wheel_Up_Tilt,
        Right,
        RightClick,
        ThirdClick,
        ThumbButton1,
        Up,
        XYScroll
    }

    public enum MultimediaAssignment
    {
        MicrophoneMute,
        Music_Mute,
        Music_Next,
        Music_Play,
        Music_Previous,
        Music_Volume_Down,
        Music_Volume_Up,
        NextTrack,
        Pause,
        PlayPause,
        PreviousTrack,
        SpeakerMute,
        Stop,
        VolumeDown,
        VolumeUp,
        WWW_Back,
        WWW_Forward,
        WWW_Next,
        WWW_Stop,
        WWW_Web_Home,
        WebHome,
        WebSearch
    }

    public enum WindowsShortcutAssignment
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

    public enum Windows8CharmsAssignment
    {
        Bookmark,
        Cancel,
        Confirm,
        Devices,
        Dock,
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

    public enum KeymapAssignmentType
    {
        Assignment,
        Cycle,
        CycleBackwards,
        KeymapAssignmentType_GoTo,
        KeymapAssignmentType_GoToFirstKeymap,
        KeymapAssignmentType_GoToLastKeymap,
        KeymapAssignmentType_GoToNextKeymap,
        KeymapAssignmentType_GoToPrevKeyMap,
        KeymapAssignmentType_ToggleFirstAndLast,
        Next,
        Previous,
        WithLightpac
    }

    public enum InterDeviceType
    {
        Keymap,
        Keymaps,
        Lightpac,
        PNG,
        Profile,
        ProfileGroup,
        ProfileNavigation,
        Sensitivity,
        SwitchProfile
    }

    public enum ProfileNavigationAssignment
    {
        Cycle,
        CycleBackwards,
        GoToFirstProfile,
        GoToNextProfile,
        GoToPrevProfile,
        Next,
        Previous,
        ToggleFirstAndLastProfile
    }

    public enum MacroPlaybackOption
    {
        Off,
        On,
        OnRelease,
        PlayForInfinity,
        PlayPressAndReleaseOrder,
        PlayRepeatedlyWhenClicked,
        PlayRepeatedlyWhenHeld,
        PlayUntilClickedAgain,
        PressAndHold,
        Repeat,
        WhlieHold
    }

    public enum SensitivityAssignment
    {
        DPICycleDown,
        DPICycleUp,
        DPIDown,
        DPIMaximum,
        DPIUp,
        Drive,
        Extreme,
        Fast,
        Lighting,
        Medium,
        Slow,
        SuperFast
    }

    public enum HardwareKeyType
    {
        KEY_ESCAPE,
        KEY_RAZERHYPERSHIFT
    }
}
