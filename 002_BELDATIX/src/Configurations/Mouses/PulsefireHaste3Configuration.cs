/*
 * Describes the Pulsefire Haste 3 for the preview and settings views. It supplies DPI choices and
 * step, profile and reset flags, five button callouts and a single product picture. It also
 * provides a lighting zone and a list of seven polling rates. Every coordinate is in the pixel
 * space of one BlackBlack asset from the PulsefireHaste3WirelessSeries folder, which the key
 * image, the light image and the demo image all use. Each collection member builds a new instance
 * on every call.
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
/// Implements the key, sensor, general, setting and wired-mouse setting interfaces with constant
/// answers and no shared state.
/// </summary>
internal class PulsefireHaste3Configuration
    : IKeyConfiguration,
        ISensorConfiguration,
        IGeneralConfiguration,
        ISettingConfiguration,
        IWiredMouseSettingConfiguration
{
    /// <summary>
    /// Constant false, so the key view does not blur key elements.
    /// </summary>
    public bool EnableBlurKeys => false;

    /// <summary>
    /// Ten preset DPI values in ascending order from 100 to 16000. Each one is a multiple of
    /// DpiStep.
    /// </summary>
    public ObservableCollection<int> DpiIntervals =>
        [100, 400, 800, 1600, 2400, 3200, 6400, 9600, 12800, 16000];

    /// <summary>
    /// DPI moves in steps of 100, which matches the lowest preset, 100.
    /// </summary>
    public int DpiStep => 100;

    /// <summary>
    /// Constant false, reported when callers ask about motion sync for this model.
    /// </summary>
    public bool IsMotionSyncSupported => false;

    /// <summary>
    /// Fixed profile index 1 for this model.
    /// </summary>
    public uint ProfileIndex => 1;

    /// <summary>
    /// Constant true for the ResetMcu setting on this model.
    /// </summary>
    public bool ResetMcu => true;

    /// <summary>
    /// Constant false, so this model reports no LOD support.
    /// </summary>
    public bool IsLODSupported => false;

    #region ILightConfiguration

    /// <summary>
    /// The country code is unused. The zone rectangle is the Haste 2 zone (612, 90, 61x144) at this
    /// model's scale: its image and key layout are the Haste 2 ones enlarged about 2.21 times.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode) =>
        [
            new LightElement
            {
                // The zone uses the first custom LED code with a zero point as its key context,
                // the same as the Haste 2 models.
                Context = new LightKeyCode(LedKeyCode.CustomLed1, new Point(0, 0)),
                StartPosition = new Point(1352, 199),
                Size = new Size(135, 318),
            },
        ];

    /// <summary>
    /// Ignores both the country code and the SKU color. Every caller gets the same BlackBlack
    /// picture.
    /// </summary>
    public Bitmap GetLightLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) =>
        Extension.GetBitmap(
            new Uri("avares://BELDATIX.Assets/Mouses/PulsefireHaste3WirelessSeries/BlackBlack.png")
        );

    #endregion

    #region IKeyConfiguration

    /// <summary>
    /// Builds five 614x207 callouts at x = 0 and x = 2285 on the enlarged picture. LeftButton's
    /// path runs from (614, 758) to (667, 758) and then to (935, 663). Unlike the Haste 2 layouts,
    /// no under-image element is added for the lighting zone.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(
        CommunicationHub.CountryCode countryCode
    ) =>
        [
            CommonUtils.CreateKeyElement(
                new Point(0f, 679f),
                new Size(614f, 207f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.LeftButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(0f + 614f, 679f + 79),
                    CornerPosition = new Point(0f + 614f + 53, 679f + 79),
                    EndPosition = new Point(0f + 614f + 321, 679f + 79 - 95),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(0f, 1166f),
                new Size(614f, 207f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.BackButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(0f + 614f, 1166f + 83),
                    CornerPosition = new Point(0f + 614f + 53, 1166f + 83),
                    EndPosition = new Point(0f + 614f + 321, 1166 + 83 - 159),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(2285f, 225f),
                new Size(614f, 207f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.RightButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(2285f, 225f + 80),
                    CornerPosition = new Point(2285f - 320, 225f + 80),
                    EndPosition = new Point(2285f - 508, 225f + 80 + 210),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(2285f, 679f),
                new Size(614f, 207f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.ForwardButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(2285f, 679f + 79),
                    CornerPosition = new Point(2285f - 431, 679f + 79),
                    EndPosition = new Point(2285f - 815, 679f + 79 - 427),
                }
            ),
            CommonUtils.CreateKeyElement(
                new Point(2285f, 1030f),
                new Size(614f, 207f),
                CommonUtils.CreateKeyAssignment(CommunicationHub.MouseKeyCode.DpiButton),
                guidePath: new GuidePathSegment
                {
                    StartPosition = new Point(2285f, 1030f + 70),
                    CornerPosition = new Point(2285f - 285, 1030f + 70),
                    EndPosition = new Point(2285f - 398, 1030f + 70 - 50),
                }
            ),
        ];

    /// <summary>
    /// Forwards to GetLightLayoutImage, so the callouts are placed on the single BlackBlack
    /// picture.
    /// </summary>
    public Bitmap GetKeyLayoutImage(
        CommunicationHub.CountryCode countryCode,
        CommunicationHub.SKUColor skuColor
    ) => GetLightLayoutImage(countryCode, skuColor);

    #endregion

    #region IGeneralConfiguration

    /// <summary>
    /// Lists the key action types offered for button assignment on this model.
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
    /// Wired model: 125 to 8000 Hz.
    /// </summary>
    public ObservableCollection<CommunicationHub.UniversalPollingRate> GetSupportedPollingRates(bool isDongle) =>
        [
            CommunicationHub.UniversalPollingRate.Rate125Hz,
            CommunicationHub.UniversalPollingRate.Rate250Hz,
            CommunicationHub.UniversalPollingRate.Rate500Hz,
            CommunicationHub.UniversalPollingRate.Rate1KHz,
            CommunicationHub.UniversalPollingRate.Rate2KHz,
            CommunicationHub.UniversalPollingRate.Rate4KHz,
            CommunicationHub.UniversalPollingRate.Rate8KHz,
        ];

    /// <summary>
    /// Decodes the same BlackBlack asset used for the layouts at the requested height, so the demo
    /// shows the layout picture rather than a separate RGB image.
    /// </summary>
    public Bitmap GetVirtualDemoImage(int height) =>
        CommonUtils.DecodeBitmapFromAsset(
            new Uri(
                "avares://BELDATIX.Assets/Mouses/PulsefireHaste3WirelessSeries/BlackBlack.png"
            ),
            height
        );
}
