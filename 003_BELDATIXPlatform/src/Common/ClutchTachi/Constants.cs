using BELDATIX.Platform.Services.Gamepad;

namespace BELDATIX.Common.ClutchTachi
{
    /// <summary>
    /// Ids and frame offsets that the GIP service and the Clutch Tachi device share.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Base id of the virtual gamepad, which lives without hardware and sends nothing.
        /// </summary>
        public const ulong DUMMY_ID = IGIPService.GIP_VIRTUAL_DEVICE;
        public const ushort VIRTUAL_VENDOR_ID = IGIPService.HP_VID;
        public const ushort VIRTUAL_PRODUCT_ID = IGIPService.CLUTCH_TACHI_PID;

        /// <summary>
        /// The only controller the GIP service tracks.
        /// </summary>
        public const ushort XBOX_G2_ULTIMATE_VID = IGIPService.HP_VID;
        public const ushort XBOX_G2_ULTIMATE_PID = IGIPService.CLUTCH_TACHI_PID;

        /// <summary>
        /// Size of the header the XboxGIP driver puts before each frame's payload (see GIPHDR).
        /// </summary>
        public const int XGIP_HEADER_SIZE = 20;
        /// <summary>
        /// First payload byte of a notification frame.
        /// </summary>
        public const int GIP_NOTIFICATIONS_ARG_0_BYTE_OFFSET = XGIP_HEADER_SIZE;

        /// <summary>
        /// Messenger tokens for gamepad arrival and removal, which the device list listens on.
        /// </summary>
        public static class MessengerChannel
        {
            public const ulong DEVICE_READY = IGIPService.GIP_ADDED_MESSAGE_ID;
            public const ulong DISCONNECTED_DEVICE = IGIPService.GIP_REMOVED_MESSAGE_ID;
        }
    }
}
