/*
 * Detects, installs and removes a virtual audio driver on Windows. Detection walks the device
 * enumeration tree under HKLM for an instance whose HardwareID list holds a fixed id. It then
 * follows that instance's Driver value to its class key and reads DriverVersion. GetDriverStatus
 * compares that string with the DriverVer line of an INF bundled as an Avalonia asset. Installing
 * and removing launch bundled executables, elevated through the shell, and treat exit code 0 as
 * success. On other platforms the registry checks report the driver as absent.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Linq;

namespace BELDATIX.Commons
{
    /// <summary>
    /// All members are static and share no mutable state. Every call reads the registry or the
    /// bundled INF again rather than caching a result.
    /// </summary>
    public class AudioEngineDriverHelper
    {
        private static readonly Version LATEST_DRIVER_VERSION = new(4, 70, 5, 13418);
        /// <summary>
        /// Compared case-insensitively with every entry of each instance's HardwareID list in
        /// FindSelviTecInstance.
        /// </summary>
        private const string AUDIO_ENGING_DRIVER_PNP_DEVICE_HW_ID = @"SelviTec_Virtual_Audio_Device_bbc5bc33-c330-4e72-9faa-d2e69829a7c1";

        /// <summary>
        /// Gets the virtual audio driver status.
        /// </summary>
        /// <returns>Returns the driver status.</returns>
        public static DriverStatus GetDriverStatus(bool ignoreWarnings = false)
        {
            // Off Windows there is no registry to search, so the driver counts as not installed
            // instead of the registry calls being reached.
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return DriverStatus.NotInstalled;
            }

            try
            {
                // Null here means no matching device instance, or an instance with no Driver
                // reference, class key or DriverVersion value. All of these map to NotInstalled.
                string versionString = FindSelviTecDriverVersion();
                if(versionString is null)
                {
                    if (!ignoreWarnings)
                    {
                        Serilog.Log.Warning("SelviTec driver not found in registry");
                    }
                    return DriverStatus.NotInstalled;
                }

                // An unparseable registry string is treated like a missing driver rather than
                // being compared.
                if (!Version.TryParse(versionString, out Version? driverVersion))
                {
                    if (!ignoreWarnings)
                    {
                        Serilog.Log.Warning("Failed to parse SelviTec driver version: {DriverVersion}", versionString);
                    }
                    return DriverStatus.NotInstalled;
                }

                // The reference version is read from the INF shipped with the app. The required
                // version therefore follows the bundled driver package.
                string? version = FindAvailableDriverVersion();
                if(version is null)
                {
                    if (!ignoreWarnings)
                    {
                        Serilog.Log.Warning("SelviTec driver not available");
                    }
                    return DriverStatus.NotInstalled;
                }

                if(!Version.TryParse(version, out Version? availableVersion))
                {
                    if (!ignoreWarnings)
                    {
                        Serilog.Log.Warning("Failed to parse available driver version: {DriverVersion}", version);
                    }
                    return DriverStatus.NotInstalled;
                }

                // ignoreWarnings suppresses this log and the warnings above only. The Error log in
                // the catch block is written regardless of it.
                if (!ignoreWarnings)
                {
                    Serilog.Log.Information("SelviTec driver version: {Version}, minimum required: {MinimumVersion}",
                        driverVersion, availableVersion);
                }

                return driverVersion >= availableVersion
                    ? DriverStatus.Installed
                    : DriverStatus.OutOfDate;
            }
            catch (Exception ex)
            {
                // Exceptions from the registry walk or from reading the bundled INF end here, and
                // the status is still reported as NotInstalled.
                Serilog.Log.Error(ex, "Failed to check SelviTec driver status");
                return DriverStatus.NotInstalled;
            }
        }

        /// <summary>
        /// Checks if the virtual audio driver is installed (version only).
        /// </summary>
        /// <returns>True if driver is installed, false otherwise</returns>
        public static bool IsInstalled()
        {
            // Unlike GetDriverStatus, this only tests presence and never reads the bundled INF. An
            // out-of-date or unparseable version still returns true.
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return false;
            }

            string? versionString = null;
            try
            {
                versionString = FindSelviTecDriverVersion();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "Failed to check if  SelviTec driver is installed");
                return false;
            }

            return versionString != null;
        }

        /// <summary>
        /// Builds the start info for the bundled installer. The runas verb asks for elevation,
        /// which takes effect only because UseShellExecute is true.
        /// </summary>
        private static ProcessStartInfo GetInstallerProcessInfo()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "Drivers", "AudioEngine");
            var path = Path.Combine(folder, "DriverInstaller.exe");

            // When the shell starts the process, WindowStyle Hidden is what hides it.
            // CreateNoWindow applies only without shell execute.
            return new ProcessStartInfo
            {
                FileName = path,
                Verb = "runas",
                Arguments = $"install",
                UseShellExecute = true,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                WorkingDirectory = folder
            };
        }

        /// <summary>
        /// Same folder and launch settings as the installer, but it runs the uninstaller executable
        /// with the uninstall argument.
        /// </summary>
        private static ProcessStartInfo GetUninstallerProcessInfo()
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets", "Drivers", "AudioEngine");
            var path = Path.Combine(folder, "DriverUninstaller.exe");

            return new ProcessStartInfo
            {
                FileName = path,
                Verb = "runas",
                Arguments = $"uninstall",
                UseShellExecute = true,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                WorkingDirectory = folder
            };
        }


        /// <summary>
        /// Returns true only when the installer process started and exited with code 0.
        /// </summary>
        public static async Task<bool> InstallAsync()
        {

            bool result = false;
            try
            {
              
                 // An outdated driver is removed first. Its result is not checked, so installation
                 // proceeds even if removal fails. This status check runs with warnings enabled.
                 if (GetDriverStatus() == DriverStatus.OutOfDate) {
                    await UninstallAsync();
                }

                var processInfo = GetInstallerProcessInfo();
                // Process.Start returns null when no new process is started, and that is reported
                // as failure.
                var process = Process.Start(processInfo);

                if (process == null)
                {
                    result = false;
                }
                else
                {
                    // Waiting asynchronously keeps the caller's thread free while the elevated
                    // installer runs.
                    await process.WaitForExitAsync();
                    Serilog.Log.Information("Driver installer exited with code: {ExitCode}", process.ExitCode);
                    result = process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from Process.Start, such as a declined elevation prompt or a missing
                // installer file, end here as false.
                Serilog.Log.Error(ex, "An error occurred while executing the driver installer for installation");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Blocking counterpart of UninstallAsync. It uses the same process and exit-code rule, but
        /// holds the calling thread until the uninstaller exits.
        /// </summary>
        public static bool Uninstall()
        {
            bool result = false;
            try
            {
                var processInfo = GetUninstallerProcessInfo();
                var process = Process.Start(processInfo);

                if (process == null)
                {
                    result = false;
                }
                else
                {
                    process.WaitForExit();
                    result = process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "An error occurred while executing the driver installer for uninstallation");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Called by InstallAsync before reinstalling an out-of-date driver. It returns true only
        /// for exit code 0.
        /// </summary>
        public static async Task<bool> UninstallAsync()
        {
            bool result = false;
            try
            {
                var processInfo = GetUninstallerProcessInfo();
                var process = Process.Start(processInfo);

                if (process == null)
                {
                    result = false;
                }
                else
                {
                    await process.WaitForExitAsync();
                    result = process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "An error occurred while executing the driver installer for uninstallation");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Searches Enum three levels deep (enumerator, device, instance) and returns the first
        /// instance key whose HardwareID list contains the fixed id. The returned key is left open
        /// and the caller must dispose it. Null means no match, no Enum key or a non-Windows
        /// platform.
        /// </summary>
        private static RegistryKey? FindSelviTecInstance()
        {
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return null;
            }

            using RegistryKey? enumKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum");
            if (enumKey is null)
            {
                Serilog.Log.Warning("Registry path not found: {Path}", @"SYSTEM\CurrentControlSet\Enum");
                return null;
            }

            // Intermediate keys are opened with using, so each one closes when its loop iteration
            // ends.
            foreach (string bridgeName in enumKey.GetSubKeyNames())
            {
                using RegistryKey? bridgeKey = enumKey.OpenSubKey(bridgeName);
                if (bridgeKey == null)
                {
                    continue;
                }

                foreach (string deviceKey in bridgeKey.GetSubKeyNames())
                {
                    using RegistryKey? deviceRegistryKey = bridgeKey.OpenSubKey(deviceKey);
                    if (deviceRegistryKey == null)
                    {
                        continue;
                    }

                    foreach (string instanceKey in deviceRegistryKey.GetSubKeyNames())
                    {
                        // Not wrapped in using, because a matching key is returned open. Keys that
                        // do not match are disposed explicitly below.
                        RegistryKey? instanceRegistryKey = deviceRegistryKey.OpenSubKey(instanceKey);
                        if (instanceRegistryKey != null)
                        {
                            // Check `HardwareID`.
                            if (instanceRegistryKey.GetValue("HardwareID") is string[] hardwareIds)
                            {
                                // When several instances match, the one reached first in
                                // GetSubKeyNames order wins.
                                if (hardwareIds.Any(id => id.Equals(AUDIO_ENGING_DRIVER_PNP_DEVICE_HW_ID, StringComparison.OrdinalIgnoreCase)))
                                {
                                    Serilog.Log.Debug("Found SelviTec device by HardwareID: {HardwareId}", AUDIO_ENGING_DRIVER_PNP_DEVICE_HW_ID);
                                    return instanceRegistryKey;
                                }
                            }
                            instanceRegistryKey.Dispose();
                        }
                    }
                }
            }

            return null;
        }



        /// <summary>
        /// Finds the virtual audio driver version from the Windows registry.
        /// </summary>
        /// <returns>The driver version string if found, null otherwise</returns>
        public static string? FindSelviTecDriverVersion()
        {
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return null;
            }

            // The using statement disposes the instance key that FindSelviTecInstance leaves open.
            using var selviTecRegistryKey = FindSelviTecInstance();
            // No matching device instance means callers treat the driver as not installed.
            if (selviTecRegistryKey is null)
            {
                return null;
            }

            return GetDriverVersion(selviTecRegistryKey);
        }

        private static string? GetDriverVersion(RegistryKey instanceKey)
        {
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return null;
            }

            // The instance's Driver value names a subkey of Control\Class. It is appended to that
            // path to reach the key that holds DriverVersion.
            var driverRegistryKey = instanceKey.GetValue("Driver")?.ToString();

            if (driverRegistryKey == null)
            {
                Serilog.Log.Debug("Driver reference not found in instance key");
                return null;
            }

            string driverKeyPath = @"SYSTEM\CurrentControlSet\Control\Class\" + driverRegistryKey;
            using var registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(driverKeyPath);
           
            if (registryKey == null)
            {
                Serilog.Log.Warning("Driver class key not found: {Path}", driverKeyPath);
                return null;
            }

            // A missing DriverVersion is logged, but null is still returned, and callers read that
            // as not installed.
            var driverVersion = registryKey.GetValue("DriverVersion")?.ToString();
            if (driverVersion == null)
            {
                Serilog.Log.Warning("DriverVersion value not found in: {Path}", driverKeyPath);
            }

            return driverVersion;
        }

        /// <summary>
        /// Reads the version from the INF bundled as an Avalonia asset. Returns null when the asset
        /// is absent or has no DriverVer line. Unlike the registry methods, this one has no
        /// platform check.
        /// </summary>
        public static string? FindAvailableDriverVersion()
        {
            string? driverVersion = null;
            var uri = new Uri("avares://BELDATIX/Assets/Drivers/AudioEngine/vac/vachpxkd.inf");
            if (Avalonia.Platform.AssetLoader.Exists(uri))
            {
                using var stream = Avalonia.Platform.AssetLoader.Open(uri);
                using var reader = new StreamReader(stream);
                string? line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The prefix is matched exactly and case-sensitively, including the spaces
                    // around the equals sign. Only the first matching line is used.
                    if (line.StartsWith("DriverVer = "))
                    {
                        driverVersion = line.Split("=").LastOrDefault()?.Trim().Split(",").LastOrDefault()?.Trim();
                        break;
                    }
                }
            }
            return driverVersion;
        }
    }
}
