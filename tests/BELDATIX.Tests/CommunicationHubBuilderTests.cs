/*
 * Builds one request of each command family through CommunicationHubBuilder and parses the bytes
 * back as a FlatBuffers Message, the way the hub would receive them. ReadCommand is the shared
 * first step: it checks the envelope (base id, AddCommand action, union type) and hands back the
 * AddCommand, so each test can open the union as its own table and compare fields. Colours are
 * compared as hex strings through Hex.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using BELDATIX.Common.Items;
using BELDATIX.IPC.Commons;
using BELDATIX.IPC.Managers;
using CommunicationHub;
using Google.FlatBuffers;
using Xunit;

namespace BELDATIX.Tests;

/// <summary>
/// A request of each family built by CommunicationHubBuilder, read back field for field with the
/// generated accessors of part 004, as the hub reads it.
/// </summary>
public class CommunicationHubBuilderTests
{
    /// <summary>
    /// All eight bytes differ, so a read that swapped or dropped bytes would not match this base
    /// id.
    /// </summary>
    private const ulong BaseId = 0x0102030405060708;

    /// <summary>
    /// Fails the test unless the bytes root a Message for BaseId whose action is AddCommand and
    /// whose command union holds the expected type; the caller then reads the union through the
    /// matching CommandDataAs accessor.
    /// </summary>
    private static AddCommand ReadCommand(byte[] bytes, CommandData expected)
    {
        var message = CommunicationHub.Message.GetRootAsMessage(new ByteBuffer(bytes));
        Assert.Equal(BaseId, message.BaseId);
        Assert.Equal(CommunicationHub.Action.AddCommand, message.ActionType);
        var command = message.ActionAsAddCommand();
        Assert.Equal(expected, command.CommandDataType);
        return command;
    }

    [Fact]
    public void DeviceInformation_IsAskedOfTheDeviceByItsBaseId()
    {
        // A device information request carries nothing past the envelope, so ReadCommand's checks
        // are the whole test.
        ReadCommand(CommunicationHubBuilder.CreateDeviceInfoBuffers(BaseId), CommandData.DeviceInformation);
    }

    [Fact]
    public void LightingPresetMode_CarriesBothEntriesWithTheirColoursInOrder()
    {
        var preset = new CommunicationHubManager.LayerConfig
        {
            Duration = 1500, Direction = LightingPresetDirection.Left, ColorType = LightingPresetColorType.TwoColorLevel,
            Colors = [Color.FromRgb(255, 0, 0), Color.FromRgb(0, 255, 0)],
        };
        var trigger = new CommunicationHubManager.LayerConfig
        {
            Duration = 300, Direction = LightingPresetDirection.Up, ColorType = LightingPresetColorType.OneColorLevel,
            Colors = [Color.FromRgb(0, 0, 255)],
        };

        var setup = ReadCommand(CommunicationHubBuilder.CreateLightingEffectControlPresetModeConfigurationBuffers(
                BaseId, 2, LightingPresetMode.Wave, preset, LightingPresetTriggerMode.Fade, trigger),
            CommandData.LightingEffectControlPresetModeSetup).CommandDataAsLightingEffectControlPresetModeSetup();

        Assert.Equal(2u, setup.Profile);
        Assert.Equal(2, setup.ConfigLength);
        var first = setup.Config(0)!.Value;
        // The preset entry comes back as index 1 with its mode and no trigger mode, and the
        // trigger entry below as index 2 with no mode and the trigger mode, so each entry carries
        // only its own kind of mode.
        Assert.Equal(((byte)1, LightingPresetMode.Wave, LightingPresetTriggerMode.None), (first.Index, first.Mode, first.TriggerMode));
        Assert.Equal(((ushort)1500, LightingPresetDirection.Left, LightingPresetColorType.TwoColorLevel), (first.Duration, first.Direction, first.ColorType));
        // Colours must keep the order of the layer's list: red, then green.
        Assert.Equal(new[] { "FF0000", "00FF00" }, Enumerable.Range(0, first.ColorsLength).Select(i => Hex(first.Colors(i)!.Value)));
        var second = setup.Config(1)!.Value;
        Assert.Equal(((byte)2, LightingPresetMode.None, LightingPresetTriggerMode.Fade), (second.Index, second.Mode, second.TriggerMode));
        Assert.Equal(((ushort)300, LightingPresetDirection.Up), (second.Duration, second.Direction));
        Assert.Equal(new[] { "0000FF" }, Enumerable.Range(0, second.ColorsLength).Select(i => Hex(second.Colors(i)!.Value)));
    }

    /// <summary>
    /// Two uppercase hex digits per channel, e.g. (40, 50, 60) gives 28, 32 and 3C, that is
    /// "28323C".
    /// </summary>
    private static string Hex(global::Common.Color c) => $"{c.R:X2}{c.G:X2}{c.B:X2}";

    [Fact]
    public void KeyAssignmentPagesRequest_NamesProfileAndLayer()
    {
        var request = ReadCommand(CommunicationHubBuilder.CreateGeneralKeyAssignmentGetTotalDataPagesRequestBuffers(BaseId, 3, SwitchLayer.Fn),
            CommandData.GeneralKeyAssignmentGetTotalDataPagesRequest).CommandDataAsGeneralKeyAssignmentGetTotalDataPagesRequest();

        Assert.Equal(((byte)3, SwitchLayer.Fn), (request.Profile, request.Layer));
    }

    [Fact]
    public void AudioInputLevel_IsSentAsSet_AndAskedForWithItsResponseTable()
    {
        var set = ReadCommand(CommunicationHubBuilder.CreateSetAudioInputLevelBuffers(BaseId, 87), CommandData.AudioInputLevel);
        Assert.Equal(87, set.CommandDataAsAudioInputLevel().Level);

        // Asking for the level is sent as a command whose union type is the response table, not a
        // separate get request type.
        ReadCommand(CommunicationHubBuilder.CreateGetAudioInputLevelBuffers(BaseId), CommandData.AudioInputLevelResponse);
    }

    [Fact]
    public void DpiSettings_SendTheStagesZeroBasedWithResolutionAndColour()
    {
        var stages = new ObservableCollection<ISensorRadioButtonsItem>
        {
            new SensorLevelItem(1, false, 800, 800, 800, true, Color.FromRgb(10, 20, 30)),
            new SensorLevelItem(2, false, 1600, 3200, 3200, false, Color.FromRgb(40, 50, 60)),
        };

        // The fourth argument comes back as current DPI index 1 and the fifth as profile 4.
        var dpi = ReadCommand(CommunicationHubBuilder.CreateDPISettingsBuffers(BaseId, UniversalPollingRate.Rate1KHz, stages, 1, 4),
            CommandData.DPISettings).CommandDataAsDPISettings();

        Assert.Equal((4u, UniversalPollingRate.Rate1KHz, (byte)1), (dpi.Profile, dpi.PollingRate, dpi.CurrentDpiIndex));
        Assert.Equal(2, dpi.DpiLevelsLength);
        var second = dpi.DpiLevels(1)!.Value;
        // The second stage, passed with index 2, reads back as index 1, so stage numbers go out
        // zero based, along with its resolution 3200 and its disabled flag.
        Assert.Equal((false, (byte)1, (ushort)3200), (second.Enable, second.Index, second.Resolution));
        // Its colour (40, 50, 60) reads back as "28323C".
        Assert.Equal("28323C", Hex(second.Color!.Value));
    }
}
