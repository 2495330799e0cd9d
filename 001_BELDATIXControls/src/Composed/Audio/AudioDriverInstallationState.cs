/*
 * Two states for an audio driver installation: still installing, or failed.
 */
namespace BELDATIX.Controls.Composed.Audio
{
    public enum AudioDriverInstallationState
    {
        Installing,
        Failed
    }

}
