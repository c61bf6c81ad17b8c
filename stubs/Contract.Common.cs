// Stand-in for the device service's common contract (Contract.Common): devices, profiles and the
// clients that read and write them. The service keeps its data per device handle in this process.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Contract.Common
{
    public class Device
    {
        public long Handle { get; set; }
        public string Name { get; set; }
        public ushort Product_ID { get; set; }
        public ushort Edition_ID { get; set; }
        public string Layout { get; set; }
    }

    /// <summary>A device's profile; two profiles are the same profile when their ProfileId is.</summary>
    public class Profile
    {
        public Guid ProfileId { get; set; }
        public string Name { get; set; }
        public Device Device { get; set; }

        public Profile Clone()
        {
            return (Profile)MemberwiseClone();
        }

        public override bool Equals(object obj) { return obj is Profile other && other.ProfileId == ProfileId; }
        public override int GetHashCode() { return ProfileId.GetHashCode(); }
    }

    public delegate void ProfileChangedHandler(Device device, Guid profileId);
    public delegate void MappingsChangedHandler(Contract.MappingsLib.Mappings mappings);
    public delegate void ResetOnboardMemChangedHandler(Device device, bool success);

    /// <summary>Device events; the stand-in service raises none of its own.</summary>
    public class DeviceEventsClient
    {
        private static readonly DeviceEventsClient instance = new DeviceEventsClient();
        public static DeviceEventsClient getInstance() { return instance; }
        public event ProfileChangedHandler OnProfileChanged;
        public event MappingsChangedHandler OnMappingsChanged;
        public event ResetOnboardMemChangedHandler OnEventResetOnboardMemChanged;
    }

    /// <summary>Profiles per device handle: a device starts with two profiles, the first active.</summary>
    public class ProfileControllerClient : IDisposable
    {
        private static readonly Dictionary<long, List<Profile>> profiles = new Dictionary<long, List<Profile>>();
        private static readonly Dictionary<long, Guid> active = new Dictionary<long, Guid>();

        private static List<Profile> For(long handle)
        {
            lock (profiles)
            {
                if (!profiles.TryGetValue(handle, out var list))
                {
                    list = new[] { "Profile 1", "Profile 2" }.Select(name => NewProfile(handle, name)).ToList();
                    profiles[handle] = list;
                    active[handle] = list[0].ProfileId;
                }
                return list;
            }
        }

        private static Profile NewProfile(long handle, string name)
        {
            return new Profile { ProfileId = Guid.NewGuid(), Name = name, Device = new Device { Handle = handle } };
        }

        /// <summary>Adds "Profile N", N the first number that no profile of the device has, without making it active.</summary>
        public Profile Add(long handle)
        {
            var list = For(handle);
            lock (profiles)
            {
                int number = 1;
                while (list.Any(p => p.Name == "Profile " + number))
                    number++;
                var profile = NewProfile(handle, "Profile " + number);
                list.Add(profile);
                return profile;
            }
        }

        public List<Profile> GetProfilesByDeviceHandle(long handle)
        {
            return new List<Profile>(For(handle));
        }

        public Profile GetActiveProfileByDeviceHandle(long handle)
        {
            var list = For(handle);
            lock (profiles)
                return list.FirstOrDefault(p => p.ProfileId == active[handle]);
        }

        /// <summary>Stores the profile (adding it when new) and makes it the device's active one.</summary>
        public bool Set(Profile profile)
        {
            if (profile == null)
                return false;
            long handle = profile.Device?.Handle ?? 0;
            var list = For(handle);
            lock (profiles)
            {
                int index = list.FindIndex(p => p.ProfileId == profile.ProfileId);
                if (index >= 0)
                    list[index] = profile;
                else
                    list.Add(profile);
                active[handle] = profile.ProfileId;
            }
            return true;
        }

        public void Dispose() { }
    }

    /// <summary>Names of keyboard keys from their set-1 scan codes (US layout).</summary>
    public class KeyboardKeysClient : IDisposable
    {
        private static readonly string[] names =
        {
            null, "Esc", "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "-", "=", "Backspace", "Tab",
            "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "[", "]", "Enter", "Ctrl", "A", "S",
            "D", "F", "G", "H", "J", "K", "L", ";", "'", "`", "Shift", "\\", "Z", "X", "C", "V",
            "B", "N", "M", ",", ".", "/", "Right Shift", "Num *", "Alt", "Space", "Caps Lock", "F1", "F2", "F3",
            "F4", "F5", "F6", "F7", "F8", "F9", "F10", "Num Lock", "Scroll Lock", "Num 7", "Num 8", "Num 9", "Num -", "Num 4", "Num 5", "Num 6",
            "Num +", "Num 1", "Num 2", "Num 3", "Num 0", "Num .", null, null, "\\", "F11", "F12"
        };

        private static readonly Dictionary<ushort, string> extendedNames = new Dictionary<ushort, string>
        {
            { 0x1C, "Num Enter" }, { 0x1D, "Right Ctrl" }, { 0x35, "Num /" }, { 0x37, "Print Screen" },
            { 0x38, "Right Alt" }, { 0x47, "Home" }, { 0x48, "Up" }, { 0x49, "Page Up" }, { 0x4B, "Left" },
            { 0x4D, "Right" }, { 0x4F, "End" }, { 0x50, "Down" }, { 0x51, "Page Down" }, { 0x52, "Insert" },
            { 0x53, "Delete" }, { 0x5B, "Windows" }, { 0x5C, "Right Windows" }, { 0x5D, "Menu" }
        };

        /// <summary>The scan code's name, an extended key's own name first; null when it has none.</summary>
        private static string Name(ushort scanCode, bool extended)
        {
            if (extended && extendedNames.TryGetValue(scanCode, out var name))
                return name;
            return scanCode < names.Length ? names[scanCode] : null;
        }

        public string GetKeyName(ushort scanCode, bool extended, string layout)
        {
            return Name(scanCode, extended) ?? "0x" + scanCode.ToString("X2");
        }

        /// <summary>By scan code; a code with no name falls back to the virtual key's name.</summary>
        public string GetKeyName(ushort scanCode, bool extended, ushort virtualKey)
        {
            return Name(scanCode, extended) ?? ((System.Windows.Forms.Keys)virtualKey).ToString();
        }

        public void Dispose() { }
    }
}
