/*
 * Declares operations to read and toggle automatic launch and to start or stop its monitoring.
 */
namespace BELDATIX.Platform.Services.General
{
    public interface IAutoLaunchService
    {
        bool IsAutoLaunchEnabled();
        void SetAutoLaunch(bool enabled);
        void StartMonitoring();
        void StopMonitoring();
    }
}
