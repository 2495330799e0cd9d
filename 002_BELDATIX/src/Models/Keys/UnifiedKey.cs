using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Extensions;

namespace BELDATIX.Models.Keys;

/// <summary>
/// One key of any kind (keyboard, mouse, wheel, gamepad, media DAC, consumer) held as its raw enum
/// value in Target. A keyboard key may also come as a (KeyboardKeyCode, symbol name) tuple, whose
/// name is the symbol. Names and icons are taken from the extension of the target's own enum.
/// </summary>
public partial class UnifiedKey : ObservableObject
{
    public object Target { get; }

    public bool IsShowIcon { get; set; }

    public string? IconPath { get; set; }

    [ObservableProperty]
    private bool _isVisibility = true;

    public UnifiedKey(object target)
    {
        Target = target;
        IconPath = GetTargetIconPath(target);
        IsShowIcon = !string.IsNullOrEmpty(IconPath);
    }

    public string GetNormalName() => Target switch
    {
        (KeyboardKeyCode, string symbolName) => symbolName,
        KeyboardKeyCode keyboard => keyboard.ToNormalString(),
        MouseKeyCode mouse => mouse.ToNormalString(),
        MouseWheelCode wheel => wheel.ToNormalString(),
        GamePadDestinationKeyCode gamepad => gamepad.ToNormalString(),
        GamePadSourceKeyCode gamepadSource => gamepadSource.ToNormalString(),
        _ => Target?.ToString() ?? string.Empty
    };

    public string GetShortName() => Target switch
    {
        (KeyboardKeyCode, string symbolName) => symbolName,
        KeyboardKeyCode keyboard => keyboard.ToShortString(),
        MouseKeyCode mouse => mouse.ToShortString(),
        MouseWheelCode wheel => wheel.ToShortString(),
        _ => GetNormalName()
    };

    public string? GetIconPath() => IconPath;

    private static string? GetTargetIconPath(object target) => target switch
    {
        (KeyboardKeyCode keyboard, string) => keyboard.GetIconPath(),
        KeyboardKeyCode keyboard => keyboard.GetIconPath(),
        GamePadDestinationKeyCode gamepad => gamepad.GetIconPath(),
        MediaDACDestinationKeyCode mediaDestination => mediaDestination.GetIconPath(),
        MediaDACSourceKeyCode mediaSource => mediaSource.GetIconPath(),
        ConsumerKeyCode consumer => consumer.GetIconPath(),
        _ => null
    };

    public override string ToString() => GetNormalName();
}
