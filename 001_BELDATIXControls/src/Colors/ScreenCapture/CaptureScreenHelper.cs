/*
 * Chooses the screen-capture helper for the running operating system: a Windows one, a macOS one,
 * or PlatformNotSupportedException on any other platform.
 */
using System;

namespace BELDATIX.Controls.Colors.ScreenCapture
{
    internal class CaptureScreenHelper
    {
        internal static ICaptureScreenHelper CreateHelper()
        {
            if (OperatingSystem.IsWindows())
                return new CaptureScreenHelperWin();
            else if (OperatingSystem.IsMacOS())
                return new CaptureScreenHelperOSX();

            throw new PlatformNotSupportedException();
        }
    }
}
