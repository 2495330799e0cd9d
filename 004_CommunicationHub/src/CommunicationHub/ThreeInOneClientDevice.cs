/*
 * Byte slot numbers: 0 is the dongle itself, and 1 to 3 are the client devices.
 */
namespace CommunicationHub;

public enum ThreeInOneClientDevice : byte
{
    Dongle = 0,
    Device1 = 1,
    Device2 = 2,
    Device3 = 3,
}
