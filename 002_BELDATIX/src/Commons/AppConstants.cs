/*
 * Collects shared values as constants and static readonly fields: an acknowledgement byte
 * sequence, two role labels, a fixed base identifier, port pairs for three services (one server
 * pair and one subscriber or publisher pair each), a response topic, a default brightness, two
 * asset folder names and three service names.
 */
namespace BELDATIX.Commons
{
    internal class AppConstants
    {
        /// <summary>
        /// Wireless Ack. {0x77, 0x01, 0x24} 
        /// </summary>
        internal static readonly byte[] HX_ACK = [0x77, 0x01, 0x24];
        internal const string Secondary = "Secondary";
        internal const string Primary = "Primary";

        internal const ulong MOCK_BASE_ID = 7799076UL;

        /// <summary>
        /// Every port setting is a pair of ints whose first value is lower than its second, e.g.
        /// 1110 and 1115 here. The server and subscriber pairs of one service do not overlap.
        /// </summary>
        internal static readonly (int, int) LIGHT_SERVER_PORT = (1110, 1115);
        internal static readonly (int, int) LIGHT_SUBSCRIBER_PORT = (2220, 2225);

        internal static readonly (int, int) COMMUNICATION_HUB_SERVER_PORT = (6890, 6899);
        internal static readonly (int, int) COMMUNICATION_HUB_SUBSCRIBER_PORT = (7890, 7899);

        internal static readonly (int, int) AUDIO_ENGINE_SERVER_PORT = (2245, 2250);
        internal static readonly (int, int) AUDIO_ENGINE_PUB_PORT = (2251, 2255);
        internal static readonly byte[] AUDIO_ENGINE_RESPONSE_TOPIC = [0xD, 0x1, 0x0];

        internal const int DEFAULT_GLOBAL_BRIGHTNESS = 100;

        internal const string ThumbnailsFolder = "Thumbnails";
        internal const string WallpapersFolder = "Wallpapers";

        /// <summary>
        /// light engine service name
        /// </summary>
        internal const string LIGHT_ENGINE_SERVICE = "beldatix-srv-light-engine";

        /// <summary>
        /// Communication service name
        /// </summary>
        internal const string COMMUNICATION_SERVICE = "beldatix-srv-communication-hub";

        /// <summary>
        /// Audio engine service name
        /// </summary>
        internal const string AUDIO_ENGINE_SERVICE = "beldatix-srv-audio-engine";
    }
}
