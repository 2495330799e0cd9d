/*
 * Holds the settings of a wave lighting effect: a three-stop gradient, a direction and a speed.
 * ToGIPLightEffect turns these into a device effect, and Load fills them from one. Gradient edits,
 * color changes and direction changes all go through RequestEditEffectMessage.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Avalonia.Media;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using BELDATIX.Common.Items;
using BELDATIX.Controls.Colors;
using BELDATIX.Platform.Services.Gamepad;

namespace BELDATIX.ViewModels.Effects.ClutchTachi;

public partial class WaveViewModel : ClutchTachiEffectViewModelBase
{
    [ObservableProperty]
    private ColorItem _gradientCurrentColor;

    [ObservableProperty]
    private bool _directionIsEnabled;

    [ObservableProperty]
    private bool _opacityIsEnabled;

    [ObservableProperty]
    private ObservableCollection<ColorItem> _gradientColors =
    [
        new ColorItem(ColorType.Gradient, new ObservableCollection<ColorStop>
        {
            new ColorStop { Color = Color.FromRgb(255, 0, 0), Position = 0 },
            new ColorStop { Color = Color.FromRgb(109, 212, 0), Position = 0.5 },
            new ColorStop { Color = Color.FromRgb(182, 32, 224), Position = 1 }
        })
    ];

    [ObservableProperty]
    private ListItemInfo _selectedDirectionItem;

    public ObservableCollection<ListItemInfo> DirectionItems { get; } =
    [
        new ListItemInfo { Name = "Left", Content = GIPLightEffectDirection.Left },
        new ListItemInfo { Name = "Right", Content = GIPLightEffectDirection.Right },
        new ListItemInfo { Name = "Up", Content = GIPLightEffectDirection.Up },
        new ListItemInfo { Name = "Down", Content = GIPLightEffectDirection.Down },
    ];

    public WaveViewModel()
    {
        // Works on a Clone of the first gradient rather than on the list entry itself.
        GradientCurrentColor = GradientColors.First().Clone();
        DirectionIsEnabled = true;
        OpacityIsEnabled = true;
        // Unknown directions resolve to Right here as well, via GetDirectionItem.
        SelectedDirectionItem = GetDirectionItem(GIPLightEffectDirection.Right);
    }

    public override BELDATIX.Common.Lights.EffectType EffectType => BELDATIX.Common.Lights.EffectType.Wave;

    public override GIPLightEffect ToGIPLightEffect()
    {
        // Speed maps the percentage inversely onto 8 to 124: 100% gives 8, 0% gives 124, and 50%
        // gives 0.5 * 116 + 8 = 66.
        var effect = new GIPLightEffect
        {
            Mode = GIPLightEffectMode.Wave,
            Speed = (byte)((1 - ((double)SpeedPercentage / 100)) * 116 + 8),
            ColorType = GIPLightColorType.Color3,
        };
        // Up to three stops are copied; with fewer stops, the remaining entries keep what the
        // effect was created with.
        effect.Colors[0] = GradientCurrentColor.Colors[0].Color;
        if (GradientCurrentColor.Colors.Count > 1)
        {
            effect.Colors[1] = GradientCurrentColor.Colors[1].Color;
        }

        if (GradientCurrentColor.Colors.Count > 2)
        {
            effect.Colors[2] = GradientCurrentColor.Colors[2].Color;
        }

        // A missing selection, or content that is not a direction, falls back to Right.
        effect.Direction = SelectedDirectionItem?.Content is GIPLightEffectDirection direction ? direction : GIPLightEffectDirection.Right;
        return effect;
    }

    public override void Load(GIPLightEffect effect)
    {
        // Reverses the speed mapping with clamping: 8 or less becomes 0, anything above 124
        // becomes 116, and 66 becomes 58.
        var limitedSpeed = 0;
        if (effect.Speed > 8)
        {
            limitedSpeed = effect.Speed - 8; // 8 or under is the fastest
        }

        if (limitedSpeed > 116)
        {
            limitedSpeed = 116;
        }

        // This base-class flag is true only while the loaded values below are assigned.
        _ignorePropertyChangeNotifications = true;

        GradientCurrentColor.Colors[0].Color = effect.Colors[0];
        GradientCurrentColor.Colors[1].Color = effect.Colors[1];
        GradientCurrentColor.Colors[2].Color = effect.Colors[2];
        SelectedDirectionItem = GetDirectionItem(effect.Direction);
        // Integer truncation applies; for example, 58 gives (116 - 58) / 116 * 100 = 50%.
        SpeedPercentage = (int)(((116 - limitedSpeed) / 116.0) * 100);

        _ignorePropertyChangeNotifications = false;
    }

    private ListItemInfo GetDirectionItem(GIPLightEffectDirection direction)
    {
        // Falls back to the Right entry when no item carries the given direction.
        var item = DirectionItems.FirstOrDefault(x => x.Content is GIPLightEffectDirection d && d == direction);
        if (item == null)
        {
            item = DirectionItems.First(x => x.Content is GIPLightEffectDirection d && d == GIPLightEffectDirection.Right);
        }

        return item;
    }

    // GradientEditor functions start
    [RelayCommand]
    public void GradientEditorPropertyChanged(ColorStop colorStop)
    {
        // Every property change inside the gradient editor raises an edit request.
        RequestEditEffectMessage();
    }

    partial void OnGradientCurrentColorChanged(ColorItem value)
    {
        RequestEditEffectMessage();
    }

    partial void OnSelectedDirectionItemChanged(ListItemInfo value)
    {
        RequestEditEffectMessage();
    }
    // GradientEditor functions end
}
