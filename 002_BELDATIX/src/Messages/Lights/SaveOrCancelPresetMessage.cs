/*
 * Carries a light preset and a flag telling whether save was clicked.
 */
using BELDATIX.Common.Lights;

namespace BELDATIX.Messages.Lights;

internal class SaveOrCancelPresetMessage
{
    internal LightPreset Preset { get; set; }
    internal bool IsSaveClick { get; set; }
}
