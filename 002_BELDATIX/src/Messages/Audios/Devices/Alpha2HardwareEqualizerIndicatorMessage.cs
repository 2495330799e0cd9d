/*
 * Holds a settable flag and index, which default to false and zero.
 */
namespace BELDATIX.Messages.Audios.Devices;

public class Alpha2HardwareEqualizerIndicatorMessage
{
    public bool IsRunningEqualizerIndicator { get; set; }

    public int ActivatedEqualizerIndex { get; set; }
}
