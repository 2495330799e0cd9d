using BELDATIX.Common.Items;

namespace BELDATIX.Messages.Lights;

/// <summary>
/// Message for displaying effect for add.
/// </summary>
internal class AddEffectMessage
{
    /// <summary>
    /// Effect item for initial state.
    /// </summary>
    public ListItemInfo EffectItem { get; set; }
}
