/*
 * Named macro preset; the name is required, and the MacroConfig may be null.
 */
using BELDATIX.Models.Keys;

namespace BELDATIX.Models.Storages.Keys
{
    public class MacroStoragePreset
    {
        public required string Name { get; set; }
        public MacroConfig? MacroConfig { get; set; }
    }
}
