using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using CommunicationHub;

namespace BELDATIX.Configurations;

public interface IGeneralConfiguration
{
    Bitmap GetVirtualDemoImage(int height);

    ReadOnlyCollection<SKUColor> SupportedSKUs();

    /// <summary>
    /// The default of 0 sets no firmware minimum. isDongle lets an implementer require a different
    /// version over a dongle.
    /// </summary>
    uint MinimumRequiredFirmwareVersion(bool isDongle) => 0;
}
