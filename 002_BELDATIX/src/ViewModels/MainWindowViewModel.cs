/*
 * Drives the main window by holding the content and overlay view models, the gray-out flag and the
 * current profile, and by swapping them when messenger messages arrive. The constructor subscribes
 * to storage profile changes and three navigation messages, builds the navigation shell, then
 * starts a five-second timer. Each tick matches game names from game-link profiles against running
 * processes and switches the stored profile index to the matching profile. On the first tick with
 * no match, it restores the index saved before that switch. The window commands toggle minimize or
 * maximize, or close the desktop main window.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.GameProfile;
using BELDATIX.Messages;
using BELDATIX.Models.Storages;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;

namespace BELDATIX.ViewModels
{
    public partial class MainWindowViewModel : ObservableObject
    {
        [ObservableProperty]
        private object _contentViewModel;

        [ObservableProperty]
        private object _overlayViewModel;

        private readonly NavigationShellViewModel _navigationShellViewModel;
        private readonly Queue<DialogType> _dialogQueue = new Queue<DialogType>();

        [ObservableProperty]
        private ProfileStorage _currentProfile;

        private readonly Timer _gameLinkMonitorTimer;

        [ObservableProperty]
        private bool _isGrayOut = false;

        [ObservableProperty]
        private bool _isDialogPresent = false;

        public MainWindowViewModel()
        {
            AppStorage currentStorage = StorageCenter.Instance.GetAppStorage();
            currentStorage.CurrentProfileChanged += CurrentStorage_CurrentProfileChanged;
            WeakReferenceMessenger.Default.Register<NavigateMainContentMessage>(this, (recp, msg) =>
            {
                // A null content in the message returns the main area to the shared navigation
                // shell instead of leaving it empty.
                ContentViewModel = msg.NewContentViewModel == null ? _navigationShellViewModel : msg.NewContentViewModel;
            });
            WeakReferenceMessenger.Default.Register<NavigateMainOverlayContentMessage>(this, (recp, msg) =>
            {
                OverlayViewModel = msg.NewOverlayViewModel;
            });
            // Only messages sent with the MainWindowViewModel token reach this handler.
            WeakReferenceMessenger.Default.Register<NavigateShellGrayOutMessage, string>(this, nameof(MainWindowViewModel), (recipient, message) =>
            {
                IsGrayOut = message.IsGrayOut;
            });

            var currentProfile = currentStorage.GetCurrentProfile();
            _navigationShellViewModel = new NavigationShellViewModel(currentStorage, currentProfile);
            CurrentProfile = currentProfile;
            ContentViewModel = _navigationShellViewModel;

            // The interval is in milliseconds, so the game-link check runs every 5 seconds on a
            // thread-pool thread, and AutoReset keeps it repeating.
            _gameLinkMonitorTimer = new Timer(5000);
            _gameLinkMonitorTimer.Elapsed += GameLinkMonitorTimer_Elapsed;
            _gameLinkMonitorTimer.AutoReset = true;
            _gameLinkMonitorTimer.Enabled = true;

            LocalizationManager.LanguageChanged += () =>
            {
                DeviceCenter.Instance.ReloadDevices();
            };
        }

        private void CurrentStorage_CurrentProfileChanged(ProfileStorage? oldProfile, ProfileStorage? newProfile)
        {
            // A null new profile is ignored, so CurrentProfile keeps its last value.
            if (newProfile != null)
            {
                // This handler can be reached from the timer thread, so the profile assignment and
                // device reload are run directly only when already on the UI thread.
                if (Dispatcher.UIThread.CheckAccess())
                {
                    CurrentProfile = newProfile;
                    DeviceCenter.Instance.ReloadDevices();
                }
                else
                {
                    // Invoke blocks the calling thread until the UI thread has applied the profile
                    // and reloaded the devices.
                    Dispatcher.UIThread.Invoke(() =>
                    {
                        CurrentProfile = newProfile;
                        DeviceCenter.Instance.ReloadDevices();
                    });
                }
            }
        }

        private void GameLinkMonitorTimer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            AppStorage currentStorage = StorageCenter.Instance.GetAppStorage();
            var activeProfile = DetectActiveGameLinkProfile(currentStorage);

            if (activeProfile is { } profile)
            {
                var (gameName, profileIndex) = profile;

                // Switches only when the detected profile differs from the active one and its
                // index exists. For example, with 3 profiles, a detected index of 4 is skipped.
                // The index being replaced is remembered in GameLinkPreviousApplyIndex so it can
                // be restored later.
                if (currentStorage.ProfileIndex != profileIndex &&
                    currentStorage.Profiles.Count > profileIndex)
                {
                    Log.Information($"[GAME LINK] Game \"{gameName}\" detected. Switching profile to index: {profileIndex}.");
                    currentStorage.GameLinkPreviousApplyIndex = currentStorage.ProfileIndex;
                    currentStorage.ProfileIndex = profileIndex;
                    StorageCenter.Instance.SaveAppStorage();
                }
            }
            else
            {
                // A value of -1 means no game-link switch is pending, so ticks with no game and no
                // earlier switch change nothing.
                if (currentStorage.GameLinkPreviousApplyIndex != -1)
                {
                    Log.Information($"[GAME LINK] No game detected. Reverting profile to previous index: {currentStorage.GameLinkPreviousApplyIndex}.");
                    // If the remembered profile no longer exists, the index falls back to profile
                    // 0. For example, a remembered index of 2 with only 2 profiles left gives 0.
                    currentStorage.ProfileIndex =
                        currentStorage.Profiles.Count > currentStorage.GameLinkPreviousApplyIndex
                            ? currentStorage.GameLinkPreviousApplyIndex
                            : 0;
                    currentStorage.GameLinkPreviousApplyIndex = -1;
                    StorageCenter.Instance.SaveAppStorage();
                }
            }
        }

        /// <summary>
        /// Maps each game name to the first profile, in list order, that has game link on and lists
        /// that name. Empty names are skipped and later duplicates are ignored, so "x" listed in
        /// profiles 1 and 3 maps to 1.
        /// </summary>
        private Dictionary<string, int> GetGameLinkProcessName(AppStorage currentStorage)
        {
            Dictionary<string, int> result = new();

            int currentIndex = 0;
            foreach (var profile in currentStorage.Profiles)
            {
                if (profile.IsGameLinkOn)
                {
                    foreach (var game in profile.LinkGames)
                    {
                        if (!string.IsNullOrEmpty(game.Name))
                        {
                            if (!result.ContainsKey(game.Name))
                            {
                                string name = game.Name;
                                result.Add(name, currentIndex);
                            }
                        }
                    }
                }
                // The counter advances for every profile, including those with game link off, so
                // each stored index matches the profile's position in Profiles.
                currentIndex++;
            }

            return result;
        }

        /// <summary>
        /// Returns the first game found while enumerating the map whose name equals a running
        /// process name, ignoring case. Returns null when none of the games is running.
        /// </summary>
        private (string GameName, int ProfileIndex)? DetectActiveGameLinkProfile(AppStorage currentStorage)
        {
            var gameLinkGames = GetGameLinkProcessName(currentStorage);
            // The process list is read once per call and compared by ProcessName, which excludes
            // the file extension. Game names must therefore be given in that form to match.
            var runningProcesses = Process.GetProcesses();

            foreach (var (gameName, profileIndex) in gameLinkGames)
            {
                if (runningProcesses.Any(x => gameName.Equals(x.ProcessName, StringComparison.OrdinalIgnoreCase)))
                {
                    return (gameName, profileIndex);
                }
            }

            return null;
        }

        [RelayCommand]
        private void Minimize()
        {
            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                var mainWindow = desktop.MainWindow!;
                // A minimized window returns to Normal, not to a previous maximized state. Any
                // other state becomes Minimized.
                mainWindow.WindowState = mainWindow!.WindowState == WindowState.Minimized
                    ? WindowState.Normal
                    : WindowState.Minimized;
            }
        }

        [RelayCommand]
        private void Maximize()
        {
            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                var mainWindow = desktop.MainWindow!;
                // A maximized window returns to Normal, and any other state, including minimized,
                // becomes Maximized.
                mainWindow.WindowState = mainWindow!.WindowState == WindowState.Maximized
                    ? WindowState.Normal
                    : WindowState.Maximized;
            }
        }

        [RelayCommand]
        private void Close()
        {
            // Outside the classic desktop lifetime this command does nothing.
            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow!.Close();
            }
        }
    }
}
