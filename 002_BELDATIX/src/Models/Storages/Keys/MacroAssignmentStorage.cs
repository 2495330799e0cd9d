/*
 * Links a macro configuration to a target key on one switch layer; both the key and the macro must
 * be set when the object is created.
 */
using Avalonia.Media;
using CommunicationHub;
using BELDATIX.Models.Keys;

namespace BELDATIX.Models.Storages.Keys
{
    public class MacroAssignmentStorage
    {
        public SwitchLayer TargetLayer { get; set; }
        public required KeyStorageUnifiedKey TargetUnifiedKey { get; set; }
        public required MacroConfig MacroConfig { get; set; }
    }
}
