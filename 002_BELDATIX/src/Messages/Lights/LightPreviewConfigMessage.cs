using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Messages.Lights;

/// <summary>
/// Message for requesting the current LightPreview configuration.
/// </summary>
public class LightPreviewConfigMessage : RequestMessage<LightsPreviewConfig>;
