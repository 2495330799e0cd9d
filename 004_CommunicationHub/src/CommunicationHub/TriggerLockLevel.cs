/*
 * Byte trigger lock levels 1 to 4, with Unknown 0 as the default.
 */
namespace CommunicationHub;

public enum TriggerLockLevel : byte
{
    Unknown = 0,
    Greatest = 1,
    Medium = 2,
    Shortest = 3,
    BadzoneLock = 4
}
