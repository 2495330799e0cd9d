using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using CommunicationHub;

namespace BELDATIX.Configurations;

public interface IGeneralConfiguration
{
    Bitmap GetVirtualDemoImage(int height);

    /// <summary>
    /// The colours the product is sold in, the first being the default. A model that lists none
    /// of its own comes in black.
    /// </summary>
    ReadOnlyCollection<SKUColor> SupportedSKUs() => new([SKUColor.BlackBlack]);

    /// <summary>
    /// The default of 0 sets no firmware minimum. isDongle lets an implementer require a different
    /// version over a dongle.
    /// </summary>
    uint MinimumRequiredFirmwareVersion(bool isDongle) => 0;
}
