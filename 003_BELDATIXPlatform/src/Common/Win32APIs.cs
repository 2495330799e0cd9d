using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace BELDATIX.Platform.Common
{
    /// <summary>
    /// The Win32 calls of the platform services: file I/O on the Xbox GIP driver, registry change
    /// notification, and the mouse settings. Off Windows the libraries are missing and each call
    /// throws DllNotFoundException.
    /// </summary>
    internal static class Win32APIs
    {
        /// <summary>
        /// The registry calls return their status directly instead of through the last error, so
        /// their result is compared with this value.
        /// </summary>
        public const int ERROR_SUCCESS = 0;

        [Flags]
        public enum ACCESS_MASK : uint
        {
            /// <summary>
            /// The access a key must be opened with before RegNotifyChangeKeyValue can watch it.
            /// </summary>
            KEY_NOTIFY = 0x0010,
        }

        public enum SPI : uint
        {
            SPI_GETMOUSE = 0x0003,
            SPI_SETMOUSE = 0x0004,
            SPI_SETDOUBLECLICKTIME = 0x0020,
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "CreateFileW")]
        public static extern SafeFileHandle CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ReadFile(SafeFileHandle hFile, [Out] byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool WriteFile(SafeFileHandle hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeviceIoControl(SafeFileHandle hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);

        /// <summary>
        /// Returns a status code, not a bool. A handle opened here is released with RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegOpenKeyExW")]
        public static extern int RegOpenKeyEx(IntPtr hKey, string lpSubKey, uint ulOptions, uint samDesired, out nint phkResult);

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(nint hKey);

        /// <summary>
        /// With bAsynchronous false the call blocks until the key changes, and hEvent is ignored.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int RegNotifyChangeKeyValue(
            nint hKey,
            [MarshalAs(UnmanagedType.Bool)] bool bWatchSubtree,
            uint notifyFilter,
            IntPtr hEvent,
            [MarshalAs(UnmanagedType.Bool)] bool bAsynchronous);

        /// <summary>
        /// SPI_GETMOUSE fills three values: the two thresholds and the acceleration.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, EntryPoint = "SystemParametersInfoW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, [In, Out] uint[] pvParam, uint fWinIni);

        /// <summary>
        /// For the settings whose new value is passed in place of the pointer.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, EntryPoint = "SystemParametersInfoW")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, nuint pvParam, uint fWinIni);

        /// <summary>
        /// In milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint GetDoubleClickTime();
    }
}
