/*
 * Holds a settable EqualizerType and an init-only, nullable SelectedPreset.
 */
using BELDATIX.Models.Audio;

namespace BELDATIX.Messages.Audios;

public class EqualizerEditCompletedMessage
{
    public EqualizerType EqualizerType { get; set; }

    public IEqualizerPreset? SelectedPreset { get; init; }
}
