using Avalonia.Media.Imaging;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Models.General;

/// <summary>
/// One product tile of the virtual demo: the device it stands for, its name and demo image, its
/// tile size, and whether it is marked new.
/// </summary>
public class ProductItem
{
    public DeviceInformation DeviceInformation { get; set; }
    public string Name { get; set; } = string.Empty;
    public Bitmap? Image { get; set; }
    public bool IsNew { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
}
