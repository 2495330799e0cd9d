/*
 * Round-trips app storage. One test saves settings and a new profile through
 * StorageCenter.Instance and reads them back with a second StorageCenter built through its
 * non-public constructor. The other serialises the current storage, edits the JSON and
 * deserialises it. Both work in the temporary home that TestEnvironment sets before StorageCenter
 * is first used.
 */
using Avalonia.Headless.XUnit;
using BELDATIX.Commons;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.General;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BELDATIX.Tests;

public class StorageTests
{
    /// <summary>A second StorageCenter, as the next start of the program makes, reads the saved file.</summary>
    private static AppStorage LoadAgain() =>
        ((StorageCenter)Activator.CreateInstance(typeof(StorageCenter), nonPublic: true)!).GetAppStorage();

    [AvaloniaFact]
    public void SettingsAndANewProfile_SavedByStorageCenter_AreReadBackByTheNextStart()
    {
        // Changes go into the shared instance, so tests that run later in the same run see these
        // settings too.
        var storage = StorageCenter.Instance.GetAppStorage();
        var settings = storage.GetSettingsStorage();
        settings.SelectedThemeIdx = Theme.Dark;
        settings.SelectedLanguageIdx = Language.German;
        settings.IsAutomaticUpdate = false;
        // The rename goes to the current profile, and the ProfileIndex check below shows that the
        // same profile is current after loading.
        storage.CreateNewProfile();
        storage.GetCurrentProfile().Name = "Round trip";
        StorageCenter.Instance.SaveAppStorage();

        var loaded = LoadAgain();

        var loadedSettings = loaded.GetSettingsStorage();
        Assert.Equal(Theme.Dark, loadedSettings.SelectedThemeIdx);
        Assert.Equal(Language.German, loadedSettings.SelectedLanguageIdx);
        Assert.False(loadedSettings.IsAutomaticUpdate);
        Assert.Equal(storage.Profiles.Count, loaded.Profiles.Count);
        Assert.Equal(storage.ProfileIndex, loaded.ProfileIndex);
        Assert.Equal("Round trip", loaded.GetCurrentProfile().Name);
    }

    [AvaloniaFact]
    public void AStoredLanguageNumberPastTheKnownOnes_ReadsAsEnglish()
    {
        var storage = StorageCenter.Instance.GetAppStorage();
        var json = JObject.Parse(StorageCenter.Instance.SerializeAppStorage(storage));
        // 250 is past every Language value, and the key is the name under which the settings
        // storage is serialised.
        json["_settingsStorage"]!["SelectedLanguageIdx"] = 250;

        // The edited JSON is deserialised in memory and never saved, so the file on disk is
        // unchanged.
        var loaded = StorageCenter.Instance.DeserializeAppStorage(json.ToString());

        Assert.Equal(Language.English, loaded!.GetSettingsStorage().SelectedLanguageIdx);
    }
}
