/*
 * Provides fixed settings for one microphone model through the audio and general configuration
 * interfaces. Each member returns a constant or builds a new object on every call, and the class
 * keeps no state, so callers may use the members in any order. The colour-dependent members switch
 * on SKUColor, and every colour other than WhiteBlue gets the Black asset or value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.ViewModels.Settings;
using BELDATIX.Models.Audio;

namespace BELDATIX.Configurations.Microphones;

public class SoloCast2Configuration : IAudioConfiguration , IGeneralConfiguration
{
    #region IGeneralConfiguration

    public bool EnableBlurKeys => false;

    #endregion


    #region IAudioConfiguration

    public bool AudioEngineIsMicOnlyMode => true;
    
    /// <summary>
    /// Input and output endpoints share the same product id.
    /// </summary>
    public ushort AudioOutputEndpointProductId => 4031;

    public ushort AudioInputEndpointProductId => 4031;

    public Bitmap GetAudioLayoutImage(SKUColor colorCode)
    {
        // BlackBlack and the default arm load the same image, so a new SKUColor without its own
        // arm shows the Black image.
        return colorCode switch
        {
            SKUColor.BlackBlack => Extension.GetBitmap(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2/Audios_Black.png")),
            SKUColor.WhiteBlue => Extension.GetBitmap(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2/Audios_WhiteBlue.png")),
            _ => Extension.GetBitmap(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2/Audios_Black.png"))
        };
    }

    public ObservableCollection<LightElement> GetAudioLightLayout()
    {
        // An empty collection, so this model has no lights on its audio layout.
        return new ObservableCollection<LightElement>();
    }

    public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
    {
        // Only the two input equalizer types are keys, and both get five gain steps from +8 down
        // to -8 in steps of 4.
        return new Dictionary<EqualizerType, ObservableCollection<int>>()
        {
            { EqualizerType.InputSimple, new ObservableCollection<int>() { 8, 4, 0,-4, -8 } },
            { EqualizerType.InputParametric, new ObservableCollection<int>() { 8, 4, 0,-4, -8 } },
        };
    }

    public Bitmap GetVirtualDemoImage(int height)
    {
        // The requested height is passed straight through to the asset decoder.
        return CommonUtils.DecodeBitmapFromAsset(new Uri($"avares://BELDATIX.Assets/Microphones/SoloCast2/RGB.png"), height);
    }

    public Color GetMuteIndicatorColor(SKUColor colorCode)
    {
        // Red for BlackBlack and for any unlisted colour.
        return colorCode switch
        {
            SKUColor.BlackBlack => Color.FromRgb(255, 0, 0),
            SKUColor.WhiteBlue => Color.FromRgb(124, 229, 255),
            _ => Color.FromRgb(255, 0, 0)
        };
    }

    #endregion
}
