namespace CommunicationHub
{
    using Google.FlatBuffers;

    public static class ChatMixLevelChangedNotificationVerify
    {
        static public bool Verify(Google.FlatBuffers.Verifier verifier, uint tablePos)
        {
            // MixLevel is an optional single byte, so a table without it still verifies.
            return verifier.VerifyTableStart(tablePos)
                && verifier.VerifyField(tablePos, 4 /*MixLevel*/, 1 /*byte*/, 1, false)
                && verifier.VerifyTableEnd(tablePos);
        }
    }

}
