namespace CommunicationHub;

/// <summary>
/// Uint DPI step and bounds; from 200 to 26000 in steps of 50 gives 517 values.
/// </summary>
public enum PulsefireHaste2DPIResolutionSettings : uint
{
  dpi_resolution_interval = 50,
  dpi_resolution_min      = 200,
  dpi_resolution_max      = 26000
}
