/*
 * Names the three states a microphone can be in: normal, recording and playback.
 */
namespace BELDATIX.Controls.Composed.Audio
{
    public enum MicrophoneState
    {
        Normal,
        Record,
        Playback
    }
}
