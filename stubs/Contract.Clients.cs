// Stand-in for the device service's default mappings, lighting effects, macros, keymaps,
// inter-device list and mapping state (Contract.*): the data types and clients the plug-in calls.
// Each client returns what this process holds; nothing is loaded from a device.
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

    /// <summary>The device's factory mappings; the stand-in service holds none.</summary>
    public class DefaultMappingClient : IDisposable
    {
        public Task<DefaultMappings> GetByDeviceHandle(long handle)
        {
            return Task.FromResult(new DefaultMappings());
        }

        public void Dispose() { }
    }
}

namespace Contract.LightingEffectsLib
{
    public class LightingEffects
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Light packs installed for the device; the stand-in service holds none.</summary>
    public class LightingEffectsClient : IDisposable
    {
        private readonly List<LightingEffects> lightPacs = new List<LightingEffects>();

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
    /// <summary>Recorded macros; the stand-in service holds none.</summary>
    public class MacroClient : IDisposable
    {
        private readonly List<Contract.MacroLib.Macro> macros = new List<Contract.MacroLib.Macro>();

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
