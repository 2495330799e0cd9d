/*
 * Exposes the minimum and maximum Avalonia sizes a device tab allows.
 */
using Avalonia;

namespace BELDATIX.ViewModels;

public interface IDeviceTabViewModel
{
    public Size MinSize { get; }
    public Size MaxSize { get; }
}
