/*
 * Reads and changes system mouse settings through SystemParametersInfo and GetDoubleClickTime, and
 * opens the Windows mouse settings page. On a failed or throwing call, getters return null or -1
 * and setters return false, logging the Win32 error code where one is available. No state is kept
 * between calls.
 */
namespace BELDATIX.Platform.Services.Mouse;

using Serilog;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BELDATIX.Platform.Common;
public class MousePropertiesServiceImpl : IMousePropertiesService
{
    public bool? GetEnhancedMousePrecision()
    {
        try
        {
            // SPI_GETMOUSE fills three values. Only the exact set 6, 10, 1, which
            // SetEnhancedMousePrecision writes when enabling, reads as true, and every other
            // combination reads as false.
            var parameters = new uint[3];
            if (!Win32APIs.SystemParametersInfo((uint)Win32APIs.SPI.SPI_GETMOUSE, 0, parameters, 0))
            {
                var errorCode = Marshal.GetLastWin32Error();
                Log.Error("Failed to get Mouse Properties Enhanced Mouse Precision, Error Code: {ErrorCode}", errorCode);
                return null;
            }

            if (parameters[0] == 6 && parameters[1] == 10 && parameters[2] == 1)
            {
                return true;
            }
            return false;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to get Mouse Properties Enhanced Mouse Precision");
            return null;
        }
    }

    public int GetMouseDoubleClickSpeed()
    {
        try
        {
            uint doubleClickTime = Win32APIs.GetDoubleClickTime();
            // The time maps to a level in 70 ms steps from 200 ms: 200 gives 1, 500 gives 300 / 70
            // = 4, plus 1 = 5, and 900 gives 11. The division truncates, so several times share
            // one level.
            int speedLevel = (int)(doubleClickTime - 200) / 70 + 1;

            return speedLevel;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to get Mouse Double Click Speed");
            return -1;
        }
    }

    public int GetMouseSensitivity()
    {
        try
        {
            // The call writes its result into this one-element array, and the value is returned
            // unchanged.
            uint[] sensitivity = new uint[1];
            if (!Win32APIs.SystemParametersInfo(112u, 0, sensitivity, 0))
            {
                var errorCode = Marshal.GetLastWin32Error();
                Log.Error("Failed to get Mouse Sensitivity, Error Code: {ErrorCode}", errorCode);
                return -1;
            }

            return (int)sensitivity[0];
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to get Mouse Sensitivity");
            return -1;
        }
    }

    public bool SetEnhancedMousePrecision(bool enabled)
    {
        try
        {
            // Disabling writes all zeros rather than restoring whatever values were set before
            // enabling.
            var parameters = new uint[3];
            if (enabled)
            {
                parameters[0] = 6;
                parameters[1] = 10;
                parameters[2] = 1;
            }
            else
            {
                parameters[0] = 0;
                parameters[1] = 0;
                parameters[2] = 0;
            }

            if (!Win32APIs.SystemParametersInfo((uint)Win32APIs.SPI.SPI_SETMOUSE, 0, parameters, 3u))
            {
                var errorCode = Marshal.GetLastWin32Error();
                Log.Error("Failed to update Mouse Properties Enhanced Mouse Precision, Error Code: {ErrorCode}", errorCode);
                return false;
            }
            return true;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to update Mouse Properties Enhanced Mouse Precision");
            return false;
        }
    }

    public bool SetMouseDoubleClickSpeed(int speedLevel)
    {
        try
        {
            // This is the inverse of the getter: level 5 gives 200 + 70 * 4 = 480 ms, which reads
            // back as (480 - 200) / 70 + 1 = 5. The time goes in the second argument, with no
            // buffer.
            int doulbelClickTime = 200 + 70 * (speedLevel - 1);
            if (!Win32APIs.SystemParametersInfo((uint)Win32APIs.SPI.SPI_SETDOUBLECLICKTIME, (uint)doulbelClickTime, 0, 3u))
            {
                var errorCode = Marshal.GetLastWin32Error();
                Log.Error("Failed to update Mouse Double Click Speed, Error Code: {ErrorCode}", errorCode);
                return false;
            }
            return true;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to update Mouse Double Click Speed");
            return false;
        }
    }

    public bool SetMouseSensitivity(int sensitivity)
    {
        try
        {
            // The value is passed directly as the third argument instead of in an array.
            uint sensi = (uint)sensitivity;
            if (!Win32APIs.SystemParametersInfo(113u, 0, sensi, 3u))
            {
                var errorCode = Marshal.GetLastWin32Error();
                Log.Error("Failed to update Mouse Sensitivity, Error Code: {ErrorCode}", errorCode);
                return false;
            }
            return true;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to update Mouse Sensitivity");
            return false;
        }
    }

    public bool OpenMousePropertiesSetting()
    {
        try
        {
            // Shell execution lets the ms-settings URI open the Settings app, so true means only
            // that the launch did not throw.
            ProcessStartInfo startInfo = new()
            {
                FileName = "ms-settings:mousetouchpad",
                UseShellExecute = true
            };
            Process.Start(startInfo);

            return true;
        }
        catch (Exception e)
        {
            Log.Error(e, "Failed to start Mouse Properties");
            return false;
        }
    }
}
