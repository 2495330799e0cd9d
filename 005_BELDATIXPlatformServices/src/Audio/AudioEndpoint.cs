/*
 * Describes an audio device endpoint with its identifier, display name, optional USB vendor and
 * product ids, and whether it plays or records.
 */
using System;

namespace BELDATIX.Platform.Services.Audio
{
    public class AudioEndpoint
    {
        public string Id { get; set; }
        public string FriendlyName { get; set; }
        public ushort? VendorId { get; set; }
        public ushort? ProductId { get; set; }
        public AudioEndpointType Type { get; set; }
    }

    public enum AudioEndpointType
    {
        None = 0,
        Output = 1,
        Input = 2
    }
}
