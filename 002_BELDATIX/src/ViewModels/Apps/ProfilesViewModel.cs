/*
 * Backs the profile management overlay. It holds the app storage and its current profile, and lets
 * the user pick a built-in or uploaded wallpaper, link game executables, scan for games, set a
 * game icon as the profile thumbnail, and create, duplicate, delete, import or export profiles.
 * Edits to the bound properties reach generated partial On...Changed hooks, which build new
 * Wallpaper or Thumbnail objects on CurrentProfile and call SaveAppStorage. ReloadProfile copies a
 * profile into those properties with ingoreReload set, so the hooks do not write back. Game
 * scanning and the progress animation run on background tasks and hand their results to the UI
 * thread.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media.Imaging;
using Avalonia.Platform.Storage;
using Avalonia.Styling;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.GameProfile;
using BELDATIX.Extensions;
using BELDATIX.Messages;
using BELDATIX.Models.Apps;
using BELDATIX.Models.Storages;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BELDATIX.ViewModels.Apps
{
    public partial class ProfilesViewModel : ObservableRecipient
    {
        /// <summary>
        /// The list of built-in thumbnails offered for picking. ReloadProfile sets it to the _dark
        /// or _light instance itself, so it is one of those two collections and never a copy.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<WallPaperInfo> DefaultWallPapers { get; set; } = new();

        /// <summary>
        /// The built-in thumbnail that is selected. It is null when no entry's Path matches the
        /// profile's thumbnail origin, for example while an uploaded wallpaper is in use. Changes
        /// go through OnSelectedDefaultWallPaperChanged.
        /// </summary>
        [ObservableProperty]
        public partial WallPaperInfo? SelectedDefaultWallPaper { get; set; }

        /// <summary>
        /// Drives the text of the game-link panel through OnScanGamesStateChanged. The constructor
        /// sets it to Idle; a null value matches no case and leaves the texts unchanged.
        /// </summary>
        [ObservableProperty]
        public partial GameLinkPanelState? ScanGamesState { get; set; }

        [ObservableProperty]
        public partial AppStorage CurrentStorage { get; set; } = null!;

        [ObservableProperty]
        public partial ProfileStorage CurrentProfile { get; set; } = null!;

        [ObservableProperty]
        public partial ObservableCollection<GameLinkItem> ScanGameItems { get; set; } = new();

        [ObservableProperty]
        public partial string? GameLinkPanelTitle { get; set; }

        [ObservableProperty]
        public partial string? GameLinkPanelMessage { get; set; }

        [ObservableProperty]
        public partial string? GameLinkPrimaryButtonText { get; set; }

        /// <summary>
        /// Animated by UpdateLoadingProgress while a scan runs. It cycles through 1 to 99 and then
        /// wraps to 0.
        /// </summary>
        [ObservableProperty]
        public partial double GameLinkPanelProgress { get; set; }

        /// <summary>
        /// Base64 of the user's uploaded wallpaper, or null when a built-in wallpaper is used.
        /// Outside a reload, setting it writes or deletes the image file and rewrites the profile's
        /// wallpaper and thumbnail.
        /// </summary>
        [ObservableProperty]
        public partial string? UserUploadWallpaper { get; set; }

        /// <summary>
        /// Blur and dim flags for the uploaded wallpaper. Their hooks do nothing while
        /// UserUploadWallpaper is null.
        /// </summary>
        [ObservableProperty]
        public partial bool UserUploadBlur { get; set; }

        [ObservableProperty]
        public partial bool UserUploadDim { get; set; }

        /// <summary>
        /// True when the current profile's wallpaper carries uploaded image data.
        /// </summary>
        [ObservableProperty]
        public partial bool HasWallpaper { get; set; }
        
        /// <summary>
        /// The profiles picked in the list. DeleteProfile removes all of them when the clicked
        /// profile is among them.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<ProfileStorage> SelectedProfiles { get; set; } = new();

        /// <summary>
        /// True only with two or more selected profiles. It is recomputed on every read.
        /// </summary>
        public bool IsMultiSelecting => SelectedProfiles.Count > 1;

        /// <summary>
        /// Built-in choices for dark-theme profiles, 14 entries: the first 11 have Blur on and the
        /// last 3 have Blur off. All paths point into Thumbnails; the full-size wallpaper path is
        /// derived by swapping that folder name for Wallpapers.
        /// </summary>
        private readonly ObservableCollection<WallPaperInfo> _dark = new()
        {
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-01.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-02.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-03.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-01.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-02.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-04.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-05.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-06.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-07.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-08.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-09.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-03.png", Blur = false, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-04.png", Blur = false, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-10.png", Blur = false, Dim = false },
        };

        /// <summary>
        /// Light-theme counterpart of _dark, in the same order and with the same Blur pattern. The
        /// common-* entries have equal paths in both lists but are separate objects, so lookups
        /// compare Path rather than references.
        /// </summary>
        private readonly ObservableCollection<WallPaperInfo> _light = new()
        {
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-01.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-02.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-03.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-01.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-02.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-04.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-05.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-06.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-07.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-08.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-09.png", Blur = true, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-03.png", Blur = false, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/common-04.png", Blur = false, Dim = false },
            new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/light-10.png", Blur = false, Dim = false },
        };

        /// <summary>
        /// Loads the storage, marks missing game links on the starting profile, binds that profile
        /// and puts the scan panel into Idle.
        /// </summary>
        public ProfilesViewModel()
        {
            // The designer gets three sample profiles; ProfileIndex 2 makes the third one current.
            if (Design.IsDesignMode)
            {
                CurrentStorage = new AppStorage
                {
                    Profiles = new ObservableCollection<ProfileStorage>
                    {
                        new ProfileStorage
                        {
                            Name = "League of Legends",
                            Wallpaper = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Wallpapers/dark-02.png", Blur = true },
                            Thumbnail = new ThumbnailInfo { Origin = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-02.png", Blur = true } }
                        },
                        new ProfileStorage
                        {
                            Name = "Street Fighter 6",
                            Wallpaper = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Wallpapers/dark-03.png", Blur = true },
                            Thumbnail = new ThumbnailInfo { Origin = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-03.png", Blur = true } }
                        },
                        new ProfileStorage
                        {
                            Name = "Overwatch",
                            Wallpaper = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Wallpapers/dark-04.png", Blur = true },
                            Thumbnail = new ThumbnailInfo { Origin = new WallPaperInfo { Path = "avares://BELDATIX.Assets/Images/Thumbnails/dark-04.png", Blur = true } }
                        }
                    },
                    ProfileIndex = 2
                };
            }
            else
            {
                // At run time the storage comes from the StorageCenter singleton, and the
                // null-forgiving operator assumes it is loaded.
                CurrentStorage = StorageCenter.Instance.GetAppStorage()!;
            }

            // Broken links are flagged before the profile is bound, so the view shows the flags
            // from the start. This check runs only here, for the profile that is current at
            // construction.
            var currentProfile = CurrentStorage.GetCurrentProfile();
            CheckIsGameLinksBroken(currentProfile);
            CurrentProfile = currentProfile;
            // Setting Idle runs OnScanGamesStateChanged, which fills the panel title, message and
            // button text.
            ScanGamesState = GameLinkPanelState.Idle;
        }

        /// <summary>
        /// Reloads the bound fields, then subscribes to storage and profile events. OnDeactivated
        /// removes the same handlers, so repeated activation does not stack them.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // The subscriptions attach to the profile that is current at this moment; a later
            // profile switch moves them in CurrentStorage_CurrentProfileChanged.
            ReloadProfile(CurrentProfile);
            CurrentStorage.CurrentProfileChanged += CurrentStorage_CurrentProfileChanged;
            CurrentProfile.LinkGames.CollectionChanged += LinkGames_CollectionChanged;
            CurrentProfile.PropertyChanged += CurrentProfile_PropertyChanged;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            CurrentStorage.CurrentProfileChanged -= CurrentStorage_CurrentProfileChanged;
            CurrentProfile.LinkGames.CollectionChanged -= LinkGames_CollectionChanged;
            CurrentProfile.PropertyChanged -= CurrentProfile_PropertyChanged;
        }

        /// <summary>
        /// Rebinds the view model when the storage's current profile changes.
        /// </summary>
        private void CurrentStorage_CurrentProfileChanged(ProfileStorage? oldProfile, ProfileStorage? newProfile)
        {
            // The game-link timer switches profiles on its own thread; the bound profile is
            // replaced on the UI thread.
            if (!Dispatcher.UIThread.CheckAccess())
            {
                // Invoke is synchronous, so the switching thread waits until the UI thread has
                // rebound and saved.
                Dispatcher.UIThread.Invoke(() => CurrentStorage_CurrentProfileChanged(oldProfile, newProfile));
                return;
            }

            // A switch to null is ignored and the old profile stays bound. Handlers are removed
            // from the old profile before it is replaced, so edits to it no longer trigger saves.
            // They are then attached to the new one, its fields are reloaded, and the storage is
            // saved.
            if (newProfile != null)
            {
                CurrentProfile.LinkGames.CollectionChanged -= LinkGames_CollectionChanged;
                CurrentProfile.PropertyChanged -= CurrentProfile_PropertyChanged;
                CurrentProfile = newProfile;
                CurrentProfile.LinkGames.CollectionChanged += LinkGames_CollectionChanged;
                CurrentProfile.PropertyChanged += CurrentProfile_PropertyChanged;
                ReloadProfile(newProfile);
                StorageCenter.Instance.SaveAppStorage();
            }
        }

        /// <summary>
        /// Any add, remove or replace in the current profile's linked games is saved immediately.
        /// </summary>
        private void LinkGames_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            StorageCenter.Instance.SaveAppStorage();
        }

        /// <summary>
        /// A rename or the game-link switch of the current profile is stored at once; its
        /// wallpaper and thumbnail are stored by their own handlers below.
        /// </summary>
        private void CurrentProfile_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(ProfileStorage.Name) or nameof(ProfileStorage.IsGameLinkOn))
            {
                StorageCenter.Instance.SaveAppStorage();
            }
        }

        /// <summary>
        /// Copies a profile's theme list, default selection and upload state into the bound
        /// properties.
        /// </summary>
        private void ReloadProfile(ProfileStorage profile)
        {
            // While the flag is set, the change hooks for SelectedDefaultWallPaper,
            // UserUploadWallpaper, UserUploadBlur and UserUploadDim return early. Without it,
            // assigning them here would rewrite and save the profile being loaded.
            ingoreReload = true;

            var defaultWallPapers = profile.ThemeVariant == ThemeVariant.Dark ? _dark : _light;
            // The list is assigned only when the theme's list differs, so switching between
            // same-theme profiles raises no change for DefaultWallPapers.
            if (DefaultWallPapers != defaultWallPapers)
            {
                DefaultWallPapers = defaultWallPapers;
            }

            // Matches on the thumbnail origin's path. When the profile uses an uploaded wallpaper,
            // that path is a file in the Images folder and matches nothing, so the selection
            // becomes null.
            SelectedDefaultWallPaper = DefaultWallPapers.FirstOrDefault(x => x.Path == profile.Thumbnail.Origin.Path);

            var wallpaper = profile.Wallpaper;
            HasWallpaper = wallpaper.UploadImageBase64 != null;
            if (wallpaper.UploadImageBase64 != null)
            {
                UserUploadWallpaper = wallpaper.UploadImageBase64;
                UserUploadBlur = wallpaper.Blur;
                UserUploadDim = wallpaper.Dim;
            }
            else
            {
                // Without an upload, the upload fields are reset so values from the previously
                // bound profile do not linger.
                UserUploadWallpaper = null;
                UserUploadBlur = false;
                UserUploadDim = false;
            }
            

            ingoreReload = false;
        }

        [RelayCommand]
        public void CloseView()
        {
            // Sending a null overlay view model asks the main view to close the overlay.
            WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
            {
                NewOverlayViewModel = null
            });
        }

        /// <summary>
        /// Lets the user pick a save location and writes the whole storage there. The content is
        /// Base64 of the UTF-8 JSON rather than plain JSON; ImportProfilesAsync reverses this
        /// encoding.
        /// </summary>
        [RelayCommand]
        public async Task ExportProfilesAsync()
        {
            var topLevel = GetTopLevelStorageProvider();
            if (topLevel is null)
            {
                Log.Error("StorageProvider not available.");
                return;
            }

            var options = new FilePickerSaveOptions
            {
                Title = "Export Profiles",
                SuggestedFileName = "Profiles.json",
                FileTypeChoices = new[]
                {
                    new FilePickerFileType("JSON File")
                    {
                        Patterns = new[] { "*.json" }
                    }
                }
            };

            // A null result means the user cancelled the dialog.
            var file = await topLevel.SaveFilePickerAsync(options);
            if (file is null)
            {
                return;
            }

            // TryGetLocalPath returns null for storage items that have no local file system path.
            var filePath = file.TryGetLocalPath();
            if (filePath is null)
            {
                Log.Error("Could not resolve local file path for export.");
                return;
            }

            try
            {
                string jsonString = StorageCenter.Instance.SerializeAppStorage(CurrentStorage);
                string encodedString = Convert.ToBase64String(Encoding.UTF8.GetBytes(jsonString));
                File.WriteAllText(filePath, encodedString);
                // After writing, the exported file is marked read-only on top of its existing
                // attributes.
                File.SetAttributes(filePath, File.GetAttributes(filePath) | FileAttributes.ReadOnly);
            }
            catch (Exception ex)
            {
                Log.Error($"Error exporting profiles: {ex.Message}");
            }
        }

        /// <summary>
        /// Reads a file written by ExportProfilesAsync and appends its profiles to the current
        /// list. Existing profiles stay, the current profile does not change, and no duplicate
        /// check is made.
        /// </summary>
        [RelayCommand]
        public async Task ImportProfilesAsync()
        {
            var topLevel = GetTopLevelStorageProvider();
            if (topLevel is null)
            {
                Log.Error("StorageProvider not available.");
                return;
            }

            var options = new FilePickerOpenOptions
            {
                Title = "Import Profiles",
                FileTypeFilter = new[]
                {
                    new FilePickerFileType("JSON File")
                    {
                        Patterns = new[] { "*.json" }
                    },
                },
                AllowMultiple = false
            };

            var result = await topLevel.OpenFilePickerAsync(options);
            if (result.Count == 0)
            {
                return;
            }

            var filePath = result[0].TryGetLocalPath();
            if (filePath is null)
            {
                Log.Error("Could not resolve local file path for import.");
                return;
            }

            try
            {
                string encodedString = File.ReadAllText(filePath);
                // Content that is not valid Base64, or JSON the storage cannot read, throws; the
                // catch below logs the error and the storage is left unchanged.
                string jsonString = Encoding.UTF8.GetString(Convert.FromBase64String(encodedString));
                var deserialize = StorageCenter.Instance.DeserializeAppStorage(jsonString);
                if (deserialize != null)
                {
                    foreach (var profile in deserialize.Profiles)
                    {
                        // Adding to the storage's Profiles collection puts the imported profiles
                        // straight into the list.
                        CurrentStorage.Profiles.Add(profile);
                    }
                    StorageCenter.Instance.SaveAppStorage();
                }
                else
                {
                    Log.Error("Import failed. Deserialized result is null.");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Error importing profiles: {ex.Message}");
            }

        }

        [RelayCommand]
        public void NewProfile()
        {
            CurrentStorage.CreateNewProfile();
        }

        /// <summary>
        /// Deletes the clicked profile, or the whole selection when the clicked profile is part of
        /// it. The first profile in the list is never deleted. Example: with [A, B, C] and A and C
        /// selected, deleting C removes only C, because A is first; deleting the unselected B
        /// removes only B.
        /// </summary>
        [RelayCommand]
        public void DeleteProfile(ProfileStorage profile)
        {
            var profilesToDelete = SelectedProfiles.Contains(profile) ? SelectedProfiles.ToList() : new List<ProfileStorage> { profile };

            var firstProfile = CurrentStorage.Profiles.FirstOrDefault();

            if (firstProfile != null)
            {
                profilesToDelete = profilesToDelete.Where(p => p != firstProfile).ToList();
            }

            foreach (var p in profilesToDelete)
            {
                CurrentStorage.RemoveProfile(p);
            }

            // The selection is cleared and the first profile becomes current again, whichever
            // profile was current before.
            SelectedProfiles.Clear();
            CurrentStorage.ProfileIndex = 0;
        }

        [RelayCommand]
        public void DuplicateProfile(ProfileStorage profile)
        {
            // The copy is made by the storage and then saved to disk.
            CurrentStorage.DuplicateProfile(profile);
            StorageCenter.Instance.SaveAppStorage();
        }

        /// <summary>
        /// Opens a picker for one executable and links it to the current profile, reading the icon
        /// from the file.
        /// </summary>
        [RelayCommand]
        public async Task BrowseGameExecutableAsync()
        {
            var topLevel = GetTopLevelStorageProvider();

            if (topLevel is null)
            {
                Log.Error("StorageProvider not available.");
                return;
            }

            // Two filters are offered: executable types, described by pattern, Apple type
            // identifier and MIME type for each platform's picker, and an "All files" fallback.
            var fileTypeFilter = new[]
            {
                new FilePickerFileType("Executable Files")
                {
                    Patterns = new[] { "*.exe" },
                    AppleUniformTypeIdentifiers = new[]
                    {
                        "com.apple.application-bundle",
                        "public.unix-executable",
                        "com.microsoft.exe"
                    },
                    MimeTypes = new[]
                    {
                        "application/vnd.microsoft.portable-executable",
                        "application/x-mach-binary",
                        "application/octet-stream"
                    }
                },
                new FilePickerFileType("All files")
                {
                    Patterns = new[] { "*" },
                    AppleUniformTypeIdentifiers = new[] { "public.data" },
                    MimeTypes = new[] { "application/octet-stream" }
                }
            };

            var files = await topLevel.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = "Choose Game",
                FileTypeFilter = fileTypeFilter,
                AllowMultiple = false
            });

            if (files.Count > 0)
            {
                var file = files[0];
                string fileName = Path.GetFileNameWithoutExtension(file.Name);
                string filePath = file.TryGetLocalPath()!;
                // A game is skipped only when both its name and path match an existing link; the
                // same name at another path is added.
                bool isNameExist = CurrentProfile.LinkGames.Any(x => x.Name == fileName && x.Path == filePath);
                if (!isNameExist)
                {
                    // The icon from GameLinkThumbnailHelper is stored as Base64 on the link item,
                    // and SetProfileThumbnail later decodes it.
                    string fileIconBase64 = GameLinkThumbnailHelper.GetThumbnail(filePath);
                    var linkItem = new GameLinkItem
                    {
                        Name = fileName,
                        Path = filePath,
                        IconBase64 = fileIconBase64
                    };
                    CurrentProfile.LinkGames.Add(linkItem);
                }
            }
        }

        /// <summary>
        /// A null item resets the thumbnail to its built-in origin and deletes the assigned icon
        /// file unless another profile still references it. A non-null item saves the game icon as
        /// a new PNG in the Images folder and assigns it, keeping the origin. The storage is saved
        /// in both cases.
        /// </summary>
        [RelayCommand]
        public void SetProfileThumbnail(GameLinkItem gameLinkItem)
        {
            if (gameLinkItem is null)
            {
                if (CurrentProfile.Thumbnail.Assign != null)
                {
                    var filePath = CurrentProfile.Thumbnail.Assign.Path;
                    // The path is compared across every other profile, because duplicated profiles
                    // can point at the same icon file.
                    bool isInUse = CurrentStorage.Profiles.Any(profile => profile != CurrentProfile && profile.Thumbnail.Assign?.Path == filePath);
                    if (!isInUse)
                    {
                        // Only the file name is passed on. SafeDelete accepts names of 32 hex
                        // digits plus .png, which is the form given to icon files below.
                        var fileName = Path.GetFileName(filePath);
                        SafeDelete(fileName);
                    }
                }
                // The new thumbnail keeps a cloned origin and has no Assign.
                CurrentProfile.Thumbnail = new ThumbnailInfo {
                    Origin = CurrentProfile.Thumbnail.Origin.DeepClone() };
            }
            else
            {
                var avaloniaBitmap = CommonUtils.Base64ToBitmap(gameLinkItem.IconBase64);
                // If the icon cannot be decoded, no file is written and the thumbnail stays as it
                // was, but the storage is still saved below.
                if(avaloniaBitmap is not null)
                {
                    string baseDir = Path.Combine(CommonUtils.GetAppDataRootPath(), "Images");
                    Directory.CreateDirectory(baseDir);
                    string safeBase = Path.GetFullPath(baseDir);
                    // The trailing separator makes the prefix check exact: a resolved path in a
                    // sibling folder such as "Images2" does not start with "...\Images\" and is
                    // rejected.
                    var safePrefix = safeBase.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

                    // The "N" format yields 32 hex digits with no hyphens, so SafeDelete's name
                    // pattern accepts this file later.
                    var fileName = $"{Guid.NewGuid():N}.png";
                    var filePath = Path.GetFullPath(Path.Combine(safeBase, fileName));

                    // 3. 防護性檢查（確保 path 必須在 safeBase 中）
                    if (!filePath.StartsWith(safePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.Warning($"Directory Traversal blocked. Attempted path: {filePath}");
                        return;
                    }

                    // FileMode.Create overwrites an existing file of the same name.
                    using (var outputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
                    {
                        avaloniaBitmap.Save(outputStream);
                    }

                    // Assign holds both the Base64 icon and its file path, and Blur is off for
                    // game icons.
                    var info = new ThumbnailInfo
                    {
                        Origin = CurrentProfile.Thumbnail.Origin.DeepClone(),
                        Assign = new WallPaperInfo
                        {
                            UploadImageBase64 = gameLinkItem.IconBase64,
                            Blur = false,
                            Path = filePath
                        }
                    };
                    CurrentProfile.Thumbnail = info;
                }
            }

            StorageCenter.Instance.SaveAppStorage();
        }


        /// <summary>
        /// True only while ReloadProfile runs, so the property hooks can tell a reload from a user
        /// edit.
        /// </summary>
        private bool ingoreReload;

        /// <summary>
        /// Applies a built-in wallpaper only when the selection moves from one entry to another and
        /// no upload is active. A change from null, such as when an upload is removed, is handled
        /// by OnUserUploadWallpaperChanged instead.
        /// </summary>
        partial void OnSelectedDefaultWallPaperChanged(WallPaperInfo? oldValue, WallPaperInfo? newValue)
        {
            if (ingoreReload)
            {
                return;
            }

            if (oldValue != null && newValue != null && UserUploadWallpaper is null)
            {
                // The origin is the list entry itself, not a clone, while Assign is cloned so a
                // game-icon thumbnail survives the change.
                CurrentProfile.Thumbnail = new()
                {
                    Origin = newValue,
                    Assign = CurrentProfile.Thumbnail.Assign.DeepClone()
                };

                var wallpaperInfo = newValue.DeepClone();
                // The full-size image lives beside the thumbnail in a Wallpapers folder:
                // ".../Thumbnails/dark-03.png" becomes ".../Wallpapers/dark-03.png".
                wallpaperInfo.Path = wallpaperInfo.Path.Replace("Thumbnails", "Wallpapers");
                CurrentProfile.Wallpaper = wallpaperInfo;
                StorageCenter.Instance.SaveAppStorage();
            }
        }

        /// <summary>
        /// The first press starts a background scan. A press during a scan switches the state to
        /// NoGamesFound, which stops the progress loop and makes the running scan discard its
        /// results when it finishes.
        /// </summary>
        [RelayCommand]
        public void ScanGames()
        {
            if (ScanGamesState is not GameLinkPanelState.Scanning)
            {
                ScanGamesState = GameLinkPanelState.Scanning;
                Task.Run(() =>
                {
                    var scanGamesHelper = new ScanGamesHelper();
                    ObservableCollection<GameLinkItem> games = scanGamesHelper.ScanGames();
                    // The state is read again after the scan, so results from a scan cancelled in
                    // the meantime are dropped.
                    if (ScanGamesState == GameLinkPanelState.Scanning)
                    {
                        Dispatcher.UIThread.Invoke(() =>
                        {
                            ScanGameItems = games;
                            // The collection is replaced on the UI thread, and an empty result
                            // shows the no-games message instead of the list.
                            ScanGamesState = games.Count == 0 ? GameLinkPanelState.NoGamesFound : GameLinkPanelState.ViewGames;
                        });
                    }
                });
            }
            else
            {
                ScanGamesState = GameLinkPanelState.NoGamesFound;
            }
        }

        /// <summary>
        /// Uses the main window's storage provider under a classic desktop lifetime. Under any
        /// other lifetime, or before a main window exists, it returns null and the callers log an
        /// error and stop.
        /// </summary>
        private IStorageProvider? GetTopLevelStorageProvider()
        {
            if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime lifetime &&
                lifetime.MainWindow is TopLevel topLevel)
            {
                return topLevel.StorageProvider;
            }
            return null;
        }

        /// <summary>
        /// Advances the progress by 1 every 30 ms and wraps at 100, so one full sweep takes about 3
        /// seconds. The loop ends once the state is no longer Scanning, and each value is posted to
        /// the UI thread.
        /// </summary>
        private void UpdateLoadingProgress()
        {
            _ = Task.Run(async () =>
            {
                double progress = 0;
                while (ScanGamesState is GameLinkPanelState.Scanning)
                {
                    progress += 1;
                    if (progress >= 100)
                    {
                        progress = 0;
                    }
                    Dispatcher.UIThread.Post(() =>
                    {
                        GameLinkPanelProgress = progress;
                    });
                    await Task.Delay(30);
                }
            });
        }

        /// <summary>
        /// Marks each linked game as broken when its path is not an existing file. A null or empty
        /// path counts as missing.
        /// </summary>
        private void CheckIsGameLinksBroken(ProfileStorage currentProfile)
        {
            foreach (var gameLinkItem in currentProfile.LinkGames)
            {
                gameLinkItem.IsBroken = !File.Exists(gameLinkItem.Path);
            }
        }

        /// <summary>
        /// Sets the panel texts for each state. Entering Scanning also starts the progress loop.
        /// ViewGames sets no button text, so the text set during Scanning stays.
        /// </summary>
        partial void OnScanGamesStateChanged(GameLinkPanelState? value)
        {
            switch (value)
            {
                case GameLinkPanelState.Idle:
                    GameLinkPrimaryButtonText = Resources.ScanGames;
                    GameLinkPanelTitle = Resources.NoGamesLinkedTitle;
                    GameLinkPanelMessage = Resources.GameLinkMessage1;
                    break;
                case GameLinkPanelState.Scanning:
                    UpdateLoadingProgress();
                    GameLinkPrimaryButtonText = Resources.ViewGames;
                    GameLinkPanelTitle = Resources.ScanningTitle;
                    GameLinkPanelMessage = Resources.GameLinkMessage2;
                    break;
                case GameLinkPanelState.NoGamesFound:
                    GameLinkPrimaryButtonText = Resources.ScanGames;
                    GameLinkPanelTitle = Resources.NoGamesFoundTitle;
                    GameLinkPanelMessage = Resources.GameLinkMessage3;
                    break;
                case GameLinkPanelState.ViewGames:
                    GameLinkPanelTitle = Resources.NoGamesLinkedTitle;
                    GameLinkPanelMessage = Resources.GameLinkMessage1;
                    break;
            }
        }

        /// <summary>
        /// A non-null value saves the uploaded image as a PNG in the Images folder and makes it
        /// both the wallpaper and the thumbnail origin, then clears the built-in selection. A null
        /// value returns to a built-in wallpaper and deletes the uploaded file. The storage is
        /// saved in both cases.
        /// </summary>
        partial void OnUserUploadWallpaperChanged(string? value)
        {
            if (ingoreReload)
            {
                return;
            }

            if (value != null)
            {
                // The decoded bitmap is disposed when the hook returns. An image that cannot be
                // decoded changes nothing and is not saved.
                using var avaloniaBitmap = CommonUtils.Base64ToBitmap(value);
                if (avaloniaBitmap is null)
                {
                    return;
                }
                var saveRootPath = Path.Combine(CommonUtils.GetAppDataRootPath(), "Images");
                Directory.CreateDirectory(saveRootPath);
                // A replacement upload reuses the current file name when it already has the 32-hex
                // PNG form, so the old image is overwritten. A built-in path such as
                // ".../dark-01.png" fails that check and gets a fresh GUID name.
                var safeFileName = GetWallpaperFileName(Path.GetFileName(CurrentProfile.Wallpaper.Path));
                var filePath = Path.Combine(saveRootPath, safeFileName);

                using (var outputStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    avaloniaBitmap.Save(outputStream);
                }

                CurrentProfile.Wallpaper = new WallPaperInfo
                {
                    Blur = UserUploadBlur,
                    UploadImageBase64 = value,
                    Path = filePath
                };

                // Only the origin changes; a game-icon Assign on the thumbnail is carried over.
                CurrentProfile.Thumbnail = new ThumbnailInfo
                {
                    Origin = new WallPaperInfo
                    {
                        Blur = UserUploadBlur,
                        UploadImageBase64 = value,
                        Path = filePath
                    },
                    Assign = CurrentProfile.Thumbnail.Assign.DeepClone()
                };

                // Clearing the selection does not reach OnSelectedDefaultWallPaperChanged's apply
                // branch, because that branch needs a non-null new value.
                SelectedDefaultWallPaper = null;
                HasWallpaper = true;
            }
            else
            {
                // Keeps the current built-in selection if there is one, otherwise takes the first
                // entry of the current theme's list.
                SelectedDefaultWallPaper ??= DefaultWallPapers.FirstOrDefault();

                // A built-in wallpaper's avares URI is not a file path, so File.Exists is false
                // for it and nothing is deleted. SafeDelete also removes only GUID-named files in
                // the Images folder.
                if (File.Exists(CurrentProfile.Wallpaper.Path))
                {
                    try
                    {
                        var baseDir = Path.Combine(CommonUtils.GetAppDataRootPath(), "Images");
                        var safeFileName = Path.GetFileName(CurrentProfile.Wallpaper.Path);
                        SafeDelete(safeFileName);
                        HasWallpaper = false;
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Deleted Wallpaper failed：{ex.Message}");
                    }
                }

                // Both the thumbnail origin and the wallpaper become clones of the built-in entry,
                // keeping any game-icon Assign.
                CurrentProfile.Thumbnail = new ThumbnailInfo
                {
                    Origin = SelectedDefaultWallPaper.DeepClone(),
                    Assign = CurrentProfile.Thumbnail.Assign.DeepClone()
                };
                CurrentProfile.Wallpaper = SelectedDefaultWallPaper.DeepClone();
            }

            StorageCenter.Instance.SaveAppStorage();
        }

        /// <summary>
        /// Applies the blur flag to the uploaded wallpaper and its thumbnail origin. New objects
        /// are built from clones rather than edited in place, and the result is saved. Nothing
        /// happens during a reload or without an upload.
        /// </summary>
        partial void OnUserUploadBlurChanged(bool value)
        {
            if (ingoreReload || UserUploadWallpaper is null)
            {
                return;
            }

            var wallpaper = CurrentProfile.Wallpaper.DeepClone();
            wallpaper.Blur = value;
            CurrentProfile.Wallpaper = wallpaper;

            var originInfo = CurrentProfile.Thumbnail.Origin.DeepClone();
            originInfo.Blur = value;
            CurrentProfile.Thumbnail = new()
            {
                Origin = originInfo,
                Assign = CurrentProfile.Thumbnail.Assign.DeepClone()
            };

            StorageCenter.Instance.SaveAppStorage();
        }

        /// <summary>
        /// Same as OnUserUploadBlurChanged, but for the dim flag.
        /// </summary>
        partial void OnUserUploadDimChanged(bool value)
        {
            if (ingoreReload || UserUploadWallpaper is null)
            {
                return;
            }

            var wallpaper = CurrentProfile.Wallpaper.DeepClone();
            wallpaper.Dim = value;
            CurrentProfile.Wallpaper = wallpaper;
          
            var originInfo = CurrentProfile.Thumbnail.Origin.DeepClone();
            originInfo.Dim = value;
            CurrentProfile.Thumbnail = new()
            {
                Origin = originInfo,
                Assign = CurrentProfile.Thumbnail.Assign.DeepClone()
            };

            StorageCenter.Instance.SaveAppStorage();
        }

        /// <summary>
        /// Deletes a file in the Images folder by name, after three checks. The name must not be
        /// blank, and it must be exactly 32 hex digits plus .png, so separators or ".." cannot get
        /// through. The resolved path must also lie under the Images folder. A missing file is
        /// ignored, and deletion errors are logged rather than thrown.
        /// </summary>
        private void SafeDelete(string safeFileName)
        {
            if (string.IsNullOrWhiteSpace(safeFileName))
                return;

            if (!Regex.IsMatch(safeFileName, @"^[0-9a-fA-F]{32}\.png$", RegexOptions.CultureInvariant))
                return;

            string baseDir = Path.GetFullPath(Path.Combine(
                CommonUtils.GetAppDataRootPath(),
                "Images"));

            var safePrefix = baseDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(baseDir, safeFileName));

            if (!fullPath.StartsWith(safePrefix, StringComparison.OrdinalIgnoreCase))
                return;

            try
            {
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
            }
            catch (Exception ex)
            {
                Log.Error($"Deleted {safeFileName} failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Keeps an existing name of the 32-hex PNG form and replaces any other name, including an
        /// empty one, with a fresh GUID-based name of that form.
        /// </summary>
        private string GetWallpaperFileName(string safeFileName)
        {
            if (!string.IsNullOrEmpty(safeFileName)
                && Regex.IsMatch(safeFileName, @"^[0-9a-fA-F]{32}\.png$", RegexOptions.CultureInvariant))
            {
                return safeFileName;
            }
            else
            {
                return $"{Guid.NewGuid():N}.png";
            }
        }

    }
}
