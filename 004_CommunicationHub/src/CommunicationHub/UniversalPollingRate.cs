/*
 * Byte polling rate codes; each is a single bit, from 1 for 8 kHz to 64 for 125 Hz.
 */
namespace CommunicationHub;

public enum UniversalPollingRate : byte
{
    Unknown = 0,
    Rate8KHz = 1,
    Rate4KHz = 2,
    Rate2KHz = 4,
    Rate1KHz = 8,
    Rate500Hz = 16,
    Rate250Hz = 32,
    Rate125Hz = 64,
}
