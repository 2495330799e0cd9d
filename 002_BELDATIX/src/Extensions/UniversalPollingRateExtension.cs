using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

/// <summary>
/// Labels for polling rates, listed from fastest to slowest.
/// </summary>
internal static class UniversalPollingRateExtension
{
    internal static string GetDisplayName(this UniversalPollingRate pollingRate)
    {
        // kHz members are written out in hertz, so kHz8 becomes "8000 Hz" and matches the 1000 Hz
        // and lower labels. Unlisted rates throw.
        return pollingRate switch
        {
            UniversalPollingRate.kHz8 => "8000 Hz",
            UniversalPollingRate.kHz4 => "4000 Hz",
            UniversalPollingRate.kHz2 => "2000 Hz",
            UniversalPollingRate.Hz1000 => "1000 Hz",
            UniversalPollingRate.Hz500 => "500 Hz",
            UniversalPollingRate.Hz250 => "250 Hz",
            UniversalPollingRate.Hz125 => "125 Hz",
            _ => throw new ArgumentOutOfRangeException(nameof(pollingRate), $"No PollingRate string defined for {pollingRate}")
        };
    }
}
