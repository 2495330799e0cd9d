/*
 * Lists what an audio device's configuration supplies: a layout image and a mute-indicator colour
 * for each colour variant, a light layout, and equalizer gain ranges for each type. The
 * endpoint-search keywords, product ids and AudioFollowsControlMode have defaults, and those
 * defaults can be reached only through an IAudioConfiguration reference.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;

namespace BELDATIX.Configurations;

public interface IAudioConfiguration
{
    bool EnableBlurKeys { get; }
    bool AudioEngineIsMicOnlyMode { get; }
    Bitmap? GetAudioLayoutImage(SKUColor colorCode);
    ObservableCollection<LightElement> GetAudioLightLayout();

    public string AudioEngineFindOutputEndpointKeyword => string.Empty;

    public string AudioEngineFindChatOutputEndpointKeyword => string.Empty;

    public string AudioEngineFindInputEndpointKeyword => string.Empty;

    public ushort AudioOutputEndpointProductId => 0;
    public ushort AudioInputEndpointProductId => 0;

    public bool AudioFollowsControlMode => true;
    Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges();
    Color GetMuteIndicatorColor(SKUColor colorCode);
}
