/*
 * Checks that the table at tablePos is in bounds and that its optional BatteryLevel byte, at
 * vtable offset 4, fits inside the buffer when present.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

    public static class BatteryLevelChangedVerify
    {
        static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
        {
            return verifier.VerifyTableStart(tablePos)
                && verifier.VerifyField(tablePos, 4 /*BatteryLevel*/, 1 /*byte*/, 1, false)
                && verifier.VerifyTableEnd(tablePos);
        }
    }

}
