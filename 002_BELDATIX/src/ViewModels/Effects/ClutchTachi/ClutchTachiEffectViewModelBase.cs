/*
 * Holds the settings shared by the light effect view models: a base id, a speed percentage, an
 * angle and a color chosen from a fixed nine-entry palette. Each subclass turns its settings into
 * a GIPLightEffect and reads them back through Load. A change to speed, angle or palette color
 * calls RequestEditEffectMessage, which sends the view model itself through WeakReferenceMessenger
 * under the BaseId token. No message goes out until OnLoaded has run, while a subclass has set
 * _ignorePropertyChangeNotifications, or while BaseId is zero.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common;
using BELDATIX.Common.Lights;
using BELDATIX.Messages.Lights;
using BELDATIX.Platform.Services.Gamepad;
using BELDATIX.Controls.Colors;
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace BELDATIX.ViewModels.Effects.ClutchTachi;

public abstract partial class ClutchTachiEffectViewModelBase : ObservableObject
{
    public abstract EffectType EffectType { get; }

    public ClutchTachiEffectViewModelBase()
    {
        // The field initializer has already filled PaletteColors, so the first entry exists. This
        // assignment runs the change hook, but _inited is still false, so no edit message is sent.
        PaletteCurrentColor = PaletteColors.First();
    }

    public abstract GIPLightEffect ToGIPLightEffect();

    /// <summary>
    /// Meant to be used by the editor window to load the GIPLightEffect into the viewmodel.
    /// </summary>
    public abstract void Load(GIPLightEffect effect);

    [ObservableProperty] private ulong _baseId;

    [ObservableProperty] private double _speedPercentage = 50;

    [ObservableProperty] private ColorItem _paletteCurrentColor;

    /// <summary>
    /// Raised before the edit message on every palette color change, including a change to null.
    /// </summary>
    protected event Action<ColorItem>? PaletteCurrentColorChanged;

    [ObservableProperty] private double _angle;

    /// <summary>
    /// Subclasses set this to true around Load, so the property writes made while loading do not
    /// send edit messages.
    /// </summary>
    protected bool _ignorePropertyChangeNotifications = false;

    private bool _inited = false;

    [ObservableProperty] private ObservableCollection<ColorItem> _paletteColors = new()
    {
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(255, 0, 0) }, }), // red
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(255, 102, 0) }, }), // orange
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(247, 181, 0) }, }), // yellow
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(109, 212, 0) }, }), // lime
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(68, 215, 182) }, }), // mint
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(50, 197, 255) }, }), // cyan
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(0, 145, 255) }, }), // blue
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(98, 54, 255) }, }), // indigo
        new(ColorType.Solid, new ObservableCollection<ColorStop>() { new() { Color = Color.FromRgb(182, 32, 224) }, }), // purple
    };

    /// <summary>
    /// Recipients must have registered with BaseId as the token to receive the message. A BaseId of
    /// zero sends nothing.
    /// </summary>
    protected void RequestEditEffectMessage()
    {
        if (this._inited && !_ignorePropertyChangeNotifications && BaseId != 0)
        {
            EditEffectMessage message = new()
            {
                EffectViewModel = this
            };
            WeakReferenceMessenger.Default.Send(message, BaseId);
        }
    }

    /// <summary>
    /// This is the only place _inited becomes true. An override that does not call base keeps the
    /// view model from ever sending edit messages.
    /// </summary>
    public virtual void OnLoaded()
    {
        _inited = true;
    }

    partial void OnSpeedPercentageChanged(double value)
    {
        RequestEditEffectMessage();
    }

    partial void OnPaletteCurrentColorChanged(ColorItem value)
    {
        PaletteCurrentColorChanged?.Invoke(value);
        RequestEditEffectMessage();
    }

    partial void OnAngleChanged(double value)
    {
        RequestEditEffectMessage();
    }
}
