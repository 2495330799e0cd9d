/*
 * Supplies fixed audio data for another headset: one product ID shared by both endpoints, no audio
 * light elements, gain steps for two equalizer types, a mute color, and asset images. Members
 * share no state and need no call order.
 */
using Avalonia.Media;
using Avalonia.Media.Imaging;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#nullable enable
namespace BELDATIX.Configurations.Headsets;

internal class CloudAlphaAirConfiguration : IAudioConfiguration, IGeneralConfiguration
{
  /// <summary>
  /// False here, unlike the CloudAlpha2Wireless configuration.
  /// </summary>
  public bool EnableBlurKeys => false;

  public bool AudioEngineIsMicOnlyMode => false;

  /// <summary>
  /// Output and input report the same product ID, 2000.
  /// </summary>
  public ushort AudioOutputEndpointProductId => 2000;

  public ushort AudioInputEndpointProductId => 2000;

  public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode)
  {
    return new Uri("avares://BELDATIX.Assets/Headsets/CloudAlphaAir/Black.png").GetBitmap();
  }

  public ObservableCollection<LightElement> GetAudioLightLayout() => [];

  /// <summary>
  /// The same gain list, 8 down to -8 in steps of 4, but only for OutputSimple and
  /// OutputParametric; a new dictionary is built on each call.
  /// </summary>
  public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
  {
    return new Dictionary<EqualizerType, ObservableCollection<int>>()
    {
      {
        EqualizerType.OutputSimple,
        new ObservableCollection<int>()
        {
          8,
          4,
          0,
          -4,
          -8
        }
      },
      {
        EqualizerType.OutputParametric,
        new ObservableCollection<int>()
        {
          8,
          4,
          0,
          -4,
          -8
        }
      }
    };
  }

  public Bitmap GetVirtualDemoImage(int height)
  {
    return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Headsets/CloudAlphaAir/RGB.png"), height);
  }

  /// <summary>
  /// Pure red for every colorCode.
  /// </summary>
  public Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode)
  {
    return Color.FromRgb(byte.MaxValue, 0, 0);
  }
}
