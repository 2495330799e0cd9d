/*
 * Describes how the Pulsefire Haste 2 Wireless appears in the preview views. It gives one lighting
 * zone, five callout boxes with guide paths, a product picture picked by SKU color, and the
 * effect, action-type and polling-rate lists. Its geometry matches the Haste 2S coordinates
 * exactly, but its assets come from the PulsefireHaste2Series folder. The key view reuses the
 * light view's image, so both views share one pixel space. Each getter returns a freshly built
 * collection.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media.Imaging;
using Common;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Mouses;

/// <summary>
/// Answers the configuration interfaces for the Haste 2 Wireless from constants alone, with no
/// state kept between calls.
/// </summary>
internal class PulsefireHaste2WirelessConfiguration
    : ILightConfiguration,
        IKeyConfiguration,
        ISensorConfiguration,
        IGeneralConfiguration,
        IWirelessMouseSettingConfiguration,
        ISettingConfiguration
{
    /// <summary>
    /// Constant false, so key elements are never blurred for this model.
    /// </summary>
    public bool EnableBlurKeys => false;

    /// <summary>
    /// Constant false, reported to any caller that asks whether motion sync is available.
    /// </summary>
    public bool IsMotionSyncSupported => false;

    #region ILightConfiguration

    /// <summary>
    /// The country code has no effect. One zone is returned for every region.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode) =>
        [
            new LightElement
            {
                // The zone's rectangle, (612, 90) with size 61x144, matches the under-image
                // element at the end of GetKeyLayout, so the lit area and the key-view placeholder
                // overlap.
                Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
            },
        ];

    /// <summary>
    /// BlackBlack and WhiteWhite map to the Black and White pictures. Any other SKU color falls
    /// back to Black, so a picture is always returned and keeps the fixed coordinates of this class
    /// valid.
    /// </summary>
    public Bitmap GetLightLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) =>
        skuColor switch
        {
            CommunicationHub.SKUColor.BlackBlack => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png")
            ),
            CommunicationHub.SKUColor.WhiteWhite => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/White.png")
            ),
            _ => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/Black.png")
            ),
        };

    /// <summary>
    /// Lists the lighting effects offered in the effect picker, in this order.
    /// </summary>
    public ObservableCollection<EffectType> GetSupportSWEffects() =>
        [
            EffectType.Off,
            EffectType.Solid,
            EffectType.Breathing,
            EffectType.Cycle,
            EffectType.Starlight,
            EffectType.Ripple,
            EffectType.MotionSync,
        ];

    #endregion

    #region IKeyConfiguration

    /// <summary>
    /// Creates five 278x94 callouts in two columns at x = 0 and x = 1034, each with a three-point
    /// guide path into the mouse picture. For example, DpiButton starts at (1034, 565), bends at
    /// (889, 565) and ends at (640, 315). The final element carries no assignment and sits under
    /// the image over the lighting zone.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(
        CommunicationHub.CountryCode countryCode
    ) =>
        [
            CommonUtils.CreateKeyElement(
                new Point(0f, 307f),
                new Size(278f, 94f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.LeftButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(278f, 343f),
                    CornerPosition = new Point(278f + 81, 280f + 63),
                    EndPosition = new Point(278f + 145, 280f),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(0f, 527f),
                new Size(278f, 94f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.BackButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(278f, 565f),
                    CornerPosition = new Point(278f + 81, 493f + 72),
                    EndPosition = new Point(278f + 154, 493f),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1034, 102),
                new Size(278f, 94f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.RightButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1034f, 138f),
                    CornerPosition = new Point(1034 - 145, 138f),
                    EndPosition = new Point(1034 - 230, 233f),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1034f, 307f),
                new Size(278f, 94f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.ForwardButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1034f, 343f),
                    CornerPosition = new Point(1034 - 195, 343f),
                    EndPosition = new Point(1034 - 389, 343f - 193),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1034f, 527),
                new Size(278f, 94f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.DpiButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1034f, 565f),
                    CornerPosition = new Point(1034 - 145, 565f),
                    EndPosition = new Point(1034 - 394, 565f - 250),
                }
            ),
            new KeyElement
            {
                Context = new Point(0, 0),
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
                IsUnderImage = true,
            },
        ];

    /// <summary>
    /// Delegates to GetLightLayoutImage, so the callout coordinates and the lighting zone are
    /// measured on the same picture.
    /// </summary>
    public Bitmap GetKeyLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) => GetLightLayoutImage(countryCode, skuColor);

    #endregion

    #region IGeneralConfiguration

    /// <summary>
    /// Lists the key action types that can be assigned to buttons on this model.
    /// </summary>
    public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes() =>
        [
            KeyActionType.KeysAndButtons,
            KeyActionType.DpiSwitcher,
            KeyActionType.DpiCycling,
            KeyActionType.Macro,
            KeyActionType.KeyBehaviors,
        ];

    #endregion

    #region IWirelessMouseSettingConfiguration

    /// <summary>
    /// Ignores isDongle. It always offers 1, 2, 4 and 8 kHz.
    /// </summary>
    public ObservableCollection<CommunicationHub.UniversalPollingRate> GetSupportedPollingRates(bool isDongle) =>
        [
            CommunicationHub.UniversalPollingRate.Rate1KHz,
            CommunicationHub.UniversalPollingRate.Rate2KHz,
            CommunicationHub.UniversalPollingRate.Rate4KHz,
            CommunicationHub.UniversalPollingRate.Rate8KHz,
        ];

    #endregion

    /// <summary>
    /// Loads the RGB demo asset scaled to the given height, separate from the per-color layout
    /// pictures.
    /// </summary>
    public Bitmap GetVirtualDemoImage(int height) =>
        CommonUtils.DecodeBitmapFromAsset(
            new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2Series/RGB.png"),
            height
        );
}
