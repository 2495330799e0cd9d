using System.Diagnostics;
using System.Reflection;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BELDATIX.Common.Device.Enums;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.IPC.Managers;
using BELDATIX.Messages.Keys;
using BELDATIX.Messages.Services;
using BELDATIX.Models.Buttons;
using BELDATIX.Models.Keys;
using BELDATIX.Models.Storages.Keys;
using BELDATIX.ViewModels;
using BELDATIX.ViewModels.Keys;
using BELDATIX.Views;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using Splat;
using Xunit;
using DeviceInformation = BELDATIX.Common.Device.DeviceInformation;

namespace BELDATIX.Tests;

/// <summary>
/// A device page as the program builds it from the pane, a mouse's keys page as it opens, and the
/// hub manager across a relaunch of the hub.
/// </summary>
public class DevicePageTests
{
    [AvaloniaFact]
    public async Task GamepadInThePane_OpensAPageWhoseTabsHaveRoom_AndItsPaneChildSwitchesTheTab()
    {
        var main = TestEnvironment.NewMainWindowViewModel();
        var window = new MainWindow { DataContext = main, Width = 1400, Height = 900 };
        try
        {
            window.Show();
            var shell = Assert.IsType<NavigationShellViewModel>(main.ContentViewModel);
            DeviceNavigationItem? gamepad = null;
            Assert.True(await TestEnvironment.Until(() => (gamepad = shell.NavigationDevices.OfType<DeviceNavigationItem>()
                .FirstOrDefault(d => d.IconPath.Contains("gamepad"))) != null), "no gamepad in the pane");

            shell.SelectedItem = gamepad;
            var content = Assert.IsType<DeviceContentViewModel>(shell.ContentViewModel);
            Assert.True(await TestEnvironment.Until(() => window.GetVisualDescendants().OfType<DeviceContentView>().Any()));
            Dispatcher.UIThread.RunJobs();
            var view = window.GetVisualDescendants().OfType<DeviceContentView>().Single();
            var tabs = view.GetVisualDescendants().OfType<BELDATIX.Controls.Containers.TabControl>().Single();
            Assert.Equal(content.TabItems.Count, tabs.ItemCount);
            // The preview fills the page and the tab panel, as high as its tab needs, lies over its
            // bottom.
            var preview = view.GetVisualDescendants().OfType<ContentControl>().First(c => c.Content == content.PreviewViewModel);
            Assert.Equal(view.Bounds.Height, preview.Bounds.Height, 0);
            Assert.Equal(content.MinTabSize.Height, tabs.Bounds.Height, 0);
            Assert.Equal(view.Bounds.Height, tabs.TranslatePoint(new Point(0, tabs.Bounds.Height), view)!.Value.Y, 0);

            // The pane's tree holds the gamepad's pages as its children.
            Assert.Equal(gamepad!.SubItems.Count, window.GetVisualDescendants().OfType<TreeViewItem>().Single(t => t.DataContext == gamepad).ItemCount);
            var child = gamepad.SubItems.OfType<DeviceNavigationItem>().Last();
            shell.SelectedItem = child;
            Assert.Equal(child.FeatureType, content.CurrentTab.FeatureType);
        }
        finally
        {
            window.Close();
        }
    }

    [AvaloniaFact]
    public async Task AMouseKeysPage_OpenedWithNoStoredAssignment_ClearsTheOneLeftOnTheMouse()
    {
        const ulong mouse = 1002;
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected));
        // A model whose key assignments are reset on the mouse before they are sent.
        var info = new DeviceInformation(mouse, 0, 0, ProductCategory.Mouse, Products.PulsefireHaste3, CountryCode.Unknown, SKUColor.BlackBlack, [ConfigFeature.Keys]);
        KeyPreviewViewModel Open()
        {
            var storage = new KeyStorageData();
            storage.Init(info);
            return KeyPreviewViewModel.Create(info, storage);
        }
        IReadOnlyList<HardwareState> OnTheMouse()
        {
            var reader = new KeyAssignedHardwareManager(mouse, [SwitchLayer.Base]);
            reader.GetAssignedKeyFromHardware(1);
            return reader.CurrentStates;
        }

        var preview = Open();
        preview.IsActive = true;
        typeof(KeysPreviewConfig).GetMethod("RaiseKeyPressed", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(preview.PreviewConfig,
            [KeyPressAction.Select, preview.PreviewConfig.KeyLayouts.First(k => k.Context is KeyAssignment a && a.OriginalKey.Target.Equals(MouseKeyCode.LeftButton))]);
        WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(new UnifiedKey(MouseKeyCode.RightButton)), mouse);
        preview.IsActive = false;
        Assert.NotEmpty(OnTheMouse());

        // Opened again where nothing is stored, as under a new profile: the mouse keeps no remap.
        Open();
        Assert.Empty(OnTheMouse());
    }

    [AvaloniaFact]
    public async Task HubKilledTwiceInARow_TheManagerReconnectsToTheRelaunchedHub_AndHearsItsNotifications()
    {
        var hub = AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>();
        Assert.True(await TestEnvironment.Until(() => hub.IsConnected));
        var reconnected = false;
        var recipient = new object();
        WeakReferenceMessenger.Default.Register<object, ManagerConnectionStateChangedMessage>(recipient, (_, m) =>
            reconnected |= m.Value.serviceManager == hub && m.Value.isConnected);

        // The second kill hits the relaunched hub before the manager has connected to it again.
        var first = Assert.Single(OwnHubs());
        first.Kill();
        Assert.True(await TestEnvironment.Until(() => OwnHubs().Any(p => p.Id != first.Id)), "the hub was not relaunched");
        OwnHubs().Single(p => p.Id != first.Id).Kill();

        Assert.True(await TestEnvironment.Until(() => reconnected && hub.GetDeviceList() is { Length: > 0 }, 30000), "the manager did not reconnect");
        WeakReferenceMessenger.Default.UnregisterAll(recipient);

        // The relaunched hub's notifications reach the manager too: it announces its devices to
        // each new subscription.
        var announced = false;
        void OnNotification(CommunicationHub.Notification n, byte[] _) => announced |= n == CommunicationHub.Notification.DeviceAdded;
        hub.OnReceivedNotificationMessage += OnNotification;
        await hub.StopAsync();
        await hub.StartAsync();
        Assert.True(await TestEnvironment.Until(() => announced, 10000), "no notification after the restart");
        hub.OnReceivedNotificationMessage -= OnNotification;
    }

    /// <summary>The hub stand-ins that this test process's launcher started, and no other.</summary>
    private static IEnumerable<Process> OwnHubs() =>
        Process.GetProcessesByName("beldatix-srv-communication-hub").Where(p =>
        {
            try { return File.ReadAllText($"/proc/{p.Id}/stat").Split(") ")[1].Split(' ')[1] == Environment.ProcessId.ToString(); }
            catch (IOException) { return false; }
        });
}
