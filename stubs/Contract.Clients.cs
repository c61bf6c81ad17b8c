// Stand-in for the device service's default mappings, lighting effects, macros, keymaps,
// inter-device list and mapping state (Contract.*): the data types and clients the plug-in calls.
// Each client answers from the data this process holds for the device; nothing is loaded from a
// device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Contract.MappingsLib;

namespace Contract.DefaultMappingsLib
{
    public class DefaultMappings
    {
        public List<Mapping> MappingList { get; set; } = new List<Mapping>();
    }

    /// <summary>
    /// The device's factory mappings: each key of the US keyboard types its own key, on the normal
    /// and the Hypershift layer. The stand-in service knows this one keyboard, whatever the handle.
    /// </summary>
    public class DefaultMappingClient : IDisposable
    {
        /// <summary>
        /// The keys: DKM name, HID usage on page 7 and set-1 scan code, where 0xE0 in the high byte
        /// marks an extended key. The two Fn keys (page 0xFF00) send no scan code.
        /// </summary>
        private static readonly (string dkm, ushort hid, int scan)[] keys =
        {
            ("KEY_ESCAPE", 41, 0x01), ("F1", 58, 0x3B), ("F2", 59, 0x3C), ("F3", 60, 0x3D), ("F4", 61, 0x3E),
            ("F5", 62, 0x3F), ("F6", 63, 0x40), ("F7", 64, 0x41), ("F8", 65, 0x42), ("F9", 66, 0x43), ("F10", 67, 0x44),
            ("F11", 68, 0x57), ("F12", 69, 0x58), ("KEY_PRINTSCREEN", 70, 0xE037), ("KEY_INSERT", 73, 0xE052),
            ("KEY_DELETE", 76, 0xE053), ("KEY_TILDE", 53, 0x29), ("KEY_1", 30, 0x02), ("KEY_2", 31, 0x03), ("KEY_3", 32, 0x04),
            ("KEY_4", 33, 0x05), ("KEY_5", 34, 0x06), ("KEY_6", 35, 0x07), ("KEY_7", 36, 0x08), ("KEY_8", 37, 0x09),
            ("KEY_9", 38, 0x0A), ("KEY_0", 39, 0x0B), ("KEY_MINUS", 45, 0x0C), ("KEY_EQUALS", 46, 0x0D),
            ("KEY_BACKSPACE", 42, 0x0E), ("KEY_TAB", 43, 0x0F), ("KEY_Q", 20, 0x10), ("KEY_W", 26, 0x11), ("KEY_E", 8, 0x12),
            ("KEY_R", 21, 0x13), ("KEY_T", 23, 0x14), ("KEY_Y", 28, 0x15), ("KEY_U", 24, 0x16), ("KEY_I", 12, 0x17),
            ("KEY_O", 18, 0x18), ("KEY_P", 19, 0x19), ("KEY_LEFTBRACKET", 47, 0x1A), ("KEY_RIGHTBRACKET", 48, 0x1B),
            ("KEY_BACKSLASH", 49, 0x2B), ("KEY_CAPSLOCK", 57, 0x3A), ("KEY_A", 4, 0x1E), ("KEY_S", 22, 0x1F), ("KEY_D", 7, 0x20),
            ("KEY_F", 9, 0x21), ("KEY_G", 10, 0x22), ("KEY_H", 11, 0x23), ("KEY_J", 13, 0x24), ("KEY_K", 14, 0x25),
            ("KEY_L", 15, 0x26), ("KEY_SEMICOLON", 51, 0x27), ("KEY_APOSTROPHE", 52, 0x28), ("KEY_ENTER", 40, 0x1C),
            ("KEY_LEFTSHIFT", 225, 0x2A), ("KEY_Z", 29, 0x2C), ("KEY_X", 27, 0x2D), ("KEY_C", 6, 0x2E), ("KEY_V", 25, 0x2F),
            ("KEY_B", 5, 0x30), ("KEY_N", 17, 0x31), ("KEY_M", 16, 0x32), ("KEY_COMMA", 54, 0x33), ("KEY_PERIOD", 55, 0x34),
            ("KEY_SLASH", 56, 0x35), ("KEY_RIGHTSHIFT", 229, 0x36), ("KEY_LEFTCTRL", 224, 0x1D), ("KEY_WINDOW", 227, 0xE05B),
            ("KEY_LEFTALT", 226, 0x38), ("KEY_SPACE", 44, 0x39), ("KEY_RIGHTALT", 230, 0xE038), ("KEY_MENU", 101, 0xE05D),
            ("KEY_RIGHTCTRL", 228, 0xE01D), ("KEY_HOME", 74, 0xE047), ("KEY_PAGEUP", 75, 0xE049), ("KEY_PAGEDOWN", 78, 0xE051),
            ("KEY_END", 77, 0xE04F), ("KEY_LEFTARROW", 80, 0xE04B), ("KEY_UPARROW", 82, 0xE048), ("KEY_DOWNARROW", 81, 0xE050),
            ("KEY_RIGHTARROW", 79, 0xE04D),
            ("KEY_LEFT_FUNCTION", 1, -1), ("KEY_RIGHT_FUNCTION", 2, -1)
        };

        public Task<DefaultMappings> GetByDeviceHandle(long handle)
        {
            return Task.FromResult(new DefaultMappings { MappingList = FactoryMappings() });
        }

        /// <summary>A new list: every key on the normal layer, then every key on the Hypershift layer.</summary>
        internal static List<Mapping> FactoryMappings()
        {
            return new[] { false, true }.SelectMany(hyperShift => keys.Select(k => new Mapping
            {
                KeyInput = new KeyInput { HID_Id = k.hid, HID_Page = (ushort)(k.scan < 0 ? 0xFF00 : 7) },
                DKMInput = k.dkm,
                IsHyperShift = hyperShift,
                IsDefault = true,
                MappingGroup = MappingGroup.Keyboard,
                KeyGroup = new KeyGroup
                {
                    KeyAssignment = new KeyAssignment
                    {
                        Scancode = (ushort)(Math.Max(k.scan, 0) & 0xFF),
                        ExtendedKey = k.scan > 0xFF ? ExtendedKey.Extended : ExtendedKey.NotExtended,
                        Modifier = k.scan > 0xFF ? Modifier.Extended : Modifier.None
                    }
                }
            })).ToList();
        }

        public void Dispose() { }
    }
}

namespace Contract.LightingEffectsLib
{
    /// <summary>Compares by Guid: the plug-in reopens a key with a new light pack of the saved Guid.</summary>
    public class LightingEffects
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }

        public override bool Equals(object obj) { return obj is LightingEffects other && other.Guid == Guid; }
        public override int GetHashCode() { return Guid.GetHashCode(); }
    }

    /// <summary>Light packs installed for the device; the first is the active one.</summary>
    public class LightingEffectsClient : IDisposable
    {
        private static readonly List<LightingEffects> lightPacs = new List<LightingEffects>
        {
            new LightingEffects { Guid = new Guid("6b0f1d52-3c1e-4f7a-9a51-2f4e8c0d1a01"), Name = "Wave" },
            new LightingEffects { Guid = new Guid("6b0f1d52-3c1e-4f7a-9a51-2f4e8c0d1a02"), Name = "Static" }
        };

        public List<LightingEffects> LoadLightPacsSync() { return new List<LightingEffects>(lightPacs); }

        public LightingEffects GetActiveLightPacSync() { return lightPacs.FirstOrDefault(); }

        public void Dispose() { }
    }
}

namespace Contract.MacroLib
{
    public enum MacroType
    {
        SimpleMacro,
        Sequence,
        OnTheFly
    }

    public class Macro
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public MacroType Type { get; set; }
    }
}

namespace Contract.Common
{
    /// <summary>Recorded macros: one simple macro and one sequence.</summary>
    public class MacroClient : IDisposable
    {
        private static readonly List<Contract.MacroLib.Macro> macros = new List<Contract.MacroLib.Macro>
        {
            new Contract.MacroLib.Macro { Guid = new Guid("2d7c4e90-8b1a-4c3f-b6e2-5a9d0f3c7e01"), Name = "Simple macro", Type = Contract.MacroLib.MacroType.SimpleMacro },
            new Contract.MacroLib.Macro { Guid = new Guid("2d7c4e90-8b1a-4c3f-b6e2-5a9d0f3c7e02"), Name = "Sequence macro", Type = Contract.MacroLib.MacroType.Sequence }
        };

        public Contract.MacroLib.Macro Get(Guid id) { return macros.FirstOrDefault(m => m.Guid == id); }

        public List<Contract.MacroLib.Macro> GetAllNameAndIdOnly() { return new List<Contract.MacroLib.Macro>(macros); }

        public void Dispose() { }
    }
}

namespace Contract.KeymappingsLib
{
    public class Keymapping
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}

namespace Contract.InterdeviceLib
{
    public class ConnectedDevice : IComparable<ConnectedDevice>
    {
        public Contract.Common.Device Device { get; set; }
        public bool Enabled { get; set; }

        public int CompareTo(ConnectedDevice other)
        {
            return string.Compare(Device?.Name, other?.Device?.Name, StringComparison.CurrentCulture);
        }

        /// <summary>By the device's handle, so that a copied model's pick matches its list.</summary>
        public override bool Equals(object obj) { return obj is ConnectedDevice other && other.Device?.Handle == Device?.Handle; }
        public override int GetHashCode() { return Device?.Handle.GetHashCode() ?? 0; }
    }
}

namespace Contract.MappingStateLib
{
    /// <summary>1 while the device's own mappings run, 0 while they are paused.</summary>
    public class MappingState
    {
        public uint State { get; set; }
    }
}

namespace Contract.MappingState
{
    /// <summary>Pauses or resumes the device's own mappings; the stand-in device has none to pause.</summary>
    public class MappingStateClient : IDisposable
    {
        public void Set(Contract.MappingStateLib.MappingState state) { }

        public void Dispose() { }
    }
}
