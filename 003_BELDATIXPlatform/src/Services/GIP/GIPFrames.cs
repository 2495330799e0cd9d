using System.Runtime.InteropServices;

namespace BELDATIX.Platform.Services.GIP
{
    /// <summary>
    /// Message types in the command byte of a frame from or to the XboxGIP driver.
    /// </summary>
    internal enum GIPCommandId : byte
    {
        GIP_ANNOUNCE = 0x02,
        GIP_IOCTL_STATUS = 0x03,
        GIP_DISCOVERY = 0x04,
        GIP_VIRTUAL_KEY = 0x07,
        GIP_NOTIFICATIONS = 0x0E,
        GIP_IOCTL_RESP = 0x0F,
        GIP_INPUT_REPORT = 0x20,
        GIP_PROFILE_SWITCH = 0x21,
        /// <summary>
        /// Vendor request from the app to the gamepad; the gamepad answers with GIP_READ_REPLY.
        /// </summary>
        GIP_VENDOR_REQUEST = 0x50,
        GIP_READ_REPLY = 0x51,
        GIP_OBJECT_DATA = 0x60,
    }

    /// <summary>
    /// The 20-byte header of every frame: the device id, then command, flags, sequence and the
    /// payload length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GIPHDR
    {
        public ulong deviceId;
        public byte commandId;
        public byte clientFlags;
        public byte sequence;
        public byte reserved;
        public uint length;
        public uint reserved2;
    }

    /// <summary>
    /// An announce frame: the header, then the device address and its USB ids.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GIPDesc
    {
        public GIPHDR header;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] address;
        public ushort reserved;
        public ushort vendor_id;
        public ushort product_id;
    }
}
