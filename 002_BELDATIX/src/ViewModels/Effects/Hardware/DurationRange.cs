/*
 * Converts between a hardware effect's cycle duration in milliseconds and a 0 to 100 speed
 * percentage. DurationRange holds validated bounds and clamps integers into them.
 * DurationSpeedMapper uses those bounds for a linear mapping in both directions.
 */
using System.Diagnostics.CodeAnalysis;
using CommunicationHub;
using BELDATIX.Common.Lights;
using BELDATIX.Configurations;
using BELDATIX.IPC.Managers;

namespace BELDATIX.ViewModels.Effects.Hardware;

public readonly struct DurationRange
{
    public ushort Min { get; }
    public ushort Max { get; }
    
    public DurationRange(ushort min, ushort max)
    {
        // Rejecting equal bounds keeps max minus min positive, so the mapper never divides by
        // zero.
        if (min >= max)
            throw new ArgumentException("Min must be less than Max.");

        Min = min;
        Max = max;
    }
    
    public ushort Clamp(int value)
    {
        if (value < Min)
            return Min;
        if (value > Max)
            return Max;
        return (ushort)value;
    }
}

public static class DurationSpeedMapper
{
    // DurationMs: [Min..Max] -> SpeedPercent: [0..100]
    // Min DurationMs -> 100% speed, Max DurationMs -> 0% speed
    //
    // SpeedPercent = 100 * (Max - DurationMs) / (Max - Min)
    // DurationMs   = Max - (SpeedPercent / 100) * (Max - Min)
    
    public static double ToSpeedPercent(ushort durationMs, DurationRange durationRange)
    {
        double min = durationRange.Min;
        double max = durationRange.Max;
        
        // With the default range 8..500, a duration of 254 ms gives (1 - 246/492) * 100 = 50. A
        // duration of 600 ms gives a negative value, which the next line clamps to 0.
        var speedPercentage = (1.0 - (durationMs - min) / (max - min)) * 100.0;
        
        return Math.Clamp(speedPercentage, 0, 100);
    }
    
    public static ushort FromSpeedPercent(double speedPercent, DurationRange durationRange)
    {
        speedPercent = Math.Clamp(speedPercent, 0, 100);
        
        double min = durationRange.Min;
        double max = durationRange.Max;

        // With the range 8..500, a speed of 50 gives 8 + 0.5 * 492 = 254 ms, and a speed of 100
        // gives 8 ms.
        double durationMs = min + (1.0 - speedPercent / 100.0) * (max - min);

        // Math.Round rounds midpoints to even by default, and Clamp keeps the result inside the
        // bounds.
        return durationRange.Clamp((int)Math.Round(durationMs));
    }
}
