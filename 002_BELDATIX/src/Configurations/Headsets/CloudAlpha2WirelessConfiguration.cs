/*
 * Supplies the app with fixed data for one headset: audio endpoint identifiers, equalizer gain
 * steps, a ring of 21 LED light elements, six custom key slots, the supported effects and key
 * actions, the panel layout, and asset images. Apart from GetPreviewViewModel and the image
 * loaders, each member returns a literal or a collection built from literals, so members share no
 * state and need no call order. Because collections are rebuilt on each call, a caller may edit
 * what it gets back without changing later results. None of the country code or SKU color
 * parameters changes any result. GetPreviewViewModel is the only member with logic: it builds the
 * shared audio preview and adjusts it when the content is this headset's own preview model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using BELDATIX.Commons;
using BELDATIX.Common.Device;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Models.Audio;
using BELDATIX.ViewModels.Audios;
using BELDATIX.ViewModels.Audios.Previews.Devices;
using BELDATIX.ViewModels.Settings;
using LedKeyCode = global::Common.LedKeyCode;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

#nullable enable
namespace BELDATIX.Configurations.Headsets;

public partial class CloudAlpha2WirelessConfiguration : IAudioConfiguration, ILightConfiguration, IKeyConfiguration, IGeneralConfiguration, ISettingConfiguration
{
  public bool AudioEngineIsMicOnlyMode => false;

  /// <summary>
  /// The game and chat lookups use different fixed keywords, "Game" and "Chat", so the two output
  /// endpoints can be told apart.
  /// </summary>
  public string AudioEngineFindOutputEndpointKeyword => "Game";

  public string AudioEngineFindChatOutputEndpointKeyword => "Chat";

  /// <summary>
  /// Output and input report the same product ID, 2750, so both endpoints are looked up under one
  /// identifier.
  /// </summary>
  public ushort AudioOutputEndpointProductId => 2750;

  public ushort AudioInputEndpointProductId => 2750;

  /// <summary>
  /// Always loads the black audio image; colorCode is never read, so every SKU color gets the same
  /// picture.
  /// </summary>
  public Bitmap GetAudioLayoutImage(CommunicationHub.SKUColor colorCode)
  {
    return new Uri("avares://BELDATIX.Assets/Headsets/CloudAlpha2Wireless/Audio_Black.png").GetBitmap();
  }

  /// <summary>
  /// Returns a new, empty collection on each call, so the audio view receives no light elements for
  /// this headset.
  /// </summary>
  public ObservableCollection<LightElement> GetAudioLightLayout()
  {
    return [];
  }

  /// <summary>
  /// Three equalizer types share one gain list: 8, 4, 0, -4, -8, five values in steps of 4 that run
  /// from highest to lowest and are symmetric about 0. Each call builds a new dictionary and new
  /// lists, so a caller that edits one leaves the next call's result unchanged.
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
      },
      {
        EqualizerType.OnboardOutputSimple,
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

  /// <summary>
  /// Pure red, Color.FromRgb(255, 0, 0), whatever colorCode is passed.
  /// </summary>
  public Color GetMuteIndicatorColor(CommunicationHub.SKUColor colorCode)
  {
    return Color.FromRgb(byte.MaxValue, 0, 0);
  }

  /// <summary>
  /// Set to true here; the CloudAlphaAir configuration reports false.
  /// </summary>
  public bool EnableBlurKeys => true;

  /// <summary>
  /// Builds 21 LED elements. All of them share the 100 x 50 size, the fill rate and the path
  /// geometry; only position, rotation and LED code differ. LED n maps to CustomLed n and to grid
  /// point (n - 1, 0), so the LEDs form one row of 21 columns in LED order. countryCode is not
  /// used.
  /// </summary>
  public ObservableCollection<LightElement> GetLightKeyLayout(
    CommunicationHub.CountryCode countryCode)
  {
    // Shared by every element below, so changing this one value changes FillColorSizeRate for all
    // 21 LEDs at once.
    double fillColorSizeRate = 3.0;
    // Rotations step by 360 / 21 ≈ 17.14 degrees. They run from 171.43 for CustomLed1, through 0.0
    // for CustomLed11, to -171.43 for CustomLed21. LEDs n and 22 - n are mirror pairs with the
    // same Y and opposite rotation. For example, CustomLed6 sits at (282, 619) and CustomLed16 at
    // (1123, 619); adding half the width of 100 gives 332 and 1173, which average to 752.5.
    return new ObservableCollection<LightElement>()
    {
      new LightElement()
      {
        // Y ranges from 250, the smallest, at CustomLed11 to 1075, the largest, at CustomLed1 and
        // CustomLed21. Moving one LED without moving its mirror partner breaks the left-right
        // symmetry, and changing a rotation without changing its partner's breaks the ±17.14 step
        // pattern.
        StartPosition = new Point(641.0, 1075.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 171.43
      },
      new LightElement()
      {
        StartPosition = new Point(527.0, 1043.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed2, new Point(1.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 154.29
      },
      new LightElement()
      {
        StartPosition = new Point(428.0, 973.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed3, new Point(2.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 137.14
      },
      new LightElement()
      {
        StartPosition = new Point(339.0, 869.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed4, new Point(3.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 120.0
      },
      new LightElement()
      {
        StartPosition = new Point(290.0, 747.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed5, new Point(4.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 102.86
      },
      new LightElement()
      {
        StartPosition = new Point(282.0, 619.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed6, new Point(5.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 85.71
      },
      new LightElement()
      {
        StartPosition = new Point(315.0, 499.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed7, new Point(6.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 68.57
      },
      new LightElement()
      {
        StartPosition = new Point(382.0, 395.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed8, new Point(7.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 51.43
      },
      new LightElement()
      {
        StartPosition = new Point(476.0, 312.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed9, new Point(8.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 34.29
      },
      new LightElement()
      {
        StartPosition = new Point(581.0, 265.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed10, new Point(9.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 17.14
      },
      new LightElement()
      {
        StartPosition = new Point(701.0, 250.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed11, new Point(10.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = 0.0
      },
      new LightElement()
      {
        StartPosition = new Point(824.0, 265.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed12, new Point(11.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -17.14
      },
      new LightElement()
      {
        StartPosition = new Point(938.0, 312.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed13, new Point(12.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -34.29
      },
      new LightElement()
      {
        StartPosition = new Point(1031.0, 395.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed14, new Point(13.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -51.43
      },
      new LightElement()
      {
        StartPosition = new Point(1097.0, 499.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed15, new Point(14.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -68.57
      },
      new LightElement()
      {
        StartPosition = new Point(1123.0, 619.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed16, new Point(15.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -85.71
      },
      new LightElement()
      {
        StartPosition = new Point(1116.0, 747.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed17, new Point(16.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -102.86
      },
      new LightElement()
      {
        StartPosition = new Point(1070.0, 869.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed18, new Point(17.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -120.0
      },
      new LightElement()
      {
        StartPosition = new Point(986.0, 973.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed19, new Point(18.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -137.14
      },
      new LightElement()
      {
        StartPosition = new Point(881.0, 1043.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed20, new Point(19.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -154.29
      },
      new LightElement()
      {
        StartPosition = new Point(764.0, 1075.0),
        Size = new Size(100.0, 50.0),
        FillColorSizeRate = fillColorSizeRate,
        Context = new LightKeyCode(LedKeyCode.CustomLed21, new Point(20.0, 0.0)),
        GeometryPath = "M8.80017 1.13281H25.1996C29.176 1.13281 32.3998 4.35656 32.3998 8.33301C32.3997 12.3094 29.176 15.5332 25.1996 15.5332H8.80017C4.82379 15.5332 1.60008 12.3094 1.59998 8.33301C1.59998 4.35656 4.82372 1.13281 8.80017 1.13281Z",
        GeometryPathRotation = -171.43
      }
    };
  }

  /// <summary>
  /// The same black light image is returned for every country code and SKU color; neither parameter
  /// is read.
  /// </summary>
  public Bitmap GetLightLayoutImage(
    CommunicationHub.CountryCode countryCode,
    CommunicationHub.SKUColor skuColor)
  {
    return new Uri("avares://BELDATIX.Assets/Headsets/CloudAlpha2Wireless/Light_Black.png").GetBitmap();
  }

  /// <summary>
  /// Nine software effects, from Off through PowerOnReturn, in this order; a new collection is
  /// built on each call.
  /// </summary>
  public ObservableCollection<EffectType> GetSupportSWEffects()
  {
    return new ObservableCollection<EffectType>()
    {
      EffectType.Off,
      EffectType.Solid,
      EffectType.Shining,
      EffectType.Notice,
      EffectType.Meteor,
      EffectType.Cycle,
      EffectType.Graffiti,
      EffectType.Twilight,
      EffectType.PowerOnReturn
    };
  }

  /// <summary>
  /// Six custom keys laid out in two rows of three, each 380 x 265. X advances by 413 (380 width +
  /// 33 gap): 149, 562, 975. Y advances by 297 (265 height + 32 gap): 1250, 1547. Custom1 to
  /// Custom3 fill the upper row and Custom4 to Custom6 the lower. countryCode is not used.
  /// </summary>
  public ObservableCollection<KeyElement> GetKeyLayout(CommunicationHub.CountryCode countryCode)
  {
    // Each key passes its own MediaDACSourceKeyCode to both CreateKeyAssignment and
    // GetOriginColor, which ties its assignment and its color to the same code. When a key is
    // added or reordered, both uses must be changed together.
    return new ObservableCollection<KeyElement>()
    {
      CommonUtils.CreateKeyElementWithColor(new Point(149.0, 1250.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom1, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom1.GetOriginColor()),
      CommonUtils.CreateKeyElementWithColor(new Point(562.0, 1250.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom2, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom2.GetOriginColor()),
      CommonUtils.CreateKeyElementWithColor(new Point(975.0, 1250.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom3, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom3.GetOriginColor()),
      CommonUtils.CreateKeyElementWithColor(new Point(149.0, 1547.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom4, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom4.GetOriginColor()),
      CommonUtils.CreateKeyElementWithColor(new Point(562.0, 1547.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom5, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom5.GetOriginColor()),
      CommonUtils.CreateKeyElementWithColor(new Point(975.0, 1547.0), new Size(380.0, 265.0), CommonUtils.CreateKeyAssignment(CommunicationHub.MediaDACSourceKeyCode.Custom6, false), true, null, CommunicationHub.MediaDACSourceKeyCode.Custom6.GetOriginColor())
    };
  }

  /// <summary>
  /// The same black key image is returned for every country code and SKU color.
  /// </summary>
  public Bitmap GetKeyLayoutImage(
    CommunicationHub.CountryCode countryCode,
    CommunicationHub.SKUColor skuColor)
  {
    return new Uri("avares://BELDATIX.Assets/Headsets/CloudAlpha2Wireless/Key_Black.png").GetBitmap();
  }

  /// <summary>
  /// Five key action types, built afresh on each call, so callers may filter the list without
  /// affecting other callers.
  /// </summary>
  public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
  {
    return new ObservableCollection<KeyActionType>()
    {
      KeyActionType.KeysAndButtons,
      KeyActionType.Media,
      KeyActionType.MouseWheel,
      KeyActionType.MouseButton,
      KeyActionType.Macro
    };
  }

  /// <summary>
  /// Expression-bodied, so each read builds a new dictionary and new PanelInformation objects.
  /// Three placeholders are filled: UpperLeft and LowerLeft share a width of 266 with heights of
  /// 179 and 79, and Middle is 330 x 266.
  /// </summary>
  public Dictionary<PlaceHolder, PanelInformation> PanelPairs => new Dictionary<PlaceHolder, PanelInformation>()
  {
    {
      PlaceHolder.UpperLeft,
      new PanelInformation()
      {
        Panel = Panel.Device,
        PanelSize = new Size(266.0, 179.0)
      }
    },
    {
      PlaceHolder.LowerLeft,
      new PanelInformation()
      {
        Panel = Panel.AutoPowerOff,
        PanelSize = new Size(266.0, 79.0)
      }
    },
    {
      PlaceHolder.Middle,
      new PanelInformation()
      {
        Panel = Panel.Notification,
        PanelSize = new Size(330.0, 266.0)
      }
    }
  };

  /// <summary>
  /// Also rebuilt on each read. The seven fixed pixel rows add up to 19 + 9 + 20 + 8 + 72 + 8 + 20
  /// = 156. The Hear360 flag is on and the Windows sound device flag is off.
  /// </summary>
  public DevicePanelInformation DevicePanelInformation => new DevicePanelInformation()
  {
    IsShowHear360 = true,
    IsShowWindowsSoundDevice = false,
    RowDefinitions = new ObservableCollection<RowDefinition>()
    {
      new RowDefinition(new GridLength(19.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(9.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(20.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(8.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(72.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(8.0, GridUnitType.Pixel)),
      new RowDefinition(new GridLength(20.0, GridUnitType.Pixel))
    }
  };

  /// <summary>
  /// The preview is built from deviceInfo by the generic AudioPreviewViewModel factory, so this
  /// method adds only a single per-headset adjustment on top of it.
  /// </summary>
  public ObservableRecipient GetPreviewViewModel(DeviceInformation deviceInfo)
  {
    AudioPreviewViewModel previewViewModel = AudioPreviewViewModel.Create(deviceInfo);
    // The type pattern matches only when Content is this headset's preview model; a null or
    // different Content skips the change, and the deck stays at its default.
    if (previewViewModel.Content is CloudAlpha2WirelessAudioPreviewViewModel content)
      content.IsShowDeck = false;
    // The wrapper is returned, not its Content, so callers get the same type whichever content the
    // factory chose.
    return previewViewModel;
  }

  /// <summary>
  /// Unlike the other images, which are loaded with GetBitmap and no size, this one goes through
  /// CommonUtils.DecodeBitmapFromAsset with the caller's height.
  /// </summary>
  public Bitmap GetVirtualDemoImage(int height)
  {
    return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Headsets/CloudAlpha2Wireless/RGB.png"), height);
  }
}
