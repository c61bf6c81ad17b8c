using System;
using Contract.Common;
using Contract.MappingsLib;
using Ixtelin.Synapse3.Common;
using Synapse3.Macros.Common.Utilities;

namespace Ixtelin.Charlotte4.UI
{
    /// <summary>Texts of the keys that mappings assign.</summary>
    public class KeyHelper : IDisposable
    {
        private KeyboardKeysClient keyLib = new KeyboardKeysClient();

        /// <summary>
        /// The modifiers and key name of the mapping's key, built as the key recorder builds them;
        /// empty for no mapping.
        /// </summary>
        public string GetAssignmentTextForCharlotte(Mapping mapping)
        {
            if (mapping?.KeyGroup?.KeyAssignment == null)
                return string.Empty;
            var key = mapping.KeyGroup.KeyAssignment;
            return RzKeyConverter.GetRzModifierName((int)key.Modifier)
                + keyLib.GetKeyName(key.Scancode, key.Modifier.HasFlag(Modifier.Extended), ApplicationSetting._instance.CurrentDevice.Layout);
        }

        public void Dispose()
        {
            keyLib?.Dispose();
            keyLib = null;
        }
    }
}
