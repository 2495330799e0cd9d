/*
 * Byte connection kind: 0 for a normal reconnection, 1 for a first connection.
 */
namespace CommunicationHub;

public enum ThreeInOneConnectionType : byte
{
    NormalReconnection = 0,
    FirstConnectionViaUniAA = 1,
}
