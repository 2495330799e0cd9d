using BELDATIX.Models.Keys;

namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for deliverying macro removal to main macro viewmodel
/// </summary>
internal class RemoveMacroAssignment(MacroConfig removedMacro)
{
    /// <summary>
    /// Set from the constructor and names the macro to remove.
    /// </summary>
    internal MacroConfig RemovedMacro { get; set; } = removedMacro;
}
