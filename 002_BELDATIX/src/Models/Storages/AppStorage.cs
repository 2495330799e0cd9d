/*
 * Keeps the app's profile list, the index of the selected profile and lazily created settings, and
 * turns each change of ProfileIndex into a CurrentProfileChanged event that carries the previous
 * and new profiles. CreateNewProfile, RemoveProfile and GetCurrentProfile all move the selection
 * through ProfileIndex. The generated change hook looks up both profiles in Profiles, so the list
 * must already hold a new entry before the index points at it. RemoveProfile raises the event
 * itself in the one case where the index stays at 0.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using BELDATIX.Extensions;
using BELDATIX.Models.Apps;
using BELDATIX.Models.Storages.General;
using BELDATIX.Assets.Languages;
using BELDATIX.Controls.Composed.GameProfile;
using Avalonia.Styling;

namespace BELDATIX.Models.Storages
{
    public partial class AppStorage : ObservableObject
    {
        /// <summary>
        /// Private, so the attribute is what lets Newtonsoft.Json write and read it; it stays null
        /// until GetSettingsStorage first runs.
        /// </summary>
        [JsonProperty]
        private SettingsStorage? _settingsStorage { get; set; }

        /// <summary>
        /// -1 means no profile is selected; GetCurrentProfile treats it, and any index past the
        /// end, as a cue to create one.
        /// </summary>
        [ObservableProperty] public int _profileIndex = -1;
        [ObservableProperty] public int _gameLinkPreviousApplyIndex = -1;
        [ObservableProperty] public bool _audio12ChWarningDialogNeverShowChecked = false;

        /// <summary>Notifies when CurrentProfile changes (previous, new).</summary>
        public event Action<ProfileStorage?, ProfileStorage?>? CurrentProfileChanged;

        [ObservableProperty]
        public ObservableCollection<ProfileStorage> _profiles = new();
        public int? Version { get; set; }

        public void Init()
        {
            CreateNewProfile();
            Version = 1;
        }

        public ProfileStorage GetCurrentProfile()
        {
            // For example, an empty list with index 0 fails the bounds check, so a fresh profile
            // is added and selected before the lookup.
            if (ProfileIndex == -1 || ProfileIndex >= Profiles.Count)
            {
                CreateNewProfile();
            }
            return Profiles[ProfileIndex];
        }

        public void CreateNewProfile()
        {
            var themeVariant = Application.Current!.ActualThemeVariant!;
            var isFirstProfile = Profiles.Count == 0;
            var profile = new ProfileStorage
            {
                Wallpaper = WallPaperInfo.GetDefaultWallpaper(themeVariant, true),
                Thumbnail = ThumbnailInfo.GetDefaultThumbnail(themeVariant),
                ThemeVariant = themeVariant,
                Name = isFirstProfile ? Resources.DefaultProfile : $"{Resources.ProfileTitle} {Profiles.Count}"
            };
            Profiles.Add(profile);
            // The profile is added first, so the index is in range when OnProfileIndexChanged
            // reads Profiles[newValue].
            ProfileIndex = Profiles.Count - 1;
        }

        public void RemoveProfile(ProfileStorage profile)
        {
            if (Profiles.Contains(profile))
            {
                // Captured before removal because IndexOf no longer finds the profile afterwards.
                var removedCurrentAtZero = ProfileIndex == 0 && Profiles.IndexOf(profile) == 0;
                Profiles.Remove(profile);
                // Selection falls back to the first profile, whichever one was removed.
                ProfileIndex = 0;
                if (removedCurrentAtZero)
                {
                    // ProfileIndex was already 0, so the setter above raised no event although the
                    // profile at 0 changed; the new current profile is null if the list is now
                    // empty.
                    CurrentProfileChanged?.Invoke(profile, Profiles.FirstOrDefault());
                }
            }
        }

        public void DuplicateProfile(ProfileStorage profile)
        {
            var duplicatedProfile = profile.DeepClone();
            if (duplicatedProfile is not null)
            {
                // 유니크한 이름 생성
                duplicatedProfile.Name = GenerateCopyName(duplicatedProfile.Name!);
                // The copy is appended without changing the selection.
                Profiles.Add(duplicatedProfile);
            }
        }

        private string GenerateCopyName(string originalName)
        {
            var baseName = originalName;
            var counter = 1;
            var newName = $"{baseName} ({counter})";

            // 중복 체크하여 유니크한 이름 생성
            while (Profiles.Any(p => p.Name == newName))
            {
                counter++;
                newName = $"{baseName} ({counter})";
            }

            return newName;
        }

        internal void UpgradeVersion0To1()
        {
            Version = 1;
        }

        public SettingsStorage GetSettingsStorage()
        {
            return _settingsStorage ??= new SettingsStorage();
        }

        partial void OnProfileIndexChanged(int oldValue, int newValue)
        {
            var previousProfile = oldValue >= 0 && oldValue < Profiles.Count ? Profiles[oldValue] : null;
            var currentProfile = newValue >= 0 && newValue < Profiles.Count ? Profiles[newValue] : null;
            CurrentProfileChanged?.Invoke(previousProfile, currentProfile);
        }
    }
}
