// Stand-in for beldatix-srv-communication-hub, the service that commands the devices, which
// CommunicationHubLauncherService starts from Assets/Services with "server" and
// CommunicationHubManager talks to (requests on 6890-6899, notifications on 7890-7899). It
// simulates the devices of SimulatedDevices.cs: the device list, firmware summary and virtual
// device list requests are answered from them; every command is stored with its fields under its
// device and type; a get is answered with the device's starting value of the reply, overlaid with
// the fields of the last matching set (same device, same values of the fields both share, such as
// the profile); a set is acknowledged by sending it back; a key assignment reset (ResetMcu) drops
// the device's key assignments; a clear of a receiver slot's pairing (or of all) reports the
// devices paired in it gone, and a clear all is followed by their first connection; every set is
// printed. At start, and again for each new subscriber, each device present is announced with a
// device-connected notification. StartFirmwareUpdate is acknowledged, then answered with firmware
// update notifications, one step at a time, after which the device restarts: it is reported gone,
// then connected again with its new version.
using CommunicationHub;
using Google.FlatBuffers;
using Action = CommunicationHub.Action;

namespace BELDATIX.Stubs.Services.CommunicationHubService;

internal static class Program
{
    /// <summary>
    /// Get request type: the reply type, the set type whose last values it returns (none: only
    /// the starting values), and fields of the reply or request that the set calls otherwise. A
    /// request type ending in Response is a get of that type, set by the type without the suffix.
    /// </summary>
    private static readonly Dictionary<string, (string Reply, string? Set, (string Reply, string Set)[] Renames)> Gets = new()
    {
        ["DeviceInformation"] = ("DeviceInformation", null, []),
        ["WirelessRFConnectionStatus"] = ("WirelessRFConnectionStatus", null, []),
        ["WirelessRFBatteryInformation"] = ("WirelessRFBatteryInformation", "WirelessRFBatteryConfiguration", []),
        ["DeviceSerialNumberRequest"] = ("DeviceSerialNumberResponse", null, []),
        ["GeneralKeyAssignmentGetTotalDataPagesRequest"] = ("GeneralKeyAssignmentGetTotalDataPagesResponse", null, []),
        ["GeneralKeyAssignmentSettingsInformationRequest"] = ("GeneralKeyAssignmentSettingsInformationResponse", "GeneralKeyAssignmentEvent", [("Layer", "SwitchLayer")]),
        ["LightingEffectControlLEDBrightnessInformationRequest"] = ("LightingEffectControlLEDBrightnessInformationResponse", "LightingEffectControlLEDBrightnessConfiguration", []),
        ["LightingEffectControlPresetModeInformationRequest"] = ("LightingEffectControlPresetModeInformationResponse", "LightingEffectControlPresetModeSetup", [("Info", "Config")]),
        ["MouseSensorLiftCalibrationRequest"] = ("MouseSensorLiftCalibrationResponse", "MouseSensorLiftCalibrationRequest", []),
        ["MouseSensorLiftCalibrationStatusRequest"] = ("MouseSensorLiftCalibrationStatusResponse", "MouseSensorLiftCalibrationRequest", []),
        ["GenericAudioSettingsInformationRequest"] = ("GenericAudioSettingsInformationResponse", "GenericAudioSettingsConfiguration", []),
        ["OnboardEQInformationRequest"] = ("OnboardEQInformationResponse", "OnboardEQConfiguration", []),
        ["AdvancedAudioPromptSoundInformationRequest"] = ("AdvancedAudioPromptSoundInformationResponse", "AdvancedAudioPromptSoundSwitching", []),
        ["WirelessRFDeviceSleepTimeInformationRequest"] = ("WirelessRFDeviceSleepTimeInformationResponse", "WirelessRFDeviceSleepTimeConfiguration", []),
        ["ThreeInOneDongleModeStatusRequest"] = ("ThreeInOneDongleModeStatusResponse", null, []),
        ["GenericGamepadInfoRequest"] = ("GenericGamepadInfoResponse", null, []),
        ["TriggerDeadzoneRequest"] = ("TriggerDeadzoneResponse", "TriggerDeadzoneConfiguration", []),
        ["ThumbstickStatusRequest"] = ("ThumbstickStatusResponse", "ThumbstickConfiguration", []),
        ["ThumbstickCustomizeRequest"] = ("ThumbstickCustomizeResponse", "ThumbstickCustomizeConfiguration", []),
        ["VibrationLevelRequest"] = ("VibrationLevelResponse", "VibrationLevelConfiguration", []),
        ["DPISettingsInformationResponse"] = ("DPISettingsInformationResponse", "DPISettings", []),
        ["SOCDSettingsInformationRequest"] = ("SOCDSettingsInformationResponse", "SOCDSetup", []),
    };

    /// <summary>
    /// The last commands received, in order, by device and command type.
    /// </summary>
    private static readonly Dictionary<(ulong BaseId, string Type), List<Dictionary<string, object?>>> Commands = new();

    /// <summary>
    /// The notifications still to be sent, one a tick, each made as it goes out: the firmware
    /// update statuses, as DeviceManagerViewModel reads them (Updating starts the bar at 0, Queued
    /// carries the progress, Succeeded ends it), and devices coming and going.
    /// </summary>
    private static readonly Queue<Func<byte[]>> Steps = new();

    /// <summary>
    /// The devices that are gone (unpaired, or restarting after an update): left out of the device
    /// list and of the announcements to a new subscriber.
    /// </summary>
    private static readonly HashSet<ulong> Gone = [];

    private static IEnumerable<SimulatedDevice> Present => SimulatedDevices.All.Where(d => !Gone.Contains(d.BaseId));

    private static void Main(string[] args)
    {
        var (server, publisher) = ServiceHost.Ports(args, (6890, 6899), (7890, 7899));
        var connected = Present.Select(d => Connected(d.BaseId));
        ServiceHost.Run("beldatix-srv-communication-hub", server, publisher, Answer, connected, SendStep, 700);
    }

    /// <summary>
    /// Queues the steps of an update for each named device that the summary says has one.
    /// </summary>
    private static void StartFirmwareUpdate(StartFirmwareUpdate request)
    {
        var baseIds = Enumerable.Range(0, request.ClientBaseIdsLength).Select(request.ClientBaseIds).Append(request.MajorBaseId);
        foreach (var device in SimulatedDevices.All.Where(d => baseIds.Contains(d.BaseId)))
        {
            var status = SimulatedDevices.FirmwareStatus(device);
            if (status.GetValueOrDefault("State") is not "UpdateAvalable")
                continue;
            foreach (var (state, progress) in new[] { ("Updating", 0), ("Queued", 25), ("Queued", 50), ("Queued", 75), ("Succeeded", 100) })
            {
                var step = new Dictionary<string, object?>(status) { ["State"] = state, ["Progress"] = progress };
                Steps.Enqueue(() => FirmwareStep(device, step));
            }
            // The flashed device restarts: it leaves, and comes back with its new version.
            Steps.Enqueue(() => Leave(device));
            Steps.Enqueue(() => Arrive(device));
        }
    }

    private static void SendStep(Action<byte[]> publish)
    {
        if (Steps.TryDequeue(out var step))
            publish(step());
    }

    /// <summary>
    /// A firmware update status, kept for the summary; once the update has succeeded the device
    /// runs the new version, which the summary then calls the latest.
    /// </summary>
    private static byte[] FirmwareStep(SimulatedDevice device, Dictionary<string, object?> status)
    {
        device.Settings["DeviceFirmwareUpdateStatus"] = status;
        if (status["State"] is "Succeeded")
        {
            device.Settings["DeviceFirmwareUpdateStatus"] = new(status) { ["State"] = "Latest" };
            device.Information["PrimaryFirmwareVersion"] = Convert.ToInt32(status["LatestVersion"]).ToString("X4");
        }
        return Notify(device.BaseId, Notification.FirmwareUpdateNotification, new() { ["Devices"] = new object[] { status } });
    }

    /// <summary>The device leaves: the device-removed notification.</summary>
    private static byte[] Leave(SimulatedDevice device)
    {
        Gone.Add(device.BaseId);
        return Notify(device.BaseId, Notification.DeviceRemoved, []);
    }

    /// <summary>The device comes (back): the device-connected notification.</summary>
    private static byte[] Arrive(SimulatedDevice device)
    {
        Gone.Remove(device.BaseId);
        return Connected(device.BaseId);
    }

    private static byte[] Answer(byte[] bytes, Action<byte[]> publish)
    {
        var buffer = new ByteBuffer(bytes);
        var message = Message.GetRootAsMessage(buffer);
        var builder = new FlatBufferBuilder(1024);

        if (message.ActionType == Action.AddRequest)
        {
            var request = message.ActionAsAddRequest();
            if (request.RequestDataType == RequestData.StartFirmwareUpdate)
                StartFirmwareUpdate(request.RequestDataAsStartFirmwareUpdate());
            Dictionary<string, object?>? reply = request.RequestDataType switch
            {
                RequestData.DeviceList => new() { ["BaseIds"] = Present.Select(d => d.BaseId).ToArray() },
                RequestData.FirmwareUpdateSummary => new() { ["Devices"] = SimulatedDevices.All.Select(SimulatedDevices.FirmwareStatus).ToArray() },
                RequestData.VirtualDevicesList => new() { ["Response"] = Enumerable.Range(0, request.RequestDataAsVirtualDevicesList().RequestLength)
                    .Select(i => SimulatedDevices.VirtualDevice(request.RequestDataAsVirtualDevicesList().Request(i))).OfType<Dictionary<string, object?>>().ToArray() },
                _ => null,
            };
            if (reply is null)
                return bytes;
            var data = Tables.Build(builder, Table(request.RequestDataType.ToString()), reply);
            AddRequest.StartAddRequest(builder);
            AddRequest.AddRequestData(builder, data);
            AddRequest.AddRequestDataType(builder, request.RequestDataType);
            return Finish(builder, 0, Action.AddRequest, AddRequest.EndAddRequest(builder).Value);
        }

        if (message.ActionType != Action.AddCommand)
            return bytes;

        var baseId = message.BaseId;
        var device = SimulatedDevices.All.FirstOrDefault(d => d.BaseId == baseId);
        if (device is null)
        {
            var error = builder.CreateString($"No device {baseId}.");
            Message.StartMessage(builder);
            Message.AddBaseId(builder, baseId);
            Message.AddErrMessage(builder, error);
            Message.FinishMessageBuffer(builder, Message.EndMessage(builder));
            return builder.SizedByteArray();
        }

        var command = message.ActionAsAddCommand();
        var type = command.CommandDataType.ToString();
        var fields = command.CommandData<Tables.At>() is { } at ? Tables.Read(Tables.Open(Table(type), buffer, at.Position)) : [];
        if (!Commands.TryGetValue((baseId, type), out var received))
            Commands[(baseId, type)] = received = [];
        received.Add(fields);
        if (received.Count > 64)
            received.RemoveAt(0);
        // A key assignment reset of the device (ResetMcu) drops the assignments it was given.
        if (type == "ResetGeneralKeyAssignmentSettings" && fields.GetValueOrDefault("ResetMcu") is true)
            Commands.Remove((baseId, "GeneralKeyAssignmentEvent"));
        // A clear of a slot's pairing (or of all, slot 0) unpairs the devices paired in it, which
        // the receiver reports gone. After a clear all they pair again at once, as ones kept in
        // pairing mode would, and the receiver announces each first connection, a tick apart.
        if (type == "ThreeInOneDongleClearPairingInfoConfiguration" && device.Settings.TryGetValue("ThreeInOneDongleModeStatusResponse", out var mode))
        {
            var slot = Convert.ToInt32(fields.GetValueOrDefault("DeviceId"));
            var clients = ((object[])mode["ClientDeviceInfo"]!).Cast<Dictionary<string, object?>>()
                .Where(c => slot == 0 || Equals(c["ClientDevice"], $"Device{slot}")).Select(c => c["Product"]).ToList();
            foreach (var child in SimulatedDevices.All.Where(d => d.Information["IsThreeInOneChild"] is true && clients.Contains(d.Information["Product"])))
            {
                if (!Gone.Contains(child.BaseId))
                    publish(Leave(child));
                if (slot != 0)
                    continue;
                Steps.Enqueue(() => Arrive(child));
                Steps.Enqueue(() => Notify(baseId, Notification.ThreeInOneDongleConnectionStatusNotification,
                    new() { ["ConnectionType"] = "FirstConnectionViaUniAA", ["Product"] = child.Information["Product"] }));
            }
        }

        var get = Gets.TryGetValue(type, out var known) ? known
            : type.EndsWith("Response") ? (type, type[..^"Response".Length], [])
            : default;
        if (get.Reply is null)
        {
            Console.WriteLine($"hub received for {baseId}: {type} {System.Text.Json.JsonSerializer.Serialize(fields)}");
            return bytes;
        }

        // A get sent as an empty reply table names nothing; a request table names what to match
        // the set on, such as the profile.
        var keys = type == get.Reply ? [] : fields.Where(f => IsScalar(f.Value)).ToList();
        var values = new Dictionary<string, object?>(device.StartingValues(get.Reply));
        foreach (var (name, value) in keys)
            values[name] = value;
        if (get.Set is not null && Commands.TryGetValue((baseId, get.Set), out var sets)
            && sets.LastOrDefault(set => keys.All(k => !set.TryGetValue(get.Renames.FirstOrDefault(r => r.Reply == k.Key).Set ?? k.Key, out var v)
                                                     || Same(v, k.Value))) is { } last)
        {
            foreach (var (name, value) in last)
                values[name] = value;
            foreach (var (reply, set) in get.Renames)
                values[reply] = last.GetValueOrDefault(set);
        }
        var table = Tables.Build(builder, Table(get.Reply), values);
        AddCommand.StartAddCommand(builder);
        AddCommand.AddCommandDataType(builder, Enum.Parse<CommandData>(get.Reply));
        AddCommand.AddCommandData(builder, table);
        return Finish(builder, baseId, Action.AddCommand, AddCommand.EndAddCommand(builder).Value);
    }

    private static Type Table(string name) => typeof(Message).Assembly.GetType("CommunicationHub." + name)!;

    private static bool IsScalar(object? value) => value is IConvertible and not string;

    private static bool Same(object? a, object? b) =>
        IsScalar(a) && IsScalar(b) ? Convert.ToDecimal(a) == Convert.ToDecimal(b) : Equals(a, b);

    /// <summary>
    /// The device-connected notification: its topic (13, the notification, 0), then a Message
    /// naming the device.
    /// </summary>
    private static byte[] Connected(ulong baseId)
    {
        var builder = new FlatBufferBuilder(64);
        IncomingNotification.StartIncomingNotification(builder);
        var notification = IncomingNotification.EndIncomingNotification(builder);
        return [13, (byte)Notification.DeviceAdded, 0, .. Finish(builder, baseId, Action.IncomingNotification, notification.Value)];
    }

    /// <summary>
    /// A notification of the given type about a device, with its fields: its topic (13, the
    /// notification, 0), then a Message naming the device.
    /// </summary>
    private static byte[] Notify(ulong baseId, Notification type, Dictionary<string, object?> fields)
    {
        var builder = new FlatBufferBuilder(256);
        var notification = Tables.Build(builder, typeof(IncomingNotification),
            new Dictionary<string, object?> { ["NotificationType"] = type, ["Notification"] = fields });
        return [13, (byte)type, 0, .. Finish(builder, baseId, Action.IncomingNotification, notification)];
    }

    private static byte[] Finish(FlatBufferBuilder builder, ulong baseId, Action actionType, int action)
    {
        Message.StartMessage(builder);
        Message.AddBaseId(builder, baseId);
        Message.AddAction(builder, action);
        Message.AddActionType(builder, actionType);
        Message.FinishMessageBuffer(builder, Message.EndMessage(builder));
        return builder.SizedByteArray();
    }
}
