/*
 * Holds the settings shared by software lighting effects and announces edits. Changes to opacity,
 * speed, the current palette color or angle call RequestEditEffectMessage, which sends an
 * EditEffectMessage carrying this view model on the default weak-reference messenger, with BaseId
 * as the token. Subclasses supply the effect type and the slowest and fastest round durations.
 * PerRoundTime turns the speed percentage into a duration between those two bounds.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Controls.Colors;
using BELDATIX.Messages.Lights;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELDATIX.ViewModels.Effects.Software;

public abstract partial class SWEffectViewModelBase : ObservableRecipient
{
    public abstract Common.Lights.EffectType EffectType { get; }

    /// <summary>
    /// Slowest and fastest round durations in milliseconds; PerRoundTime interpolates between them.
    /// </summary>
    public abstract double MaxPerRoundMillisecond { get; }
    public abstract double MinPerRoundMillisecond { get; }

    /// <summary>
    /// Only keys mapped to true are emitted as positions by the subclasses.
    /// </summary>
    [ObservableProperty]
#pragma warning disable CS8601 // 引用类型赋值可能为null。
    Dictionary<Common.Lights.LightKeyCode, bool> _selectedKeys = [];
#pragma warning restore CS8601 // 引用类型赋值可能为null。

    [ObservableProperty]
    double _opacity = 100;

    [ObservableProperty]
    double _speedPercentage = 50;

    [ObservableProperty]
    ColorItem _paletteCurrentColor;

    [ObservableProperty]
    ObservableCollection<ColorItem> _paletteColors =
    [
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(255,0,0) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(255,102,0) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(247,181,0) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(109,212,0) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(68,215,182) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(50,197,255) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(0,145,255) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(98,54,255) }]),
        new ColorItem(ColorType.Solid, [new ColorStop { Color = Avalonia.Media.Color.FromRgb(182,32,224) }]),
    ];

    [ObservableProperty]
    bool _isRandomize = false;

    [ObservableProperty]
    double _angle = 0;

    /// <summary>
    /// Speed 0 gives Max and 100 gives Min; speed is clamped first, so 150 acts as 100. With
    /// Swipe's 4800/800 bounds and speed 50: 4800 - 0.5 × 4000 = 2800 ms.
    /// </summary>
    public double PerRoundTime => MaxPerRoundMillisecond - (Math.Clamp(SpeedPercentage, 0, 100) / 100.0 * (MaxPerRoundMillisecond - MinPerRoundMillisecond));

    public SWEffectViewModelBase()
    {
        // Field initializers have already filled the palette, so First() finds an item; the change
        // handler runs here, but BaseId is still 0, so nothing is sent.
        PaletteCurrentColor = PaletteColors.First();
    }

    protected event Action<ColorItem>? PaletteCurrentColorChanged;

    partial void OnOpacityChanged(double value)
    {
        RequestEditEffectMessage();
    }

    partial void OnSpeedPercentageChanged(double value)
    {
        RequestEditEffectMessage();
    }

    partial void OnPaletteCurrentColorChanged(ColorItem value)
    {
        // Raised before the message so a subclass can copy the color into its own fields first,
        // and receivers then see the updated values.
        PaletteCurrentColorChanged?.Invoke(value);
        RequestEditEffectMessage();
    }

    partial void OnIsRandomizeChanged(bool value)
    {
    }

    partial void OnAngleChanged(double value)
    {
        RequestEditEffectMessage();
    }

    protected void RequestEditEffectMessage()
    {
        // A BaseId of 0 means there is no target yet, so the edit is dropped; setting BaseId does
        // not itself send a message.
        if (BaseId != 0)
        {

            var message = new EditEffectMessage()
            {
                EffectViewModel = this,
            };

            WeakReferenceMessenger.Default.Send(message, BaseId);
        }
    }

    [ObservableProperty]
    ulong _baseId;

    public virtual void OnLoaded() { }
}
