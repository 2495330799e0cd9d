/*
 * Enumerates calibration categories, from actuation point through to vibration.
 */
namespace BELDATIX.Models.Calibration;

public enum CalibrationType
{
    ActuationPoint,
    RapidTrigger,
    SOCD,
    Thumbsticks,
    Triggers,
    Vibration,
}
