/*
 * Declares an audio service that lists endpoints, reads and sets per-endpoint volume and mute by
 * endpoint id, and raises events when endpoints or their volume or mute state change.
 */
using System;
using System.Collections.Generic;

namespace BELDATIX.Platform.Services.Audio
{
    public interface IAudioService : IDisposable
    {
        event Action OnEndpointsChanged;
        event Action<AudioEndpoint, bool, int, bool> OnEndpointVolumeChanged; // (endpoint, volumeChanged, newVolume, muteStateChanged)
        
        List<AudioEndpoint> GetAudioEndpoints();
        int GetVolume(string audioEndpointId);
        bool SetVolume(string audioEndpointId, int volume);
        bool? GetMuteState(string audioEndpointId);
        bool SetMuteState(string audioEndpointId, bool muted);
    }
}
