// Stand-in for the device service's mapping enums (Contract.MappingsLib): every member the plug-in
// names. Where the plug-in's save and reload paths call one value by two names, the second name is
// an alias of the first.
namespace Contract.MappingsLib
{
    public enum MappingGroup
    {
        Keyboard,
        KeyboardMapping = Keyboard,
        Mouse,
        MouseMapping = Mouse,
        Text,
        TextFunction = Text,
        Launch,
        LaunchProgram = Launch,
        Disabled,
        DisableMapping = Disabled,
        HyperShift,
        IxtelinHshift = HyperShift,
        Sensitivity,
        SensitivityMapping = Sensitivity,
        InterDevice,
        InterDeviceMapping = InterDevice,
        Macro,
        MacroMapping = Macro,
        WindowsShortcut,
        WindowsShortcutMapping = WindowsShortcut,
        /// <summary>Switch to a fixed profile, with or without a light pack.</summary>
        Profile,
        ProfileMapping = Profile,
        LightpAcProfile = Profile,
        /// <summary>Profile navigation (next, previous, cycle).</summary>
        NativeAssignment,
        ProfileNavigationMapping = NativeAssignment,
        KeymapMapping,
        SwitchLightpac,
        LightingEffectsMapping = SwitchLightpac,
        Multimedia,
        Windows8Charm,
        MiddleMapping
    }

    public enum MouseAssignment
    {
        LeftClick,
        Mouse_Left = LeftClick,
        RightClick,
        Mouse_Right = RightClick,
        Up,
        Mouse_Wheel_Up = Up,
        Down,
        Mouse_Wheel_Down = Down,
        Left,
        Mouse_Wheel_Up_Tilt = Left,
        Right,
        Mouse_Wheel_Down_Tilt = Right,
        ForwardButton,
        Mouse_ForwardWheel = ForwardButton,
        BackButton,
        Mouse_BackWheel = BackButton,
        ThirdClick,
        MiddleButton = ThirdClick,
        XYScroll,
        ThumbButton1,
        FourthButton,
        FifthButton
    }

    /// <summary>0, the value of a new group, is no action.</summary>
    public enum MultimediaAssignment
    {
        PlayPause = 1,
        Music_Play = PlayPause,
        SpeakerMute,
        Music_Mute = SpeakerMute,
        VolumeDown,
        Music_Volume_Down = VolumeDown,
        VolumeUp,
        Music_Volume_Up = VolumeUp,
        PreviousTrack,
        Music_Previous = PreviousTrack,
        NextTrack,
        Music_Next = NextTrack,
        Stop,
        WWW_Stop = Stop,
        WebHome,
        WWW_Web_Home = WebHome,
        Pause,
        MicrophoneMute,
        WebSearch,
        WWW_Back,
        WWW_Next,
        WWW_Forward
    }

    public enum WindowsShortcutAssignment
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

    public enum Windows8CharmsAssignment
    {
        Share,
        Search,
        Settings,
        Devices,
        Start,
        Confirm,
        Cancel,
        Dock,
        Bookmark,
        NextWindow,
        PreviousWindow,
        Reader,
        Edge,
        Wedge
    }

    public enum KeymapAssignmentType
    {
        /// <summary>Switch to a fixed keymap.</summary>
        Assignment,
        KeymapAssignmentType_GoTo = Assignment,
        /// <summary>Switch to a fixed keymap and a light pack.</summary>
        WithLightpac,
        KeymapAssignmentType_GoToNextKeymap = WithLightpac,
        Next,
        KeymapAssignmentType_GoToFirstKeymap = Next,
        Previous,
        KeymapAssignmentType_GoToPrevKeyMap = Previous,
        Cycle,
        KeymapAssignmentType_ToggleFirstAndLast = Cycle,
        CycleBackwards,
        KeymapAssignmentType_GoToLastKeymap = CycleBackwards
    }

    public enum InterDeviceType
    {
        Sensitivity,
        Keymap,
        Keymaps = Keymap,
        Profile,
        ProfileGroup = Profile,
        /// <summary>A fixed profile and a light pack.</summary>
        Lightpac,
        SwitchProfile = Lightpac,
        ProfileNavigation,
        PNG = ProfileNavigation
    }

    /// <summary>0, the default, is no navigation.</summary>
    public enum ProfileNavigationAssignment
    {
        Next = 1,
        GoToNextProfile = Next,
        Previous,
        GoToPrevProfile = Previous,
        Cycle,
        ToggleFirstAndLastProfile = Cycle,
        CycleBackwards,
        GoToFirstProfile = CycleBackwards
    }

    /// <summary>Value 4 is left free: the plug-in gives that id to its play-sequence option.</summary>
    public enum MacroPlaybackOption
    {
        Off = 0,
        On = 1,
        PlayUntilClickedAgain = On,
        OnRelease = 2,
        PlayPressAndReleaseOrder = OnRelease,
        WhlieHold = 3,
        PlayRepeatedlyWhenHeld = WhlieHold,
        PressAndHold = WhlieHold,
        Repeat = 5,
        PlayRepeatedlyWhenClicked = Repeat,
        PlayForInfinity = 6
    }

    public enum SensitivityAssignment
    {
        /// <summary>Custom X/Y sensitivity.</summary>
        Drive,
        Slow = Drive,
        DPIDown,
        Medium = DPIDown,
        DPIUp,
        Fast = DPIUp,
        DPICycleUp,
        SuperFast = DPICycleUp,
        DPICycleDown,
        Lighting = DPICycleDown,
        DPIMaximum,
        Extreme = DPIMaximum
    }

    public enum HardwareKeyType
    {
        KEY_ESCAPE,
        KEY_RAZERHYPERSHIFT
    }
}
