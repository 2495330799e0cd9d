using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Messages.Keys;

/// <summary>
/// Message for communicating to driver that what key user selected.
/// </summary>
/// <param name="destinationKey">Selected Key control.</param>
/// <param name="layer">Target layer of the selection.</param>
internal class KeySelectMessage(KeyElement destinationKey, CommunicationHub.SwitchLayer layer = CommunicationHub.SwitchLayer.Base)
{
    /// <summary>
    /// Target key control that user selected.
    /// </summary>
    internal KeyElement Key { get; set; } = destinationKey;

    /// <summary>
    /// Indicating selected or unselected.
    /// </summary>
    internal bool Activated { get; set; }

    /// <summary>
    /// Indicating target command type, it is common in Key and LED.
    /// </summary>
    internal CommunicationHub.SwitchLayer Layer { get; set; } = layer;
}
