/*
 * Byte connection states with lowercase names: disconnected 0, connected 1, never 2.
 */
namespace CommunicationHub;

public enum ThreeInOneClientDeviceConnectionStatus : byte
{
    disconnected = 0,
    connected    = 1,
    never        = 2,
}
