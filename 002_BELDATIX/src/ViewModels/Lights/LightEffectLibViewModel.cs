/*
 * Lists the software light effects offered for one device, keyed by BaseId, and pushes the chosen
 * one to the light engine service. Create asks over the messenger, on the BaseId channel, for the
 * device and for the preview key layout, which the light and sensor preview view models supply
 * while they are active. Changing CurrentEffect replaces the device's effects on the service, and
 * DisableEffectLibrary broadcasts an AddEffectMessage on the same channel.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Items;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Lights;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace BELDATIX.ViewModels.Lights;

public partial class LightEffectLibViewModel : ObservableRecipient
{
    [ObservableProperty]
    private ListItemInfo? _currentEffect;

    [ObservableProperty]
    private ulong _baseId;

    private readonly LightEngineManager _lightEngineManager;

    [RelayCommand]
    public void DisableEffectLibrary(string param)
    {
        // Only the "Primary" argument attaches the current effect; any other value sends the
        // message with EffectItem left unset.
        var msg = new AddEffectMessage();
        if (param == "Primary")
        {
            msg.EffectItem = CurrentEffect;
        }
        WeakReferenceMessenger.Default.Send(msg, BaseId);
    }

    [ObservableProperty]
    private ObservableCollection<ListItemInfo> _effects = new ObservableCollection<ListItemInfo>();

    public LightEffectLibViewModel()
    {
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            BaseId = 7799076;
            foreach (var effectType in Enum.GetValues<EffectType>())
                Effects.Add(new ListItemInfo
                {
                    IconPath = effectType.GetSvgPath(),
                    Name = effectType.GetSWEffectName()
                });
            CurrentEffect = Effects[0];
        }

        _lightEngineManager = AppLocator.Current.GetRequiredService<IServiceManager, LightEngineManager>();
    }

    protected override void OnActivated()
    {
        base.OnActivated();
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
    }

    internal static LightEffectLibViewModel? Create(ulong baseId)
    {
        var result = WeakReferenceMessenger.Default.Send(new DeviceMessage(), baseId);
        var previewMsg = WeakReferenceMessenger.Default.Send(new LightPreviewConfigMessage(), baseId);

        // Both requests must be answered; otherwise no view model is made and the caller gets
        // null.
        if (result.HasReceivedResponse && previewMsg.HasReceivedResponse)
        {
            var device = result.Response;
            var keyElements = previewMsg.Response.KeyLayouts;

            var swEffectItems = device.DeviceInfo.DeviceModel
                .GetDeviceLightConfiguration()
                .GetSupportSWEffects()
                .CreateSWEffectItems(keyElements, baseId);

            // Initializers run in order, so BaseId is set before CurrentEffect triggers
            // OnCurrentEffectChanged and the service call targets the right device; an empty
            // effect list makes the [0] index throw.
            return new LightEffectLibViewModel
            {
                BaseId = baseId,
                Effects = swEffectItems,
                CurrentEffect = swEffectItems[0]
            };
        }
        return null;
    }

    partial void OnCurrentEffectChanged(ListItemInfo? value)
    {
        // Content that is null or not an IFlatBufferEffect leaves the service untouched; otherwise
        // clearing first and then inserting at index 0 leaves the selected effect as the only one
        // for this device.
        if (value != null && value.Content != null)
        {
            if (value.Content is ViewModels.Effects.IFlatBufferEffect effect)
            {
                _lightEngineManager.ClearAllEffectsToService(BaseId);
                _lightEngineManager.InsertEffectToService(BaseId, 0, effect);
            }
        }
    }
}
