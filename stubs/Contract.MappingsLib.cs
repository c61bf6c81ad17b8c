// Stand-in for the device service's key mappings (Contract.MappingsLib): the mapping data and the
// client that stores it per device and profile in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using Contract.Common;
using Newtonsoft.Json;

namespace Contract.MappingsLib
{
    [Flags]
    public enum Modifier
    {
        None = 0,
        Ctrl = 1,
        Shift = 2,
        Alt = 4,
        Win = 8,
        RightCtrl = 16,
        RightShift = 32,
        RightAlt = 64,
        RightWin = 128,
        Extended = 256
    }

    public enum ExtendedKey
    {
        None,
        Extended,
        NotExtended
    }

    public class KeyInput
    {
        public ushort HID_Id { get; set; }
        public ushort HID_Page { get; set; }
    }

    public class KeyAssignment
    {
        public ushort Scancode { get; set; }
        public ushort VirtualKey { get; set; }
        public ExtendedKey ExtendedKey { get; set; }
        public Modifier Modifier { get; set; }
    }

    public class TurboMode
    {
        public bool IsTurbo { get; set; }
        public int KeysPerSecond { get; set; }
    }

    public class KeyGroup
    {
        public KeyAssignment KeyAssignment { get; set; } = new KeyAssignment();
        public TurboMode TurboMode { get; set; } = new TurboMode();
    }

    public class MouseGroup
    {
        public MouseAssignment MouseAssignment { get; set; }
        public TurboMode TurboMode { get; set; } = new TurboMode();
    }

    public class SensitivityGroup
    {
        public SensitivityAssignment SensitivityAssignment { get; set; }
        public bool Independent { get; set; }
        public uint X { get; set; }
        public uint Y { get; set; }
    }

    public class KeymapGroup
    {
        public KeymapAssignmentType KeymapAssignmentType { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid LightpackGuid { get; set; }
    }

    public class ProfileNavigationGroup
    {
        public ProfileNavigationAssignment ProfileNavigationAssignment { get; set; }
    }

    public class InterDeviceGroup
    {
        public ushort PID { get; set; }
        public ushort EID { get; set; }
        public InterDeviceType InterDeviceType { get; set; }
        public SensitivityGroup SensitivityGroup { get; set; }
        public KeymapGroup KeymapGroup { get; set; }
        public Guid Guid { get; set; }
        public Profile ProfileGroup { get; set; }
        public Guid LightpackGuid { get; set; }
        public ProfileNavigationGroup ProfileNavigationGroup { get; set; }
    }

    public class TextBlockGroup
    {
        public string Text { get; set; }
        public Guid Id { get; set; }
    }

    public class MacroGroup
    {
        public Guid Id { get; set; }
        public short RepeatCount { get; set; }
        public MacroPlaybackOption MacroPlaybackOption { get; set; }
    }

    public class LaunchGroup
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
        public string Url { get; set; }
    }

    public class MultimediaGroup
    {
        public MultimediaAssignment MultimediaAssignment { get; set; }
    }

    public class Windows8CharmsGroup
    {
        public Windows8CharmsAssignment Windows8CharmsAssignment { get; set; }
    }

    public class WindowsShortcutGroup
    {
        public WindowsShortcutAssignment WindowsShortcutAssignment { get; set; }
    }

    /// <summary>What one key does on one layer (IsHyperShift) of a device.</summary>
    public class Mapping
    {
        public KeyInput KeyInput { get; set; } = new KeyInput();
        public string DKMInput { get; set; }
        public bool IsHyperShift { get; set; }
        [JsonIgnore]
        public bool IsHyperShiftMapping { get => IsHyperShift; set => IsHyperShift = value; }
        public bool IsDefault { get; set; }
        public MappingGroup MappingGroup { get; set; }
        public KeyGroup KeyGroup { get; set; } = new KeyGroup();
        public MouseGroup MouseGroup { get; set; } = new MouseGroup();
        public SensitivityGroup SensitivityGroup { get; set; } = new SensitivityGroup();
        public InterDeviceGroup InterDeviceGroup { get; set; } = new InterDeviceGroup();
        public Profile ProfileGroup { get; set; } = new Profile();
        public Contract.LightingEffectsLib.LightingEffects LightpacGroup { get; set; } = new Contract.LightingEffectsLib.LightingEffects();
        public ProfileNavigationGroup ProfileNavigationGroup { get; set; } = new ProfileNavigationGroup();
        public TextBlockGroup TextBlockGroup { get; set; } = new TextBlockGroup();
        public MacroGroup MacroGroup { get; set; } = new MacroGroup();
        public LaunchGroup LaunchGroup { get; set; } = new LaunchGroup();
        public MultimediaGroup MultimediaGroup { get; set; } = new MultimediaGroup();
        public Windows8CharmsGroup Windows8CharmsGroup { get; set; } = new Windows8CharmsGroup();
        public WindowsShortcutGroup WindowsShortcutGroup { get; set; } = new WindowsShortcutGroup();

        public Mapping() { }

        /// <summary>A deep copy of <paramref name="other"/>; an empty mapping when it is null.</summary>
        public Mapping(Mapping other)
        {
            if (other != null)
                JsonConvert.PopulateObject(JsonConvert.SerializeObject(other), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }

        /// <summary>Same physical key and layer.</summary>
        public bool IsSameKey(Mapping other)
        {
            return other != null && KeyInput.HID_Id == other.KeyInput.HID_Id && KeyInput.HID_Page == other.KeyInput.HID_Page
                && IsHyperShift == other.IsHyperShift;
        }
    }

    public class Mappings
    {
        public Device Device { get; set; }
        public Profile Profile { get; set; }
        public List<Mapping> MappingList { get; set; } = new List<Mapping>();
    }

    /// <summary>
    /// Mappings per device and profile: a profile starts with copies of the device's factory
    /// mappings. Set replaces the entry for the same key and layer, or adds it. Mappings go in and
    /// out as copies, so the caller's later edits do not reach the stored ones.
    /// </summary>
    public class MappingClient : IDisposable
    {
        private static readonly Dictionary<(long, Guid), List<Mapping>> store = new Dictionary<(long, Guid), List<Mapping>>();

        /// <summary>The stored list of the profile, the device's active one when none is given.</summary>
        private static List<Mapping> For(long handle, Profile profile)
        {
            var key = (handle, (profile ?? new ProfileControllerClient().GetActiveProfileByDeviceHandle(handle)).ProfileId);
            lock (store)
            {
                if (!store.TryGetValue(key, out var list))
                    store[key] = list = Contract.DefaultMappingsLib.DefaultMappingClient.FactoryMappings();
                return list;
            }
        }

        /// <summary>The mappings of the device's active profile.</summary>
        public Mappings GetByDeviceHandle(long handle)
        {
            var profile = new ProfileControllerClient().GetActiveProfileByDeviceHandle(handle);
            var list = For(handle, profile);
            lock (store)
                return new Mappings { Device = new Device { Handle = handle }, Profile = profile, MappingList = list.Select(m => new Mapping(m)).ToList() };
        }

        /// <summary>Puts the factory mappings of both layers back for the profile.</summary>
        public void Reset(Profile profile)
        {
            lock (store)
                store[(profile.Device?.Handle ?? 0, profile.ProfileId)] = Contract.DefaultMappingsLib.DefaultMappingClient.FactoryMappings();
        }

        public bool Set(Mappings mappings)
        {
            var list = For(mappings.Device?.Handle ?? 0, mappings.Profile);
            lock (store)
            {
                foreach (var mapping in mappings.MappingList.Select(m => new Mapping(m)))
                {
                    int index = list.FindIndex(m => m.IsSameKey(mapping));
                    if (index >= 0)
                        list[index] = mapping;
                    else
                        list.Add(mapping);
                }
            }
            return true;
        }

        public void Dispose() { }
    }
}
