/*
 * Checks device jobs that only particular hub devices trigger, seen through DeviceCenter's device
 * lists and a DeviceManagerViewModel. Each test first waits for its device to appear, because the
 * hub reports devices some time after the App connects. Device manager view models are turned on
 * with IsActive and turned off in finally, even if an assertion fails. The last test runs a
 * firmware update to the end, sampling progress while it waits, and then waits for the device to
 * return.
 */
using Avalonia.Headless.XUnit;
using BELDATIX.Commons;
using BELDATIX.Controls;
using BELDATIX.IPC.Managers;
using BELDATIX.Models.General;
using BELDATIX.ViewModels.General.DeviceManager;
using CommunicationHub;
using Splat;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// Jobs reached only on the hub stand-in's instant-pair receiver, its wireless headset with its
/// dongle and its device with a firmware update, through the program's device list and device
/// manager.
/// </summary>
public class SimulatedJobsTests
{
    [AvaloniaFact]
    public async Task TheInstantPairReceiver_IsKept_AndShowsTheDevicePairedUnderIt()
    {
        // The failure message says the receiver never appeared in the full device list.
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.DeviceModel == Products.Emblems)),
            "the receiver was dropped");

        // The receiver itself must pass the full-feature check, not only its child.
        Assert.Contains(DeviceCenter.Instance.GetAllDevices(), d => Common.Device.InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(d.DeviceInfo));
        // The paired child is looked for in the available devices and may show up after the
        // receiver, so it gets its own wait.
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAvailableDevices()
            .Any(d => d.DeviceInfo.IsThreeInOneChild && Common.Device.InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(d.DeviceInfo))));
    }

    [AvaloniaFact]
    public async Task DeviceManager_ListsTheWirelessHeadsetByItsDongle_AndTheHomePageTheHeadset()
    {
        // The full list holds two entries of this model, the dongle and the headset, and the wait
        // needs both.
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAllDevices().Count(d => d.DeviceInfo.DeviceModel == Products.CloudFlight2PCPS) == 2));
        var manager = new DeviceManagerViewModel { IsActive = true };
        try
        {
            // The manager shows exactly one entry for the model, and the next line shows it is the
            // dongle.
            var entry = Assert.Single(manager.DeviceViewModels, d => d.DeviceInformation!.DeviceModel == Products.CloudFlight2PCPS);
            Assert.True(entry.DeviceInformation!.IsDongle);
            // The comparison is order-sensitive: dongle firmware comes first, then headset
            // firmware.
            Assert.Equal(["Dongle Firmware", "Headset Firmware"], entry.Components.Select(c => c.Component));
            Assert.All(entry.Components, c => Assert.Equal("0.1.0.0", c.Version));
            // The available list, which the test name ties to the home page, holds the headset and
            // not the dongle.
            Assert.False(Assert.Single(DeviceCenter.Instance.GetAvailableDevices(), d => d.DeviceInfo.DeviceModel == Products.CloudFlight2PCPS).DeviceInfo.IsDongle);
        }
        finally
        {
            manager.IsActive = false;
        }
    }

    [AvaloniaFact]
    public async Task DeviceManager_OffersTheUpdate_AndFollowsItsProgressToTheEnd()
    {
        // Waits up to the default 20 s for the hub connection, then for the device to be listed.
        Assert.True(await TestEnvironment.Until(() => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>().IsConnected));
        Assert.True(await TestEnvironment.Until(() => DeviceCenter.Instance.GetAllDevices().Any(d => d.DeviceInfo.DeviceModel == Products.PulsefireHaste2S)));
        var manager = new DeviceManagerViewModel { IsActive = true };
        try
        {
            // A device added meanwhile rebuilds the list, so the entry is looked up on each look.
            DeviceInformationViewModel Entry() => manager.DeviceViewModels.Single(d => d.DeviceInformation!.DeviceModel == Products.PulsefireHaste2S);
            // Before the update, one is on offer, the state is FirmwareAvailable, and the first
            // component's text names the offered version.
            Assert.True(Entry().NewFirmwareIsAvailable);
            Assert.Equal(UpdateFirmwareState.FirmwareAvailable, Entry().UpdateState);
            Assert.Equal("0.2.0.0 Ready", Entry().Components[0].StatusText);

            // Execute(null) starts the update, and its progress is then followed by polling.
            Entry().UpdateFirmwareCommand.Execute(null);

            // SortedSet keeps each distinct progress value once, in order, for the subset check
            // and the failure message.
            var progress = new SortedSet<int>();
            // The timeout is 10 s, not the default 20 s; each poll samples progress before
            // checking the state, so the final value is recorded too.
            Assert.True(await TestEnvironment.Until(() =>
                {
                    progress.Add(Entry().Components[0].UpdateProgress);
                    return Entry().UpdateState == UpdateFirmwareState.UpdateComplete;
                }, 10000),
                $"state {Entry().UpdateState}, progress {string.Join(" ", progress)}");
            // Status is checked only after the state has reached UpdateComplete.
            Assert.Equal(FirmwareStatus.Updated, Entry().Components[0].Status);
            // The steps come 0.7 s apart, so the bar is seen between its start and its end.
            Assert.Subset(new SortedSet<int> { 0, 25, 50, 75, 100 }, progress);
            // Subset alone would pass with just 0 and 100; this requires at least one middle step,
            // such as 25.
            Assert.Contains(progress, p => p is > 0 and < 100);

            // The flashed device restarts, and comes back with its new version and no update on offer.
            Assert.True(await TestEnvironment.Until(() => manager.DeviceViewModels.SingleOrDefault(d => d.DeviceInformation!.DeviceModel == Products.PulsefireHaste2S)
                                                          ?.Components[0].Version == "0.2.0.0"), "the device did not come back with 0.2.0.0");
            // The returned version matches the one offered, so no update remains and the status is
            // back to None.
            Assert.False(Entry().NewFirmwareIsAvailable);
            Assert.Equal(FirmwareStatus.None, Entry().Components[0].Status);
        }
        finally
        {
            manager.IsActive = false;
        }
    }
}
