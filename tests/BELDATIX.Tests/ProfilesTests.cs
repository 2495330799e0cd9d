/*
 * Opens the profiles overlay from the navigation pane and drives it, and changes the current
 * profile through AppStorage. Results are checked in the UI, in the hub's device state and in the
 * saved preferences file. AppStorage is the shared instance from StorageCenter, so profiles made
 * by one test remain for the next. LoadAgain builds a fresh StorageCenter through its non-public
 * constructor to show that a change reached the file, not only memory.
 */
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Commons;
using BELDATIX.Controls.Composed.GameProfile;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.Storages;
using BELDATIX.Models.Storages.Lights;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Apps;
using BELDATIX.Views;
using BELDATIX.Views.Apps;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// The profiles overlay that the pane's profile entry opens, and the profile switches that the
/// main window follows: by the list, and by a linked program that starts and ends.
/// </summary>
public class ProfilesTests
{
    private static AppStorage Storage => StorageCenter.Instance.GetAppStorage();

    /// <summary>A second StorageCenter, as the next start of the program makes, reads the saved file.</summary>
    private static AppStorage LoadAgain() =>
        ((StorageCenter)Activator.CreateInstance(typeof(StorageCenter), nonPublic: true)!).GetAppStorage();

    /// <summary>
    /// Shows a main window and selects the pane's first profile entry, which must put a
    /// ProfilesViewModel in the overlay; the caller closes the returned window.
    /// </summary>
    private static async Task<(MainWindowViewModel Main, Window Window, ProfilesView View)> OpenOverlay()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main };
        window.Show();
        var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
        shell.SelectedItem = shell.NavigationProfiles[0];
        var vm = Assert.IsType<ProfilesViewModel>(main.OverlayViewModel);
        // The view activates its view model once it is loaded.
        Assert.True(await TestEnvironment.Until(() => vm.IsActive));
        return (main, window, window.GetVisualDescendants().OfType<ProfilesView>().Single());
    }

    /// <summary>
    /// Finds the first button bound to the given command, so a test presses it the way the view
    /// wires it.
    /// </summary>
    private static Button ButtonOf(ProfilesView view, System.Windows.Input.ICommand command) =>
        view.GetVisualDescendants().OfType<Button>().First(b => b.Command == command);

    [AvaloniaFact]
    public async Task ProfileEntry_OpensTheOverlayListingEachProfile_AndCloseShutsIt()
    {
        var (main, window, view) = await OpenOverlay();
        try
        {
            var list = view.GetVisualDescendants().OfType<ListBox>().First(l => l.ItemsSource == Storage.Profiles);
            // One list item per stored profile, with the selection on the current profile.
            Assert.Equal(Storage.Profiles.Count, list.GetVisualDescendants().OfType<ListBoxItem>().Count());
            Assert.Equal(Storage.ProfileIndex, list.SelectedIndex);

            var close = ButtonOf(view, ((ProfilesViewModel)view.DataContext!).CloseViewCommand);
            // Executed with the button's own parameter, as a click would.
            close.Command!.Execute(close.CommandParameter);
            Assert.Null(main.OverlayViewModel);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ANameTypedAndADuplicate_AreInThePreferencesFileAtOnce()
    {
        var (_, window, view) = await OpenOverlay();
        try
        {
            var vm = (ProfilesViewModel)view.DataContext!;
            vm.NewProfileCommand.Execute(null);
            // The name box of the current profile; each list item holds an edit box of its own.
            var nameBox = view.GetVisualDescendants().OfType<TextBox>().Single(t => t.DataContext == vm);
            // Selecting all first makes the typed text replace the old name; the Tab that follows
            // moves focus out of the box.
            nameBox.Focus();
            nameBox.SelectAll();
            window.KeyTextInput("Typed name");
            window.KeyPressQwerty(PhysicalKey.Tab, RawInputModifiers.None);
            Dispatcher.UIThread.RunJobs();
            // Read through a second StorageCenter, so the name must be saved by the time focus
            // leaves the box.
            Assert.Equal("Typed name", LoadAgain().GetCurrentProfile().Name);

            var duplicate = ButtonOf(view, vm.DuplicateProfileCommand);
            duplicate.Command!.Execute(duplicate.CommandParameter);
            // A duplicate takes the source name plus " (1)".
            Assert.Contains(LoadAgain().Profiles, p => p.Name == "Typed name (1)");
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task ASwitch_SendsTheDevicesSettingsOfTheNewProfileToTheHubAgain()
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        var main = TestEnvironment.NewMainWindowViewModel();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected &&
            DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Lights))));
        var lit = DeviceCenter.Instance.GetAllDevices().First(d => d.DeviceInfo.SupportedFeatures.Contains(ConfigFeature.Lights)).DeviceInfo;
        // The device's storage in the current profile, as the device page reads it.
        LightStorageData Lights() => StorageCenter.Instance.GetDeviceStorage(lit)!.AllStorages.OfType<LightStorageData>().First();
        // Null when the hub gives no brightness response for the device.
        byte? HubBrightness() => hub.GetLightingEffectControlLEDBrightnessInformationResponse(lit.BaseId, 0)?.Brightness;

        var first = Storage.ProfileIndex;
        Lights().GlobalBrightness = 70;
        // CreateNewProfile makes the new profile current, so the 30 below is stored in it and the
        // 70 stays in the first profile.
        Storage.CreateNewProfile();
        var second = Storage.ProfileIndex;
        Lights().GlobalBrightness = 30;

        Storage.ProfileIndex = first;
        // Switching profile must send that profile's brightness to the hub: 70 for the first, then
        // 30 for the second.
        Assert.True(await TestEnvironment.Until(() => HubBrightness() == 70), $"hub holds {HubBrightness()}");
        Storage.ProfileIndex = second;
        Assert.True(await TestEnvironment.Until(() => HubBrightness() == 30), $"hub holds {HubBrightness()}");
        // Keeps the main window view model reachable until here, so the garbage collector does not
        // collect it while the switches are awaited.
        GC.KeepAlive(main);
    }

    [AvaloniaFact]
    public async Task ALinkedProgram_SwitchesToItsProfileWhileItRuns_AndBackWhenItEnds()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        // The name hangs on the process id, e.g. id 123456 gives bxgame3456.
        var name = $"bxgame{Environment.ProcessId % 10000}";
        var program = Path.Combine(Directory.CreateTempSubdirectory("beldatix-game-").FullName, name);
        // A copy of sleep under that name gives a real process whose name matches the linked game;
        // it is then made readable and executable for its owner.
        File.Copy("/bin/sleep", program);
        File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        Storage.CreateNewProfile();
        var linked = Storage.ProfileIndex;
        Storage.GetCurrentProfile().LinkGames.Add(new GameLinkItem { Name = name, Path = program });
        // Profile 0 is current before the program starts, so the switch to the linked profile and
        // the switch back can both be seen.
        Storage.ProfileIndex = 0;

        using var game = Process.Start(program, "60");
        Assert.True(await TestEnvironment.Until(() => Storage.ProfileIndex == linked, 15000), "no switch while the program runs");
        game.Kill();
        await game.WaitForExitAsync();
        Assert.True(await TestEnvironment.Until(() => Storage.ProfileIndex == 0, 15000), "no switch back after the program ended");
        // The return to profile 0 must be saved, not only set in memory.
        Assert.Equal(0, LoadAgain().ProfileIndex);
        GC.KeepAlive(main);
    }
}
