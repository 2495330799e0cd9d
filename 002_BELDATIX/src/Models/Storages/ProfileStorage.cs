/*
 * Holds one profile's observable settings: name, theme, wallpaper, thumbnail, per-device storages
 * and game-link entries. The field defaults assume the Dark theme; AppStorage.CreateNewProfile
 * replaces the name, theme, wallpaper and thumbnail with values for the running theme.
 */
using System.Collections.ObjectModel;
using Avalonia.Styling;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using BELDATIX.Assets.Languages;
using BELDATIX.Models.Apps;
using BELDATIX.Controls.Composed.GameProfile;
using BELDATIX.Models.Storages.Settings;
using BELDATIX.Models.Storages.Sensor;

namespace BELDATIX.Models.Storages
{
    public partial class ProfileStorage : ObservableObject
    {
        [ObservableProperty] public string _name = Resources.DefaultProfile;
        [ObservableProperty] public ThemeVariant _themeVariant = ThemeVariant.Dark;
        [ObservableProperty] public WallPaperInfo _wallpaper = WallPaperInfo.GetDefaultWallpaper(ThemeVariant.Dark, true);
        [ObservableProperty] public ObservableCollection<DeviceStorageData> _deviceStorages = new();
        [ObservableProperty] public bool _isGameLinkOn = true;
        [ObservableProperty] public ObservableCollection<GameLinkItem> _linkGames = new();
        [ObservableProperty] public ThumbnailInfo _thumbnail = ThumbnailInfo.GetDefaultThumbnail(ThemeVariant.Dark);
    }
}
