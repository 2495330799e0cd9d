/*
 * Turns the sensor lift distance setting into its label.
 */
using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class SensorLiftDistanceConfigExtension
{
    /// <summary>
    /// Only the 1 mm and 2 mm settings are handled, shown as Low and High with the distance in
    /// brackets. Anything else throws ArgumentOutOfRangeException.
    /// </summary>
    internal static string GetDisplayName(this SensorLiftDistanceConfig config)
    {
        return config switch
        {
            SensorLiftDistanceConfig.Lift1mm => "Low (1mm)",
            SensorLiftDistanceConfig.Lift2mm => "High (2mm)",
            _ => throw new ArgumentOutOfRangeException(nameof(config), $"No SensorLiftDistanceConfig string defined for {config}")
        };
    }
}
