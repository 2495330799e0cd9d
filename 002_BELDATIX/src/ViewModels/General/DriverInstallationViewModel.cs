/*
 * Drives a screen that either installs or uninstalls the audio engine driver, choosing the
 * direction on activation from the driver service's refreshed status. Both paths stop the running
 * audio engine manager and launcher, call AudioEngineDriverHelper, and animate the progress bar
 * through fixed percentage ranges between the steps. Property changes made during a run are
 * marshalled onto the Avalonia UI thread. A false helper result or any exception switches the
 * screen to the failed state so RertyInstallation can rerun the same direction. On success the
 * flow sends a result message and then a navigation message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages;
using BELDATIX.Messages.Drivers;
using BELDATIX.Services;
using BELDATIX.Services.Drivers;
using BELDATIX.Services.Launchers;
using Serilog.Events;
using Splat;
using System;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.General
{
    public partial class DriverInstallationViewModel : ObservableRecipient
    {
        [ObservableProperty]
        private string _installationTitle;

        [ObservableProperty]
        private string _installationSubtitle;

        [ObservableProperty]
        private AudioDriverInstallationState _installationState;

        /// <summary>
        /// Percentage from 0 to 100 written by ProgressOverTime; InstallationProgressText mirrors
        /// it as text with a percent sign.
        /// </summary>
        [ObservableProperty]
        private int _installationProgress;

        [ObservableProperty]
        private string _installationInfoText;

        [ObservableProperty]
        private string _installationProgressText;

        /// <summary>
        /// True only while a run is in progress; cleared on failure, or about a second after the
        /// work succeeds.
        /// </summary>
        [ObservableProperty]
        private bool _isInstallationRunning;

        private readonly IDriverService _audioEngineDriverService;
        private readonly IServiceManager _audioEngineManager;
        private readonly ILauncherService _audioEngineServiceLauncher;
        // The direction chosen on activation, which a retry takes again.
        private bool _isUninstallation;

        [RelayCommand]
        public async Task RertyInstallation()
        {
            await (_isUninstallation ? UninstallAudioEngineDriverAsync() : InstallAudioEngineDriverAsync());
        }

        [RelayCommand]
        public void ContactSupport()
        {
            // Opens the support page through the shell; the catch-all logs and swallows any launch
            // failure, so the command never throws into the UI.
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://vendor.example/pages/support") { UseShellExecute = true });
            }
            catch
            {
                Serilog.Log.Error("Failed to launch contact support website");
            }
        }

        public DriverInstallationViewModel()
        {
            // Each dependency is resolved once here from the Splat locator and kept for the view
            // model's lifetime.
            _audioEngineDriverService = Splat.AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
            _audioEngineManager = Splat.AppLocator.Current.GetRequiredService<IServiceManager, AudioEngineManager>();
            _audioEngineServiceLauncher = Splat.AppLocator.Current.GetRequiredService<ILauncherService, AudioEngineLauncherService>();

            // Same values as ResetInstallationInformation, so the view shows the preparing state
            // before activation starts any work.
            IsInstallationRunning = false;
            InstallationTitle = Resources.DriverInstallationPreparingTitle;
            InstallationSubtitle = Resources.DriverInstallationPreparingSubtitle;
            InstallationState = AudioDriverInstallationState.Installing;
            InstallationInfoText = Resources.DriverInstallationPreparingInfo;
            InstallationProgress = 0;
            InstallationProgressText = "0%";
        }

        /// <summary>
        /// Status is refreshed first because the direction is read from it right afterwards. Any
        /// status other than NotInstalled leads to the uninstall path.
        /// </summary>
        protected override async void OnActivated()
        {
            base.OnActivated();
            await _audioEngineDriverService.RefreshStatusAsync();
            _isUninstallation = _audioEngineDriverService.Status != DriverStatus.NotInstalled;
            if (!_isUninstallation)
            {
                await InstallAudioEngineDriverAsync();
            }
            else
            {
                await UninstallAudioEngineDriverAsync();
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// The bar runs through 1–20 while preparing, 21–70 with the installing texts and 71–80
        /// with the config texts, then 85–90 and 91–100 around restarting the services. A false
        /// result or an exception shows the failed state, clears the running flag and returns
        /// before any success message is sent.
        /// </summary>
        private async Task InstallAudioEngineDriverAsync()
        {
            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                ResetInstallationInformation();
                IsInstallationRunning = true;
            });
            try
            {
                // This call is outside a dispatcher lambda, so ShowProgressionOverTime marshals
                // the animation onto the UI thread itself.
                await ShowProgressionOverTime(1, 20, 2000);
                // Both audio engine services are stopped before the driver changes, the manager
                // before the launcher; on success they are restarted in the reverse order.
                if (_audioEngineManager.ServiceStatus == ServiceStatus.Started)
                {
                    await _audioEngineManager.StopAsync();
                }
                if (_audioEngineServiceLauncher.ServiceStatus == ServiceStatus.Started)
                {
                    await _audioEngineServiceLauncher.StopAsync();
                }
                // The lambda is async, so the outer await lasts until the 21–70 animation ends,
                // and the helper call below starts only once the bar reaches 70.
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    InstallationTitle = Resources.DriverInstallationInstallingTitle;
                    InstallationSubtitle = Resources.DriverInstallationInstallingSubtitle;
                    InstallationInfoText = Resources.DriverInstallationInstallingInfo;
                    await ShowProgressionOverTime(21, 70, 1000);
                });
                bool res = await AudioEngineDriverHelper.InstallAsync();
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    InstallationTitle = Resources.DriverInstallationConfigTitle;
                    InstallationSubtitle = Resources.DriverInstallationConfigSubtitle;
                    await ShowProgressionOverTime(71, 80, 500);

                });
                // On success the bar jumps from 80 to 85, since the next range starts at 85.
                if (res)
                {
                    await _audioEngineDriverService.RefreshStatusAsync();
                    await ShowProgressionOverTime(85, 90, 2000);

                    // The launcher is started before the manager, reversing the stop order above.
                    await _audioEngineServiceLauncher.StartAsync();
                    await ShowProgressionOverTime(91, 100, 500);

                    await _audioEngineManager.StartAsync();
                }
                else
                {
                    await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ShowInstallationFailed();
                        IsInstallationRunning = false;
                    });
                    Serilog.Log.Error("Failed to install Audio Engine Driver");
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the stops, the helper or the starts end the same way as a false
                // result, with the exception logged.
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    ShowInstallationFailed();
                    IsInstallationRunning = false;
                });
                Serilog.Log.Error(ex, "Error occured when install driver and start audio engine service");
                return;
            }

            // The success hand-off is paced by one-second pauses: the running flag clears, then
            // DriverInstallationResultMessage with Success true is sent, then
            // NavigateMainContentMessage with a null NewContentViewModel.
            await Task.Delay(1000);
            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => IsInstallationRunning = false);
            await Task.Delay(1000);
            WeakReferenceMessenger.Default.Send(new DriverInstallationResultMessage() { Success = true });
            await Task.Delay(1000);
            WeakReferenceMessenger.Default.Send(new NavigateMainContentMessage() { NewContentViewModel = null });
            Serilog.Log.Information("InstallAudioEngineDriverAsync() ended");
        }

        /// <summary>
        /// Follows the install sequence with the uninstall texts and
        /// AudioEngineDriverHelper.UninstallAsync. On success the stopped services are not
        /// restarted, and the same result message with Success true is sent.
        /// </summary>
        private async Task UninstallAudioEngineDriverAsync()
        {
            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
            {
                ResetInstallationInformation();
                IsInstallationRunning = true;
            });
            try
            {
                await ShowProgressionOverTime(1, 20, 2000);
                if (_audioEngineManager.ServiceStatus == ServiceStatus.Started)
                {
                    await _audioEngineManager.StopAsync();
                }
                if (_audioEngineServiceLauncher.ServiceStatus == ServiceStatus.Started)
                {
                    await _audioEngineServiceLauncher.StopAsync();
                }
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    InstallationTitle = Resources.DriverInstallationUninstallingTitle;
                    InstallationSubtitle = Resources.DriverInstallationUninstallingSubtitle;
                    InstallationInfoText = Resources.DriverInstallationUninstallingInfo;
                    await ShowProgressionOverTime(21, 70, 1000);
                });
                bool res = await AudioEngineDriverHelper.UninstallAsync();
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    InstallationTitle = Resources.DriverInstallationConfigTitle;
                    InstallationSubtitle = Resources.DriverInstallationConfigSubtitle;
                    // Start and end are equal, so ProgressOverTime sets 80% at once with no pause.
                    await ShowProgressionOverTime(80, 80, 0);
                });
                if (res)
                {
                    await _audioEngineDriverService.RefreshStatusAsync();
                    // The last range takes about one second: 1000 / 19 gives a 52 ms step, and 20
                    // steps make about 1040 ms.
                    await ShowProgressionOverTime(81, 100, 1000);
                }
                else
                {
                    await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        ShowInstallationFailed();
                        IsInstallationRunning = false;
                    });
                    Serilog.Log.Error("Failed to uninstall Audio Engine Driver");
                    return;
                }
            }
            catch (Exception ex)
            {
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                {
                    ShowInstallationFailed();
                    IsInstallationRunning = false;
                });
                Serilog.Log.Error(ex, "Error occured when uninstallinh driver and stopping audio engine service");
                return;
            }

            await Task.Delay(1000);
            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => IsInstallationRunning = false);
            await Task.Delay(1000);
            WeakReferenceMessenger.Default.Send(new DriverInstallationResultMessage() { Success = true });
            await Task.Delay(1000);
            WeakReferenceMessenger.Default.Send(new NavigateMainContentMessage() { NewContentViewModel = null });
            Serilog.Log.Information("UninstallAudioEngineDriverAsync() ended");
        }

        /// <summary>
        /// Runs the animation directly when already on the UI thread, as inside the dispatcher
        /// lambdas above, and otherwise marshals it there. Either way the progress properties are
        /// written only from the UI thread.
        /// </summary>
        private async Task ShowProgressionOverTime(int start, int end, int delayInMs = 0)
        {
            if (Avalonia.Threading.Dispatcher.UIThread.CheckAccess())
            {
                await ProgressOverTime(start, end, delayInMs);
            }
            else
            {
                await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(async () =>
                {
                    await ProgressOverTime(start, end, delayInMs);
                });
            }
        }

        /// <summary>
        /// Steps the bar one percent at a time from start to end inclusive, pausing delayInMs /
        /// (end - start) ms after each step using integer division. Example: 1 to 20 over 2000
        /// gives 2000 / 19 = 105 ms per step, and 20 steps take about 2100 ms, slightly longer than
        /// asked because the last value also waits. The callers here always pass a start no greater
        /// than end.
        /// </summary>
        private async Task ProgressOverTime(int start, int end, int delayInMs)
        {
            // Equal bounds or a zero delay jump straight to end, which also keeps the division
            // below from dividing by zero.
            if (start == end || delayInMs == 0)
            {
                InstallationProgress = end;
                InstallationProgressText = $"{end}%";
            }
            else
            {
                int interval = delayInMs / Math.Abs(end - start);
                for (int i = start; i <= end; i++)
                {
                    InstallationProgress = i;
                    InstallationProgressText = $"{i}%";
                    await Task.Delay(interval);
                }
            }
        }

        /// <summary>
        /// Restores the preparing texts, the Installing state and 0% set at construction. Both run
        /// methods call it first, so a retry after a failure starts again from the preparing
        /// screen.
        /// </summary>
        private void ResetInstallationInformation()
        {
            IsInstallationRunning = false;
            InstallationTitle = Resources.DriverInstallationPreparingTitle;
            InstallationSubtitle = Resources.DriverInstallationPreparingSubtitle;
            InstallationState = AudioDriverInstallationState.Installing;
            InstallationInfoText = Resources.DriverInstallationPreparingInfo;
            InstallationProgress = 0;
            InstallationProgressText = "0%";
        }

        /// <summary>
        /// Switches to the failed texts and state and resets the bar to 0%, but leaves
        /// InstallationInfoText as it was.
        /// </summary>
        private void ShowInstallationFailed()
        {
            InstallationTitle = Resources.DriverInstallationWrongTitle;
            InstallationSubtitle = Resources.DriverInstallationWrongSubtitle;
            InstallationState = AudioDriverInstallationState.Failed;
            InstallationProgress = 0;
            InstallationProgressText = "0%";
        }
    }
}
