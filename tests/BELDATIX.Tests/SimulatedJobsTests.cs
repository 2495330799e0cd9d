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
/// Jobs reached only on the hub stand-in's instant-pair receiver and on its device with a
/// firmware update, through the program's device list and device manager.
/// </summary>
public class SimulatedJobsTests
{
    [AvaloniaFact]
    public async Task TheInstantPairReceiver_IsKept_AndShowsTheDevicePairedUnderIt()
    {
        Assert.True(await TestEnvironment.Until(() => DorvoNor.Instance.GetAllDevices().Any(d => d.DeviceInfo.DeviceModel == Products.Emblems)),
            "the receiver was dropped");

        Assert.Contains(DorvoNor.Instance.GetAllDevices(), d => Common.Device.InstantPairHelper.EmblemsReceiverSupportsFullFeatureSet(d.DeviceInfo));
        Assert.True(await TestEnvironment.Until(() => DorvoNor.Instance.GetAvailableDevices()
            .Any(d => d.DeviceInfo.IsThreeInOneChild && Common.Device.InstantPairHelper.EmblemsDeviceSupportsFullFeatureSet(d.DeviceInfo))));
    }

    [AvaloniaFact]
    public async Task DeviceManager_OffersTheUpdate_AndFollowsItsProgressToTheEnd()
    {
        Assert.True(await TestEnvironment.Until(() => AppLocator.Current.GetRequiredService<IServiceManager, CommunicationHubManager>().IsConnected));
        Assert.True(await TestEnvironment.Until(() => DorvoNor.Instance.GetAllDevices().Any(d => d.DeviceInfo.DeviceModel == Products.PulsefireHaste2S)));
        var manager = new DeviceManagerViewModel { IsActive = true };
        try
        {
            var entry = manager.DeviceViewModels.Single(d => d.DeviceInformation!.DeviceModel == Products.PulsefireHaste2S);
            Assert.True(entry.NewFirmwareIsAvailable);
            Assert.Equal(UpdateFirmwareState.FirmwareAvailable, entry.UpdateState);
            var component = entry.Components[0];
            Assert.Equal("0.2.0.0 Ready", component.StatusText);
            var progress = new List<int>();
            component.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(component.UpdateProgress))
                    progress.Add(component.UpdateProgress);
            };

            entry.UpdateFirmwareCommand.Execute(null);

            Assert.True(await TestEnvironment.Until(() => entry.UpdateState == UpdateFirmwareState.UpdateComplete, 10000),
                $"state {entry.UpdateState}, progress {string.Join(" ", progress)}");
            Assert.Equal(FirmwareStatus.Updated, component.Status);
            Assert.Equal([25, 50, 75, 100], progress);
        }
        finally
        {
            manager.IsActive = false;
        }
    }
}
