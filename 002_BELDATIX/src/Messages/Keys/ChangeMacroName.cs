using BELDATIX.Models.Keys;

namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for delivery macro name changing to main macro viewmodel
/// </summary>
/// <param name="targetMacro">Macro whose name has changed.</param>
internal class ChangeMacroName(MacroConfig targetMacro)
{
    /// <summary>
    /// Set from the constructor, so the message always names the macro whose name changed.
    /// </summary>
    internal MacroConfig TargetMacro { get; set; } = targetMacro;
}
