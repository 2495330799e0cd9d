namespace BELDATIX.Controls.Previews;

/// <summary>
/// The lights preview of devices other than the Clutch Tachi: the same per-key rendering of a
/// LightsPreviewConfig.
/// </summary>
public class LightsPreviewControl : ClutchTachi.LightsPreviewControl
{
}
