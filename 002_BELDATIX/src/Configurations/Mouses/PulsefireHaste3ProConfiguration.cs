/*
 * Describes the Pulsefire Haste 3 Pro for the preview and settings views. It supplies DPI presets
 * up to 42000, profile and reset flags, angle-tune support, five button callouts and a single
 * product picture. It also provides one lighting zone and four polling rates. The key view reuses
 * the light view's picture, so all coordinates share the pixel space of the
 * PulsefireHaste3ProSeries BlackBlack asset. New collections are built on every call.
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
/// Answers its configuration interfaces from constants and keeps no state between calls.
/// </summary>
internal class PulsefireHaste3ProConfiguration
    : IKeyConfiguration,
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
    /// Thirteen ascending DPI presets from 50 to 42000. This class defines no DpiStep of its own.
    /// </summary>
    public ObservableCollection<int> DpiIntervals =>
        [50, 400, 800, 1600, 2400, 3200, 6400, 9600, 12800, 16000, 26000, 32000, 42000];

    /// <summary>
    /// Constant true for the ResetMcu setting.
    /// </summary>
    public bool ResetMcu => true;

    /// <summary>
    /// Fixed profile index 1 for this model.
    /// </summary>
    public uint ProfileIndex => 1;

    /// <summary>
    /// Constant true, reporting angle-tune support for this model.
    /// </summary>
    public bool IsAngleTuneSupported => true;

    #region ILightConfiguration

    /// <summary>
    /// The country code is ignored. Every region gets one battery-indicator zone at (747, 110) with
    /// size 74x176: the Haste 2 zone (612, 90, 61x144) at this model's scale, as its image and key
    /// layout are the Haste 2 ones enlarged about 1.22 times.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode) =>
        [
            new LightElement
            {
                // The zone uses the first custom LED code with a zero point as context, the same
                // as the other Pulsefire models in this folder.
                Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                StartPosition = new Point(747, 110),
                Size = new Size(74, 176),
            },
        ];

    /// <summary>
    /// Both arguments are ignored. Every SKU color and region gets the same BlackBlack picture.
    /// </summary>
    public Bitmap GetLightLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) =>
        Extension.GetBitmap(
            new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste3ProSeries/BlackBlack.png")
        );

    #endregion

    #region IKeyConfiguration

    /// <summary>
    /// Five 339x115 callouts sit at x = 0 and x = 1262, which is 278x94 and 1034 scaled by about
    /// 1.22. For example, LeftButton runs from (339, 419) to (438, 419) and ends at (516, 367). No
    /// under-image element is added for the lighting zone.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(
        CommunicationHub.CountryCode countryCode
    ) =>
        [
            CommonUtils.CreateKeyElement(
                new Point(0f, 375f),
                new Size(339f, 115f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.LeftButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(0f + 339f, 375f + 44),
                    CornerPosition = new Point(0f + 339f + 99, 375f + 44),
                    EndPosition = new Point(0f + 339f + 177f, 375f + 44 - 52),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(0f, 645f),
                new Size(339f, 115f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.BackButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(0f + 339f, 645f + 46),
                    CornerPosition = new Point(0f + 339f + 99, 645 + 46),
                    EndPosition = new Point(0f + 339f + 177f, 645 + 46 - 88),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1262f, 124f),
                new Size(339f, 115f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.RightButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1262f, 124f + 45),
                    CornerPosition = new Point(1262f - 177, 124f + 45),
                    EndPosition = new Point(1262f - 281, 124f + 45 + 116),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1262f, 375f),
                new Size(339f, 115f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.ForwardButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1262f, 375f + 44),
                    CornerPosition = new Point(1262f - 177, 375f + 44),
                    EndPosition = new Point(1262f - 475, 375f + 44 - 236),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(1262f, 568f),
                new Size(339f, 115f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.DpiButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(1262f, 568f + 39),
                    CornerPosition = new Point(1262f - 158, 568f + 39),
                    EndPosition = new Point(1262f - 220, 568f + 39 - 28),
                }
            ),
        ];

    /// <summary>
    /// Delegates to GetLightLayoutImage so the callouts line up with the lighting zone on one
    /// picture.
    /// </summary>
    public Bitmap GetKeyLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) => GetLightLayoutImage(countryCode, skuColor);

    #endregion

    #region IGeneralConfiguration

    /// <summary>
    /// Lists the key action types offered when assigning buttons on this model.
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

    /// <summary>
    /// Wireless model: 1000 to 8000 Hz, with or without the dongle.
    /// </summary>
    public ObservableCollection<CommunicationHub.UniversalPollingRate> GetSupportedPollingRates(bool isDongle) =>
        [
            CommunicationHub.UniversalPollingRate.Rate1KHz,
            CommunicationHub.UniversalPollingRate.Rate2KHz,
            CommunicationHub.UniversalPollingRate.Rate4KHz,
            CommunicationHub.UniversalPollingRate.Rate8KHz,
        ];

    /// <summary>
    /// Decodes the BlackBlack layout asset at the requested height for the demo view.
    /// </summary>
    public Bitmap GetVirtualDemoImage(int height) =>
        CommonUtils.DecodeBitmapFromAsset(
            new Uri(
                "avares://BELDATIX.Assets/Mouses/PulsefireHaste3ProSeries/BlackBlack.png"
            ),
            height
        );
}
