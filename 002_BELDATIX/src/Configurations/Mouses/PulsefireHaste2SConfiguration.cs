/*
 * Describes how the Pulsefire Haste 2S mouse appears in the preview views. It provides one
 * lighting zone, five button callouts with guide lines, and the product picture chosen by SKU
 * color, along with the lighting effects, key action types and polling rates the views offer for
 * this model. The key view and the light view share one image, because GetKeyLayoutImage forwards
 * to GetLightLayoutImage, so all coordinates here are in that image's pixel space. Every getter
 * builds a new collection on each call, so a caller can change what it receives without affecting
 * later calls.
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
/// Exposes the layout and capability answers for the Haste 2S through several configuration
/// interfaces. It holds no state, and its members can be called in any order.
/// </summary>
internal class PulsefireHaste2SConfiguration
    : ILightConfiguration,
        IKeyConfiguration,
        ISensorConfiguration,
        IGeneralConfiguration,
        IWirelessMouseSettingConfiguration,
        ISettingConfiguration
{
    /// <summary>
    /// Constant false, so the key view never blurs its key elements for this model.
    /// </summary>
    public bool EnableBlurKeys => false;

    #region ILightConfiguration

    /// <summary>
    /// The country code is ignored, so every region gets the same single-zone list.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode) =>
        [
            new LightElement
            {
                // The zone maps LedKeyCode.CustomLed1 to a 61x144 box whose top-left corner
                // is at (612, 90) on the product image. The same rectangle appears again at the
                // end of GetKeyLayout.
                Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                StartPosition = new Point(612, 90),
                Size = new Size(61, 144),
            },
        ];

    /// <summary>
    /// Chooses the product picture by SKU color. SilverBlack and BlueBlack each have their own
    /// asset. Any other color falls back to the SilverBlack picture, so an unlisted SKU still gets
    /// an image whose geometry matches the coordinates in this class.
    /// </summary>
    public Bitmap GetLightLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) =>
        skuColor switch
        {
            CommunicationHub.SKUColor.SilverBlack => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2SSeries/SilverBlack.png")
            ),
            CommunicationHub.SKUColor.BlueBlack => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2SSeries/BlueBlack.png")
            ),
            _ => Extension.GetBitmap(
                new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2SSeries/SilverBlack.png")
            ),
        };

    /// <summary>
    /// Lists the lighting effects offered for this model, in the order given.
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
    /// Builds five callout boxes of 278x94. Left-column boxes sit at x = 0 and their guide paths
    /// start on the right edge (x = 278). Right-column boxes sit at x = 1034 and their paths start
    /// on the left edge and run leftward. For example, LeftButton goes from (278, 343) to a corner
    /// at (359, 343) and ends at (423, 280) on the mouse. The last element has no key assignment
    /// and is drawn under the image, covering the lighting zone's rectangle.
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
    /// Forwards to GetLightLayoutImage, so the key view shows the same picture per SKU color and
    /// its callout coordinates line up with the lighting zone.
    /// </summary>
    public Bitmap GetKeyLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) => GetLightLayoutImage(countryCode, skuColor);

    #endregion

    #region IGeneralConfiguration

    /// <summary>
    /// Lists the action types that a button can be assigned for this model.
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
    /// The isDongle flag is ignored. The same four rates from 1 kHz to 8 kHz are returned either
    /// way.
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
    /// Uses a separate RGB asset rather than a SKU picture. It is decoded at the requested height,
    /// unlike the layout images, which are loaded through Extension.GetBitmap.
    /// </summary>
    public Bitmap GetVirtualDemoImage(int height) =>
        CommonUtils.DecodeBitmapFromAsset(
            new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste2SSeries/RGB.png"),
            height
        );
}
