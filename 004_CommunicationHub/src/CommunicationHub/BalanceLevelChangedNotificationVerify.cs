/*
 * Accepts the table at tablePos only if it lies inside the buffer and its one optional byte field,
 * vtable offset 4, fits when present.
 */
namespace CommunicationHub
{
    using Google.FlatBuffers;

    public static class BalanceLevelChangedNotificationVerify
    {
        static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
        {
            return verifier.VerifyTableStart(tablePos)
                && verifier.VerifyField(tablePos, 4, 1 /*byte*/, 1, false)
                && verifier.VerifyTableEnd(tablePos);
        }
    }

}
