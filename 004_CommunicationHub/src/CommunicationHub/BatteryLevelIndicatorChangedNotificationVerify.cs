/*
 * Accepts the table at tablePos only if it is in bounds and its two optional one-byte fields, at
 * vtable offsets 4 and 6, fit when present.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

    public static class BatteryLevelIndicatorChangedNotificationVerify
    {
        static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
        {
            return verifier.VerifyTableStart(tablePos)
                && verifier.VerifyField(tablePos, 4 /*BatteryLevel*/, 1 /*byte*/, 1, false)
                && verifier.VerifyField(tablePos, 6 /*IsCharging*/, 1 /*byte*/, 1, false)
                && verifier.VerifyTableEnd(tablePos);
        }
    }

}
