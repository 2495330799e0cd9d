/*
 * Eight calibration selection codes with explicit values 0 to 7; Free is 0 and the default.
 */
namespace BELDATIX.Common.ClutchTachi;


public enum CalibrationSelectionAction
{
    Free = 0,

    Reset = 1,

    All = 2,

    Movement = 3,

    Action = 4,

    Shoulders = 5,

    Inverse = 6,

    ResetAll = 7
}
