/*
 * Backs the general settings page: theme and language pickers that apply and save choices, the
 * auto-launch toggle, driver install state, version text, and an update button whose label, icon,
 * visibility and enabled state all follow UpdateStatus. Scrolling and the parent
 * SettingsViewModel's navigation list are kept in step both ways. Section rectangles measured by
 * the view are copied into the parent's navigation items, scrolling picks the current item from
 * them, and selecting a section scrolls to it. Guard flags stop these two directions, and the
 * silent index setters, from triggering each other. OnActivated makes the subscriptions, and
 * OnDeactivated stops auto-launch monitoring and removes the update, driver and language handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Common.Items;
using BELDATIX.Common.Messages.General;
using BELDATIX.Controls.Colors;
using BELDATIX.Messages;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Storages.General;
using BELDATIX.Platform.Services.General;
using BELDATIX.Services.Containers;
using BELDATIX.Services.Drivers;
using Serilog;
using Splat;
using Velopack;

namespace BELDATIX.ViewModels.General;

using ThemeEnum = Theme;
using LanguageEnum = Language;

internal partial class GeneralSettingsViewModel : ObservableRecipient
{
    /// <summary>
    /// Space kept above a section when scrolling to it. The same gap is added to the scroll offset
    /// when deciding which section is current, so both directions agree on where a section starts.
    /// </summary>
    private const double SETTINGS_SECTION_TOP_GAP = 10;
    
    private const string APP_NAME = "BELDATIX";
    /// <summary>
    /// Field initializers run before the constructor body, so both services are resolved by the
    /// time the constructor reads them.
    /// </summary>
    private readonly AppUpdateService _appUpdateService =
        AppLocator.Current.GetRequiredService<IContainerService, AppUpdateService>();

    private readonly IDriverService _audioEngineDriverService =
        AppLocator.Current.GetRequiredService<IDriverService, AudioEngineDriverService>();
    [ObservableProperty] private ColorItem _accentColor;
    /// <summary>
    /// Set by the view. ScrollMaximum is only used to detect that the view is scrolled to the
    /// bottom.
    /// </summary>
    [ObservableProperty] private Vector _scrollOffset;
    [ObservableProperty] private Vector _scrollMaximum;
    /// <summary>
    /// Changes go through OnSelectedThemeIdxChanged and OnSelectedLanguageIdxChanged, which apply
    /// and save the choice unless the matching ignore flag is set.
    /// </summary>
    [ObservableProperty] private Theme _selectedThemeIdx;
    [ObservableProperty] private Language _selectedLanguageIdx;

    /// <summary>
    /// Rebuilt by SetupThemeItems in enum declaration order, and again after each language change,
    /// because the theme names are localized.
    /// </summary>
    [ObservableProperty] private ObservableCollection<string> _themeItems = new();

    [ObservableProperty] private ObservableCollection<string> _languageItems = new();

    [ObservableProperty] private string _versionInfo;

    [ObservableProperty] private string _driverVersionInfo;

    [ObservableProperty] private ListItemInfo _selectedSection;

    [ObservableProperty] private Rect _scrollViewBounds;
    /// <summary>
    /// Of these section rectangles, only Interface, Startup and About are copied into the parent's
    /// navigation items when ScrollViewBounds changes.
    /// </summary>
    [ObservableProperty] private Rect _interfaceBounds;
    [ObservableProperty] private Rect _startupBounds;
    [ObservableProperty] private Rect _notificationsBounds;
    [ObservableProperty] private Rect _applicationBounds;
    [ObservableProperty] private Rect _analyticsBounds;
    [ObservableProperty] private Rect _aboutBounds;
    [ObservableProperty] private bool _isDriverInstalled;
    [ObservableProperty] private bool _isAutoLaunch;

    /// <summary>
    /// Set once from whether the update service reports an installed app. It gates every piece of
    /// update UI and the update message subscription.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsUpdateButtonVisible))]
    [NotifyPropertyChangedFor(nameof(IsUpdateDetailsVisible))]
    [NotifyPropertyChangedFor(nameof(IsOtherVersionsVisible))]
    private bool _isUpdatesEnabled;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsOtherVersionsVisible))]
    private ObservableCollection<VelopackAsset> _otherVersions;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(UpdateStatus))]
    private VelopackAsset _targetVersion;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsUpdateButtonVisible))]
    private bool _isAutoUpdate;

    /// <summary>
    /// Each change re-raises the derived button and detail properties and re-queries CanExecute of
    /// CheckUpdateCommand.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsUpdateButtonVisible))]
    [NotifyPropertyChangedFor(nameof(UpdateButtonText))]
    [NotifyPropertyChangedFor(nameof(UpdateDetailsIcon))]
    [NotifyPropertyChangedFor(nameof(IsUpdateDetailsVisible))]
    [NotifyPropertyChangedFor(nameof(IsOtherVersionsVisible))]
    [NotifyCanExecuteChangedFor(nameof(CheckUpdateCommand))]
    private static AppUpdateStatus _updateStatus;
    
    [ObservableProperty]
    private static string _updateDetails;
    
    /// <summary>
    /// The third value of an update message multiplied by 3.6, so a value of 100 becomes 360 and 25
    /// becomes 90.
    /// </summary>
    [ObservableProperty]
    private double _updateProgressInAngle;
    
    /// <summary>
    /// With auto-update on, the button appears only when a restart is pending; with it off, it
    /// appears in every status. Both cases require updates to be enabled.
    /// </summary>
    public bool IsUpdateButtonVisible => IsUpdatesEnabled && (!IsAutoUpdate || UpdateStatus == AppUpdateStatus.RestartPending);
    
    /// <summary>
    /// Details are hidden while Idle or UpToDate and shown for every other status.
    /// </summary>
    public bool IsUpdateDetailsVisible => IsUpdatesEnabled && (UpdateStatus != AppUpdateStatus.Idle && UpdateStatus!= AppUpdateStatus.UpToDate);
    public bool IsOtherVersionsVisible => IsUpdatesEnabled && (UpdateStatus == AppUpdateStatus.UpdatePending && OtherVersions is { Count: > 0 });
    
    /// <summary>
    /// The command is disabled while Checking, Updating, Restarting or UpToDate, so a running
    /// operation cannot be started twice.
    /// </summary>
    private bool CanCheckUpdate => UpdateStatus is AppUpdateStatus.Idle or AppUpdateStatus.UpdatePending or AppUpdateStatus.RestartPending or AppUpdateStatus.Error;
    
    private readonly IAutoLaunchService _autoLaunchService = AppLocator.Current.GetService<IAutoLaunchService>();
    
    /// <summary>
    /// Offset recorded when scrolling moved the selection to an earlier section.
    /// OnSelectedSectionChanged replays it instead of jumping to that section's top, so the view
    /// does not jump while the user scrolls up.
    /// </summary>
    private Vector? _scrollUpOffset;

    private readonly SettingsViewModel _parentViewModel;
    private bool _ignoreLanguageIdxUpdate;
    /// <summary>
    /// True while OnSelectedSectionChanged sets ScrollOffset, so OnScrollOffsetChanged ignores that
    /// change and does not reselect an item.
    /// </summary>
    private bool _isItemChanged;

    private bool _ignoreThemeIdxUpdate;

    /// <summary>
    /// True while a bottom-of-view scroll selects the last item, so OnSelectedSectionChanged does
    /// not scroll back to that item's top.
    /// </summary>
    private bool _isSelectingAboutFromScroll;
    
    /// <summary>
    /// Set when bounds are re-copied, so the next selection change triggered by that recalculation
    /// skips its own scroll. It is cleared after each scroll check.
    /// </summary>
    private bool _isScrollViewBoundsChanged;

    /// <summary>
    /// Restarting shows the same text as RestartPending, and unknown values show an empty string.
    /// </summary>
    public string UpdateButtonText =>
        UpdateStatus switch
        {
            AppUpdateStatus.Idle => Resources.CheckForUpdates,
            AppUpdateStatus.Checking => Resources.Checking,
            AppUpdateStatus.UpdatePending => Resources.Update,
            AppUpdateStatus.Updating => Resources.Updating,
            AppUpdateStatus.RestartPending => Resources.RestartNow,
            AppUpdateStatus.Restarting => Resources.RestartNow,
            AppUpdateStatus.UpToDate => Resources.UpToDate,
            AppUpdateStatus.Error => Resources.RetryUpdate,
            _ => string.Empty
        };
    
    /// <summary>
    /// Only these four statuses have an icon, and every other status yields an empty string.
    /// </summary>
    public string UpdateDetailsIcon =>
        UpdateStatus switch
        {
            AppUpdateStatus.UpdatePending   => "avares://BELDATIX/Assets/Icons/icon-status-alert.svg",
            AppUpdateStatus.Updating        => "avares://BELDATIX/Assets/Icons/icon-status-progress.svg",
            AppUpdateStatus.RestartPending  => "avares://BELDATIX/Assets/Icons/icon-status-success.svg",
            AppUpdateStatus.Error           => "avares://BELDATIX/Assets/Icons/icon-status-failure.svg",
            _                      => string.Empty
        };
    
    /// <summary>
    /// Localized labels that are read on demand. LocalizationManager_LanguageChanged raises change
    /// notifications for them so bindings fetch the new text.
    /// </summary>
    public static string SettingsTitle => Resources.SettingsTitle;
    public static string SettingsSubtitle => Resources.SettingsSubtitle;
    public static string InterfaceTitle => Resources.InterfaceTitle;
    public static string Theme => Resources.Theme;
    public static string ThemeSubtitle => Resources.ThemeSubtitle;
    public static string Language => Resources.Language;
    public static string StartupTitle => Resources.StartupTitle;
    public static string AutoLaunch => Resources.AutoLaunch;
    public static string AutoLaunchSubtitle => Resources.AutoLaunchSubtitle;
    public static string AboutTitle => Resources.AboutTitle;
    public static string ReleaseNotes => Resources.ReleaseNotes;
    public static string DeviceDemo => Resources.DeviceDemo;

    public GeneralSettingsViewModel(SettingsViewModel parentViewModel)
    {
        _parentViewModel = parentViewModel;

        // The item lists are built before the stored indices are applied silently further down.
        SetupThemeItems();
        SetupLanguageItems();

        // A fixed solid accent made of a single color stop.
        AccentColor = new ColorItem(BELDATIX.Controls.Colors.ColorType.Solid, new ObservableCollection<ColorStop>
        {
            new(Color.FromRgb(0x00, 0x79, 0xD8), 0, false)
        });

        IsUpdatesEnabled = _appUpdateService.IsInstalled();

        IsDriverInstalled = _audioEngineDriverService.Status != DriverStatus.NotInstalled;

        // An installed driver reports its own version; otherwise the version available to install
        // is shown. DriverVersionInfo stays unset when the lookup returns null or empty.
        var driverVersion = IsDriverInstalled
            ? AudioEngineDriverHelper.FindSelviTecDriverVersion()
            : AudioEngineDriverHelper.FindAvailableDriverVersion();
        
        if (!string.IsNullOrEmpty(driverVersion)) DriverVersionInfo = $"(v{driverVersion})";
        
        // Each missing part falls back to 0, so a missing assembly version produces "(v0.0.0)"
        // inside the text.
        var currentVersion = Assembly.GetExecutingAssembly()?.GetName().Version;
        var majorVersion = currentVersion?.Major ?? 0;
        var minor = currentVersion?.Minor ?? 0;
        var build = currentVersion?.Build ?? 0;
        VersionInfo =$"November 2026 Release (v{majorVersion}.{minor}.{build})";

        ScrollOffset = new Vector(0, 0);

        var settingsStorage = StorageCenter.Instance.GetAppStorage().GetSettingsStorage();
        
        // Silent setters put the saved choices into the pickers without reapplying or resaving
        // them at startup.
        UpdateLanguageSilently(settingsStorage.SelectedLanguageIdx);
        UpdateThemeSilently(settingsStorage.SelectedThemeIdx);
        // Written to the backing field, so no change notification is raised during construction.
        _isAutoUpdate = settingsStorage.IsAutomaticUpdate;
        
        if (IsUpdatesEnabled)
        {
            // The service status is copied only for these three cases. Every other status leaves
            // UpdateStatus at its default.
            var currentStatus = _appUpdateService.GetCurrentStatus();
             
            // A pending update is shown only when auto-update is off. With auto-update on, it is
            // left to the automatic flow.
            if (currentStatus == AppUpdateStatus.UpdatePending && !IsAutoUpdate)
            {
                UpdateStatus = AppUpdateStatus.UpdatePending;
                var newVersion = _appUpdateService.GetTargetVersion().ToString();
                UpdateDetails = $"{Resources.NewUpdateAvailable} (v{newVersion})";
            }
            
            if (currentStatus == AppUpdateStatus.RestartPending)
            {
                UpdateStatus = AppUpdateStatus.RestartPending;
                var newVersion = _appUpdateService.GetTargetVersion().ToString();
                // Keeps the localized text up to its first '!' and puts the version after it. For
                // example, "Update completed! Restart to apply" becomes "Update completed!
                // (v1.2.3)".
                UpdateDetails = $"{Resources.UpdateCompleted.Split("!")[0]}! (v{newVersion})";
            }
            
            if (currentStatus == AppUpdateStatus.UpToDate)
            {
                // UpToDate is shown as Idle, so the button offers a new check instead of a
                // disabled "up to date".
                UpdateStatus = AppUpdateStatus.Idle;
            }
        }
    }

    protected override void OnActivated()
    {
        base.OnActivated();

        // Reads the current setting before monitoring starts, so the toggle is correct even if no
        // change message arrives.
        IsAutoLaunch = _autoLaunchService.IsAutoLaunchEnabled();
        _autoLaunchService.StartMonitoring();
        WeakReferenceMessenger.Default.Register<AutoLaunchChangedMessage>(this, (r, m) =>
        {
            IsAutoLaunch = m.Value.Value;
        });

        if (IsUpdatesEnabled)
        {
            // The messages come from the service loop and Velopack's progress thread, and
            // UpdateStatus reaches the button's command, so the work is done on the UI thread.
            WeakReferenceMessenger.Default.Register<AppUpdateStatusChangedMessage>(this, (r, m) => Dispatcher.UIThread.Post(() =>
            {
                // The message is a status, details and progress tuple. UpdateDetails is assigned
                // directly from it by the deconstruction.
                var angle = 0.0;
                var status = AppUpdateStatus.Idle;
                
                (status, UpdateDetails, angle) = m.Value;
                
                // A Checking message is shown as Idle, while the Checking status set by
                // CheckUpdate itself stays in place until the next message arrives.
                if (status == AppUpdateStatus.Checking)
                {
                    UpdateStatus = AppUpdateStatus.Idle;
                }
                else
                {
                    UpdateStatus = status;
                }

                UpdateProgressInAngle = 3.6 * angle;
            }));
        }

        WeakReferenceMessenger.Default.Register<DriverStatusChangedMessage>(this, (r, m) =>
        {
            IsDriverInstalled = m.Value != DriverStatus.NotInstalled;
        });
        
        // The refresh is not awaited, so the next line reads the status as it currently stands,
        // and a later DriverStatusChangedMessage updates the flag.
        _ = _audioEngineDriverService.RefreshStatusAsync();
        IsDriverInstalled = _audioEngineDriverService.Status != DriverStatus.NotInstalled;

        LocalizationManager.LanguageChanged += LocalizationManager_LanguageChanged;
    }

    protected override void OnDeactivated()
    {
        base.OnDeactivated();
        _autoLaunchService.StopMonitoring();

        if (IsUpdatesEnabled)
        {
            WeakReferenceMessenger.Default.Unregister<AppUpdateStatusChangedMessage>(this);
        }
        
        WeakReferenceMessenger.Default.Unregister<DriverStatusChangedMessage>(this);
        LocalizationManager.LanguageChanged -= LocalizationManager_LanguageChanged;
    }

    /// <summary>
    /// Re-raises every localized property so bindings reread them. Language names are not rebuilt
    /// because they are written in their own language.
    /// </summary>
    private void LocalizationManager_LanguageChanged()
    {
        OnPropertyChanged(nameof(SettingsTitle));
        OnPropertyChanged(nameof(SettingsSubtitle));
        OnPropertyChanged(nameof(InterfaceTitle));
        OnPropertyChanged(nameof(Theme));
        OnPropertyChanged(nameof(ThemeSubtitle));
        OnPropertyChanged(nameof(Language));
        OnPropertyChanged(nameof(StartupTitle));
        OnPropertyChanged(nameof(AutoLaunch));
        OnPropertyChanged(nameof(AutoLaunchSubtitle));
        OnPropertyChanged(nameof(AboutTitle));
        OnPropertyChanged(nameof(ReleaseNotes));
        OnPropertyChanged(nameof(UpdateButtonText));
        OnPropertyChanged(nameof(UpdateDetails));
        OnPropertyChanged(nameof(DeviceDemo));

        // Rebuilding clears the theme list, so the saved theme is reselected silently afterwards
        // without reapplying it or saving it again.
        SetupThemeItems();
        UpdateThemeSilently(StorageCenter.Instance.GetAppStorage().GetSettingsStorage().SelectedThemeIdx);
    }

    private void SetupLanguageItems()
    {
        _ignoreLanguageIdxUpdate = true;
        {
            LanguageItems.Clear();

            // Enum.GetValues returns values in numeric order. A value with no case below adds no
            // entry.
            var languages = Enum.GetValues(typeof(Language));
            foreach (var lang in languages)
                if (lang is Language language) // to avoid type mismatch
                    switch (language)
                    {
                        case LanguageEnum.English:
                            LanguageItems.Add("English");
                            break;
                        case LanguageEnum.TraditionalChinese:
                            LanguageItems.Add("繁體中文");
                            break;
                        case LanguageEnum.SimplifiedChinese:
                            LanguageItems.Add("简体中文");
                            break;
                        case LanguageEnum.French:
                            LanguageItems.Add("Français");
                            break;
                        case LanguageEnum.German:
                            LanguageItems.Add("Deutsch");
                            break;
                        case LanguageEnum.Arabic:
                            LanguageItems.Add("العربية");
                            break;
                        case LanguageEnum.SpanishIntl:
                            LanguageItems.Add("Español");
                            break;
                        case LanguageEnum.Italian:
                            LanguageItems.Add("Italiano");
                            break;
                        case LanguageEnum.BahasaIndonesia:
                            LanguageItems.Add("Bahasa Indonesia");
                            break;
                        case LanguageEnum.Polish:
                            LanguageItems.Add("Polski");
                            break;
                        case LanguageEnum.PortugueseBrazilian:
                            LanguageItems.Add("Português (Brasil)");
                            break;
                        case LanguageEnum.Thai:
                            LanguageItems.Add("ไทย");
                            break;
                        case LanguageEnum.Vietnamese:
                            LanguageItems.Add("Tiếng Việt");
                            break;
                        case LanguageEnum.Korean:
                            LanguageItems.Add("한국어");
                            break;
                        case LanguageEnum.Japanese:
                            LanguageItems.Add("日本語");
                            break;
                        case LanguageEnum.Russian:
                            LanguageItems.Add("Русский");
                            break;
                        case LanguageEnum.Turkish:
                            LanguageItems.Add("Türkçe");
                            break;
                    }
        }
        _ignoreLanguageIdxUpdate = false;
    }

    private void SetupThemeItems()
    {
        _ignoreThemeIdxUpdate = true;
        {
            ThemeItems.Clear();

            // Any theme name without a case throws NotImplementedException, so the list and the
            // enum cannot silently differ.
            var languages = Enum.GetNames(typeof(Theme));
            foreach (var lang in languages)
                switch (lang)
                {
                    case nameof(ThemeEnum.Light):
                        ThemeItems.Add(Resources.Light);
                        break;
                    case nameof(ThemeEnum.Dark):
                        ThemeItems.Add(Resources.Dark);
                        break;
                    case nameof(ThemeEnum.SystemTheme):
                        ThemeItems.Add(Resources.SystemTheme);
                        break;
                    default:
                        throw new NotImplementedException($"{lang} is not implemented.");
                }
        }
        _ignoreThemeIdxUpdate = false;
    }

    /// <summary>
    /// A maximum of 0 means the view cannot scroll, so it never counts as being at the bottom.
    /// </summary>
    private static bool IsScrollViewAtBottom(Vector scrollOffset, Vector scrollMaximum)
    {
        return scrollMaximum.Y > 0 && scrollOffset.Y >= scrollMaximum.Y;
    }

    /// <summary>
    /// Keeps the gap above the section but never goes below 0. For example, Y=250 gives 240, and
    /// Y=5 gives 0.
    /// </summary>
    private static double GetSectionScrollOffset(Rect targetBounds)
    {
        return Math.Max(targetBounds.Y - SETTINGS_SECTION_TOP_GAP, 0);
    }
    
    [RelayCommand]
    public void ShowReleaseNotes()
    {
        _parentViewModel?.ShowReleaseNodes();
    }

    /// <summary>
    /// Failures are logged and swallowed, so a bad link never throws out of the command.
    /// </summary>
    [RelayCommand]
    private static void OpenWebLink(string url)
    {
        try
        {
            var startInfo = CommonUtils.GetLaunchBrowserProcessStartInfo(url);
            if (startInfo != null)
                Process.Start(startInfo);
            else
                Log.Error("Failed to create ProcessStartInfo:" + url);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to open link:" + url);
        }
    }

    [RelayCommand]
    private void InstallOrUninstallDriver()
    {
        // Clears any overlay before replacing the main content with a new driver installation
        // page.
        WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage { NewOverlayViewModel = null });

        WeakReferenceMessenger.Default.Send(new NavigateMainContentMessage
        {
            NewContentViewModel = new DriverInstallationViewModel()
        });
    }
    
    /// <summary>
    /// Passes the current IsAutoLaunch value to the service. Errors are logged and swallowed.
    /// </summary>
    [RelayCommand]
    public void ToggleAutoStartup()
    {
        try
        {
            _autoLaunchService.SetAutoLaunch(IsAutoLaunch);
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"Failed to auto startup:{ex}");
        }
    }
    
    /// <summary>
    /// The flag blocks OnSelectedLanguageIdxChanged, so the value changes without applying or
    /// saving it.
    /// </summary>
    private void UpdateLanguageSilently(Language idx)
    {
        _ignoreLanguageIdxUpdate = true;
        {
            SelectedLanguageIdx = idx;
        }
        _ignoreLanguageIdxUpdate = false;
    }

    private void UpdateThemeSilently(Theme idx)
    {
        _ignoreThemeIdxUpdate = true;
        {
            SelectedThemeIdx = idx;
        }
        _ignoreThemeIdxUpdate = false;
    }

    /// <summary>
    /// Applies the matching Avalonia theme variant (SystemTheme maps to Default), then saves the
    /// choice.
    /// </summary>
    partial void OnSelectedThemeIdxChanged(Theme value)
    {
        if (_ignoreThemeIdxUpdate)
            return;

        if (value == ThemeEnum.Light)
            Application.Current.RequestedThemeVariant = ThemeVariant.Light;
        else if (value == ThemeEnum.Dark)
            Application.Current.RequestedThemeVariant = ThemeVariant.Dark;
        else if (value == ThemeEnum.SystemTheme)
            Application.Current.RequestedThemeVariant = ThemeVariant.Default;

        StorageCenter.Instance.GetAppStorage().GetSettingsStorage().SelectedThemeIdx = value;
        StorageCenter.Instance.SaveAppStorage();
    }

    /// <summary>
    /// Switches the UI language, which raises LanguageChanged, and then saves the choice.
    /// </summary>
    partial void OnSelectedLanguageIdxChanged(Language value)
    {
        if (_ignoreLanguageIdxUpdate)
            return;

        LocalizationManager.ChangeLanguage(value);

        StorageCenter.Instance.GetAppStorage().GetSettingsStorage().SelectedLanguageIdx = value;
        StorageCenter.Instance.SaveAppStorage();
    }
    
    /// <summary>
    /// Pushes the newly measured section rectangles into the parent's navigation items, then reruns
    /// the scroll check with the current offset so the selection matches the new layout.
    /// </summary>
    partial void OnScrollViewBoundsChanged(Rect value)
    {
        if (_parentViewModel!=null)
        {
            _isScrollViewBoundsChanged = true;
            
            var sectionBoundsMap = new Dictionary<SettingsSection, Rect>
            {
                { SettingsSection.Interface, _interfaceBounds },
                { SettingsSection.Startup, _startupBounds },
                { SettingsSection.About, _aboutBounds }
            };
            // Sections the map does not cover keep whatever Content they already had.
            foreach (var kvp in _parentViewModel.SettingNavigationDic)
            {
                if (sectionBoundsMap.ContainsKey(kvp.Key))
                {
                    kvp.Value.Content = sectionBoundsMap[kvp.Key];
                }
            }

            OnScrollOffsetChanged(ScrollOffset);
        }
    }
    
    /// <summary>
    /// Chooses the current navigation item from the scroll position. It is skipped while a
    /// selection change is scrolling the view.
    /// </summary>
    partial void OnScrollOffsetChanged(Vector value)
    {
        if (_isItemChanged || _parentViewModel == null)
            return;

        // At the bottom, the last item is selected even if its section top is below the check
        // point, because a short final section may never reach the top.
        if (IsScrollViewAtBottom(value, _scrollMaximum))
        {
            _isSelectingAboutFromScroll = true;
            try
            {
                _parentViewModel.CurrentSettingItem = _parentViewModel.SettingItems[^1];
            }
            finally
            {
                _isSelectingAboutFromScroll = false;
            }
            _isScrollViewBoundsChanged = false;
            return;
        }

        // The check point sits one gap below the offset. For example, an offset of 500 checks at
        // 510.
        var checkPointY = value.Y + SETTINGS_SECTION_TOP_GAP;

        for (var i = 0; i < _parentViewModel.SettingItems.Count; i++)
        {
            if (_parentViewModel.SettingItems[i].Content is not Rect currentTargetBounds)
                continue;

            var diffOffset = currentTargetBounds.Y;
            // Because && binds tighter than ||, this reads as two cases. The first item is chosen
            // when its section starts at or below the check point, and the last item is chosen
            // once the check point has passed its top.
            if (i == 0 && diffOffset >= checkPointY ||
                i == _parentViewModel.SettingItems.Count - 1 && checkPointY > diffOffset)
            {
                _parentViewModel.CurrentSettingItem = _parentViewModel.SettingItems[i];
                break;
            }

            // The first section starting below the check point makes the previous one current. For
            // example, with tops at 0, 400 and 900 and a check point of 510, index 2 is hit and
            // index 1 is selected.
            if (diffOffset > checkPointY)
            {
                var targetIndex = Math.Max(i - 1, 0);
                var targetItem = _parentViewModel.SettingItems[targetIndex];
                if (Equals(_parentViewModel.CurrentSettingItem, targetItem))
                    break;

                if (targetItem.Content is Rect targetItemBounds &&
                    _parentViewModel.CurrentSettingItem?.Content is Rect currentBounds)
                {
                    // Moving to an earlier section records this offset for
                    // OnSelectedSectionChanged to restore. Moving forward clears it.
                    _scrollUpOffset = targetItemBounds.Y < currentBounds.Y ? value : null;
                }

                _parentViewModel.CurrentSettingItem = _parentViewModel.SettingItems[targetIndex];
                break;
            }
        }
        
        _isScrollViewBoundsChanged = false;
    }

    partial void OnTargetVersionChanged(VelopackAsset value)
    {
    }

    /// <summary>
    /// Each status maps to one service call. Results come back as status messages handled in
    /// OnActivated.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanCheckUpdate))]
    public async void CheckUpdate()
    {
        switch (UpdateStatus)
        {
            // From Idle the service asks the feed; its answer arrives as a status message.
            case AppUpdateStatus.Idle:
                UpdateStatus = AppUpdateStatus.Checking;
                await _appUpdateService.CheckForUpdateAsync();
                break;
            case AppUpdateStatus.UpdatePending:
                await _appUpdateService.DownloadUpdateAsync(true);
                break;
            case AppUpdateStatus.Error:
                // After an error, the check is repeated without first showing Checking.
                await _appUpdateService.CheckForUpdateAsync();
                break;
            case AppUpdateStatus.RestartPending:
                await _appUpdateService.ApplyAndRestartAsync(0);
                break;
            case AppUpdateStatus.Checking:
            case AppUpdateStatus.Updating:
                break;
        }
    }
    
    /// <summary>
    /// Saves the new setting. Turning it on while an update is pending starts that download at
    /// once.
    /// </summary>
    [RelayCommand]
    public async void ToggleAutoUpdate()
    {
        StorageCenter.Instance.GetAppStorage().GetSettingsStorage().IsAutomaticUpdate = IsAutoUpdate;
        StorageCenter.Instance.SaveAppStorage();
        
        if (IsAutoUpdate)
        {
            if (UpdateStatus == AppUpdateStatus.UpdatePending)
            {
                await _appUpdateService.DownloadUpdateAsync(true);
            }
        }
    }
    
    /// <summary>
    /// Scrolls to the selected section. _isItemChanged stays set during the scroll so
    /// OnScrollOffsetChanged does not reselect an item. The three branches run in priority order:
    /// skip after a bounds recalculation, restore a recorded upward offset, or jump to the section
    /// top.
    /// </summary>
    partial void OnSelectedSectionChanged(ListItemInfo value)
    {
        if (_isSelectingAboutFromScroll)
            return;

        _isItemChanged = true;
        if (_isScrollViewBoundsChanged)
        {
            _isScrollViewBoundsChanged = false;
        }
        else if (_scrollUpOffset is not null)
        {
            ScrollOffset = (Vector)_scrollUpOffset!;
            _scrollUpOffset = null;
        }
        else if (value is not null && value.Content is Rect targetBounds)
        {
            var scrollOffset = GetSectionScrollOffset(targetBounds);
            ScrollOffset = new Vector(0, scrollOffset);
        }

        _isItemChanged = false;
    }
}
