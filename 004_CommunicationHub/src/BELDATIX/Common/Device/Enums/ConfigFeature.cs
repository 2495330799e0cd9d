/*
 * Eight configuration areas with implicit values, from Audios 0 to Settings 7.
 */
namespace BELDATIX.Common.Device.Enums
{
  public enum ConfigFeature
  {
    Audios,
    AudioEngineSpatialSound,
    Lights,
    Keys,
    Sensor,
    Buttons,
    Calibration,
    Settings,
  }
}
