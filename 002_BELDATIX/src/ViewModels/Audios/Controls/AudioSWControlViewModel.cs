/*
 * Builds the audio tab for a connected device by choosing a model-specific audio view model from
 * the device's model and wrapping it with the device's base id and size limits. Create switches on
 * the model, and several model variants share one view model. The wrapper copies MinSize and
 * MaxSize from that inner view model through IDeviceTabViewModel. An unlisted model leaves the
 * content null and the default sizes in place.
 */
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunicationHub;
using BELDATIX.Common.Device;
using BELDATIX.Models.Storages.Audios;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Audios.Controls.Devices;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.ViewModels.Audios.Controls;

public partial class AudioSWControlViewModel : ObservableObject, IDeviceTabViewModel
{
    /// <summary>
    /// Factory for the wrapper: each inner view model gets the same device information and audio
    /// storage, so model-specific behavior lives only in the chosen inner type.
    /// </summary>
    public static AudioSWControlViewModel Create(DeviceInformation deviceInformation, AudioStorageData audioStorage)
    {
        // The null-forgiving initializer still yields null for any model with no case below, which
        // the null check later handles.
        object content = null!;
        switch (deviceInformation.DeviceModel)
        {
            case Products.QuadCast2S:
                content = QuadCast2SAudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.SoloCast2:
                content = SoloCast2AudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.CloudAlpha2Wireless:
                content = CloudAlpha2WirelessAudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.FlipCast:
                content = FlipCastAudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.CloudIIISWireless:
            case Products.CloudIIISWirelessDTS:
            case Products.CloudIIISWirelessInstantPair:
                content = Cloud3SWirelessAudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.CloudFlight2PCPS:
            case Products.CloudFlight2PCPSInstantPair:
            case Products.CloudXFlight2Xbox:
                content = CloudFlight2AudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.CloudIII:
            case Products.CloudIIIDTS:
            case Products.CloudIIISecondSource:
                content = Cloud3AudioViewModel.Create(deviceInformation, audioStorage);
                break;

            case Products.CloudIIIWireless:
            case Products.CloudIIIWirelessDTS:
                content = Cloud3WirelessAudioViewModel.Create(deviceInformation, audioStorage);
                break;
            case Products.CloudStinger3WirelessPC:
            case Products.CloudXStinger3WirelessXbox:
            case Products.CloudStinger3WirelessPS:
                content = CloudStinger3WirelessAudioViewModel.Create(deviceInformation, audioStorage);
                break;
            case Products.SoloCast2Pro:
                content = SoloCast2ProAudioViewModel.Create(deviceInformation, audioStorage);
                break;
            case Products.CloudAlphaAir:
                content = CloudAlphaAirAudioViewModel.Create(deviceInformation, audioStorage);
                break;
        }

        // Defaults kept when no case matched: a 0 by 0 minimum and a NaN by NaN maximum.
        Size minSize = new(0, 0);
        Size maxSize = new(double.NaN, double.NaN);
        if (content != null)
        {
            // Direct casts, so content that does not implement IDeviceTabViewModel throws
            // InvalidCastException here.
            minSize = ((IDeviceTabViewModel)content).MinSize;
            maxSize = ((IDeviceTabViewModel)content).MaxSize;
        }

        return new AudioSWControlViewModel
        {
            BaseId = deviceInformation.BaseId,
            Content = content,
            MinSize = minSize,
            MaxSize = maxSize
        };
    }

    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// A Content change raises change notifications for MinSize and MaxSize, but it does not
    /// recompute them; only Create copies the sizes from the content.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MinSize))]
    [NotifyPropertyChangedFor(nameof(MaxSize))]
    private object _content;

    /// <summary>
    /// The generator turns these fields into the observable MinSize and MaxSize properties that
    /// Create sets.
    /// </summary>
    [ObservableProperty] public Size _minSize;
    [ObservableProperty] public Size _maxSize;
}
