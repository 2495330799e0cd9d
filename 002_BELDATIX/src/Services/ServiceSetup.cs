/*
 * A settable configuration record for one service: name, arguments, launcher type name, manager
 * and launch flags.
 */
namespace BELDATIX.Services
{
    public class ServiceSetup
    {
        public string ServiceName { get; set; } = string.Empty;
        public string ServiceArguments { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to the launcher name GeneralServiceLauncherImpl with LaunchWithManager true;
        /// the other flags default to false and Manager to null.
        /// </summary>
        public string Launcher { get; set; } = "GeneralServiceLauncherImpl";
        public bool LaunchWithManager { get; set; } = true;
        public bool LaunchAtSystemBootUp { get; set; }
        public bool LaunchAtStartUp { get; set; }
        public bool LaunchInDesignMode { get; set; }
        public string? Manager { get; set; }
    }
}
