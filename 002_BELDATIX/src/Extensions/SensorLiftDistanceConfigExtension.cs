using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Labels for the sensor lift-off distance settings; only Low and High are recognised.
/// </summary>
internal static class SensorLiftDistanceConfigExtension
{
    internal static string GetDisplayName(this SensorLiftDistanceConfig config)
    {
        // The millimetre values are part of the label text only; nothing here converts them.
        return config switch
        {
            SensorLiftDistanceConfig.SensorLiftDistance_Low => "Low (1mm)",
            SensorLiftDistanceConfig.SensorLiftDistance_High => "High (2mm)",
            _ => throw new ArgumentOutOfRangeException(nameof(config), $"No SensorLiftDistanceConfig string defined for {config}")
        };
    }
}
