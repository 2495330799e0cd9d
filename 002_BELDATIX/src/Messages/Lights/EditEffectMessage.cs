namespace BELDATIX.Messages.Lights;

/// <summary>
/// Message for displaying effect for edit.
/// </summary>
internal class EditEffectMessage
{
    /// <summary>
    /// Effect viewmodel for displaying specific effect editor.
    /// </summary>
    public object EffectViewModel { get; set; }
} 
