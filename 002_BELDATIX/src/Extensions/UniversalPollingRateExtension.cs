/*
 * Turns a polling rate setting into a label in hertz.
 */
using System;
using CommunicationHub;

namespace BELDATIX.Extensions;

internal static class UniversalPollingRateExtension
{
    /// <summary>
    /// Kilohertz members are written out in full hertz; for example, Rate8KHz gives 8000 Hz. The
    /// seven listed rates run from 8000 down to 125, and any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static string GetDisplayName(this UniversalPollingRate pollingRate)
    {
        return pollingRate switch
        {
            UniversalPollingRate.Rate8KHz => "8000 Hz",
            UniversalPollingRate.Rate4KHz => "4000 Hz",
            UniversalPollingRate.Rate2KHz => "2000 Hz",
            UniversalPollingRate.Rate1KHz => "1000 Hz",
            UniversalPollingRate.Rate500Hz => "500 Hz",
            UniversalPollingRate.Rate250Hz => "250 Hz",
            UniversalPollingRate.Rate125Hz => "125 Hz",
            _ => throw new ArgumentOutOfRangeException(nameof(pollingRate), $"No PollingRate string defined for {pollingRate}")
        };
    }
}
