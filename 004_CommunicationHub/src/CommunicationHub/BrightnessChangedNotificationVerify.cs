/*
 * Checks that the table at tablePos is in bounds and that its optional BrightnessLevel byte, at
 * vtable offset 4, fits when present.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

    public static class BrightnessChangedNotificationVerify
    {
        static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
        {
            return verifier.VerifyTableStart(tablePos)
                && verifier.VerifyField(tablePos, 4 /*BrightnessLevel*/, 1 /*byte*/, 1, false)
                && verifier.VerifyTableEnd(tablePos);
        }
    }

}
