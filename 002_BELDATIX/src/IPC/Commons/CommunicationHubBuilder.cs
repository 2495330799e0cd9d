/*
 * Builds CommunicationHub messages as FlatBuffers byte arrays, with one static factory for each
 * device command or hub request. Each factory creates its own FlatBufferBuilder and writes the
 * payload table from the inside out: vectors, structs and child tables first. It then wraps the
 * payload in an AddCommand or AddRequest union table, wraps that in a Message root, finishes the
 * buffer and copies out the written bytes. Command messages carry the target device's baseId,
 * while the four request builders write no baseId. Key, macro, calibration and SOCD builders share
 * private helpers that turn key objects into SourceKeyCode unions, and no state survives between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunicationHub;
using Google.FlatBuffers;
using BELDATIX.Common.Items;
using BELDATIX.Commons;
using BELDATIX.IPC.Managers;
using Common;
using Avalonia.Media;
using BELDATIX.Models.Storages.Calibration;
using DeviceInformation = CommunicationHub.DeviceInformation;
using Action = CommunicationHub.Action;

namespace BELDATIX.IPC.Commons
{
    /// <summary>
    /// Every member is static and each public method allocates its own builder, so calls never
    /// share a buffer and may run independently of one another.
    /// </summary>
    internal class CommunicationHubBuilder
    {

        /// <summary>
        /// Builds a command that sets LED brightness on device baseId for one profile. The
        /// brightness byte is written unchanged, so any value from 0 to 255 is sent with no
        /// clamping. Callers that leave out profile send 0. The result is a complete, finished
        /// Message that needs no further processing before it is sent.
        /// </summary>
        public static byte[] CreateBrightnessBuffers(
            ulong baseId,
            byte brightness,
            uint profile = 0)
        {
            // The 1024-byte capacity is only a starting size. FlatBufferBuilder grows its backing
            // buffer when a message needs more room, so large payloads such as many frames of LED
            // colours still fit.
            var builder = new FlatBufferBuilder(1024);
            // FlatBuffers allows only one open table at a time. The innermost payload table is
            // therefore started, filled and ended before the AddCommand wrapper is opened, and
            // each outer layer follows the same rule.
            LightingEffectControlLEDBrightnessConfiguration.StartLightingEffectControlLEDBrightnessConfiguration(builder);
            LightingEffectControlLEDBrightnessConfiguration.AddBrightness(builder, brightness);
            LightingEffectControlLEDBrightnessConfiguration.AddProfile(builder, profile);
            // The returned Offset records where the finished payload table sits in the buffer. The
            // wrapper table refers to the payload by this offset rather than holding the payload
            // inline.
            var dataOffset = LightingEffectControlLEDBrightnessConfiguration.EndLightingEffectControlLEDBrightnessConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            // AddCommand holds a union. The CommandData tag tells a reader which table type the
            // data offset points at, so the tag must name the same type as the table that was just
            // ended, or the reader decodes the bytes as the wrong table.
            AddCommand.AddCommandDataType(builder, CommandData.LightingEffectControlLEDBrightnessConfiguration);
            // .Value unwraps the typed Offset to the raw int that a union field stores, because a
            // union slot is untyped until it is paired with its tag.
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            // The baseId addresses the message to one device. The request builders below, which
            // wrap their payload in AddRequest, do not write this field.
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            // Action here is CommunicationHub.Action through the alias at the top, not
            // System.Action. This tag pairs the Action union slot with the AddCommand table added
            // just before it.
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            // Finishing writes the root offset in front of the data, and a finished builder
            // accepts no more objects. Before this call the bytes are not a readable Message.
            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            // GetRootAsMessage reads the finished root back. ToSizedArray then copies only the
            // span from the buffer's current position to its end, not the whole backing array, so
            // the returned length equals the encoded message size.
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;

        }

        /// <summary>
        /// Asks device baseId for the brightness stored under one profile. The payload holds only
        /// that profile number. Here it is a byte, whereas the brightness setter above takes a
        /// uint.
        /// </summary>
        public static byte[] CreateLightingEffectControlLEDBrightnessInformationRequestBuffers(ulong baseId, byte profile)
        {
            var builder = new FlatBufferBuilder(1024);
            LightingEffectControlLEDBrightnessInformationRequest.StartLightingEffectControlLEDBrightnessInformationRequest(builder);
            LightingEffectControlLEDBrightnessInformationRequest.AddProfile(builder, profile);
            var dataOffset = LightingEffectControlLEDBrightnessInformationRequest.EndLightingEffectControlLEDBrightnessInformationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.LightingEffectControlLEDBrightnessInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);
            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;

        }

        /// <summary>
        /// Builds a hub request for the device list. The DeviceList table has no fields, so the
        /// RequestData tag alone says what is asked. The Message gets no baseId, so a reader sees
        /// that field's schema default.
        /// </summary>
        public static byte[] CreateDeviceListBuffers()
        {
            var builder = new FlatBufferBuilder(1024);
            DeviceList.StartDeviceList(builder);
            var dataOffset = DeviceList.EndDeviceList(builder);

            // Requests use AddRequest and the RequestData union, while device commands use
            // AddCommand and CommandData. The two wrappers are not interchangeable, because each
            // one is paired with a different Action tag.
            AddRequest.StartAddRequest(builder);
            // The data offset is added before its type tag. Field order inside a table is free in
            // FlatBuffers, as long as every field is added between Start and End.
            AddRequest.AddRequestData(builder, dataOffset.Value);
            AddRequest.AddRequestDataType(builder, RequestData.DeviceList);
            var request = AddRequest.EndAddRequest(builder);

            Message.StartMessage(builder);
            Message.AddAction(builder, request.Value);
            Message.AddActionType(builder, Action.AddRequest);
            var message = Message.EndMessage(builder);
            Message.FinishMessageBuffer(builder, message);

            var buffer = Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Sends a list of product entries as a VirtualDevicesList request. An empty list gives an
        /// empty vector, which still forms a valid request. A null list fails at ToArray before
        /// anything is built.
        /// </summary>
        public static byte[] CreateVirtualDevicesListBuffers(List<Products> virtualDevices)
        {
            var builder = new FlatBufferBuilder(1024);
            // The vector is written before StartVirtualDevicesList because a vector cannot be
            // created while a table is open. The table then stores only the vector's offset.
            var requestVector = VirtualDevicesList.CreateRequestVector(builder, virtualDevices.ToArray());
            VirtualDevicesList.StartVirtualDevicesList(builder);
            VirtualDevicesList.AddRequest(builder, requestVector);
            var dataOffset = VirtualDevicesList.EndVirtualDevicesList(builder);

            AddRequest.StartAddRequest(builder);
            AddRequest.AddRequestData(builder, dataOffset.Value);
            AddRequest.AddRequestDataType(builder, RequestData.VirtualDevicesList);
            var request = AddRequest.EndAddRequest(builder);

            Message.StartMessage(builder);
            Message.AddAction(builder, request.Value);
            Message.AddActionType(builder, Action.AddRequest);
            var message = Message.EndMessage(builder);
            Message.FinishMessageBuffer(builder, message);

            var buffer = Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Requests a firmware update that names majorBaseId and a set of client base ids. The ids
        /// travel inside the payload, not in Message.BaseId, which this request leaves unset. An
        /// empty clientBaseIds array produces an empty vector.
        /// </summary>
        public static byte[] CreateStartFirmwareUpdateRequestBuffers(ulong majorBaseId, ulong[] clientBaseIds)
        {
            var builder = new FlatBufferBuilder(1024);
            // The client id vector has to exist before StartStartFirmwareUpdate. Moving it after
            // the Start call would try to build a vector inside an open table.
            var clientBaseIdsVectorOffset = StartFirmwareUpdate.CreateClientBaseIdsVector(builder, clientBaseIds);

            StartFirmwareUpdate.StartStartFirmwareUpdate(builder);
            StartFirmwareUpdate.AddMajorBaseId(builder, majorBaseId);
            StartFirmwareUpdate.AddClientBaseIds(builder, clientBaseIdsVectorOffset);
            var dataOffset = StartFirmwareUpdate.EndStartFirmwareUpdate(builder);

            AddRequest.StartAddRequest(builder);
            AddRequest.AddRequestData(builder, dataOffset.Value);
            AddRequest.AddRequestDataType(builder, RequestData.StartFirmwareUpdate);
            var request = AddRequest.EndAddRequest(builder);

            Message.StartMessage(builder);
            Message.AddAction(builder, request.Value);
            Message.AddActionType(builder, Action.AddRequest);
            var message = Message.EndMessage(builder);
            Message.FinishMessageBuffer(builder, message);

            var buffer = Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Requests the firmware update summary. The payload table is empty, so the
        /// FirmwareUpdateSummary tag carries the whole meaning of the request.
        /// </summary>
        public static byte[] CreateFirmwareUpdateSummaryReqeustBuffers()
        {
            var builder = new FlatBufferBuilder(1024);

            FirmwareUpdateSummary.StartFirmwareUpdateSummary(builder);
            var dataOffset = FirmwareUpdateSummary.EndFirmwareUpdateSummary(builder);

            AddRequest.StartAddRequest(builder);
            AddRequest.AddRequestData(builder, dataOffset.Value);
            AddRequest.AddRequestDataType(builder, RequestData.FirmwareUpdateSummary);
            var request = AddRequest.EndAddRequest(builder);

            Message.StartMessage(builder);
            Message.AddAction(builder, request.Value);
            Message.AddActionType(builder, Action.AddRequest);
            var message = Message.EndMessage(builder);
            Message.FinishMessageBuffer(builder, message);

            var buffer = Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Asks device baseId for its device information. DeviceInformation is the CommunicationHub
        /// type chosen through the alias at the top, and its table here has no fields.
        /// </summary>
        public static byte[] CreateDeviceInfoBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            DeviceInformation.StartDeviceInformation(builder);
            var dataOffset = DeviceInformation.EndDeviceInformation(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.DeviceInformation);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Asks device baseId for a number of the kind chosen by deviceNumberType. That enum is the
        /// table's only field, so one builder serves every number type the enum defines.
        /// </summary>
        public static byte[] CreateDeviceSerialNumberRequestBuffers(ulong baseId, DeviceNumberType deviceNumberType)
        {
            var builder = new FlatBufferBuilder(1024);
            DeviceSerialNumberRequest.StartDeviceSerialNumberRequest(builder);
            DeviceSerialNumberRequest.AddDeviceNumberType(builder, deviceNumberType);
            var dataOffset = DeviceSerialNumberRequest.EndDeviceSerialNumberRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.DeviceSerialNumberRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Queries the wireless RF connection status of device baseId. The payload table is empty,
        /// and the WirelessRFConnectionStatus tag identifies the query.
        /// </summary>
        public static byte[] CreateWirelessRFConnectionStatus(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            WirelessRFConnectionStatus.StartWirelessRFConnectionStatus(builder);
            var dataOffset = WirelessRFConnectionStatus.EndWirelessRFConnectionStatus(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.WirelessRFConnectionStatus);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sets the low-battery warning threshold on device baseId. The threshold byte is sent as
        /// given, so any value from 0 to 255 goes out. saveThresholdToDevice is a separate boolean
        /// field in the same table, so both values arrive together in one command.
        /// </summary>
        public static byte[] CreateWirelessRFBatteryConfigurationBuffers(ulong baseId, byte lowBatteryWarningThreshold, bool saveThresholdToDevice)
        {
            var builder = new FlatBufferBuilder(1024);
            WirelessRFBatteryConfiguration.StartWirelessRFBatteryConfiguration(builder);
            WirelessRFBatteryConfiguration.AddLowBatteryWarningThreshold(builder, lowBatteryWarningThreshold);
            WirelessRFBatteryConfiguration.AddSaveThresholdToDevice(builder, saveThresholdToDevice);
            var dataOffset = WirelessRFBatteryConfiguration.EndWirelessRFBatteryConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.WirelessRFBatteryConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Queries wireless battery information from device baseId with an empty payload table.
        /// </summary>
        public static byte[] CreateWirelessRFBatteryInformation(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            WirelessRFBatteryInformation.StartWirelessRFBatteryInformation(builder);
            var dataOffset = WirelessRFBatteryInformation.EndWirelessRFBatteryInformation(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.WirelessRFBatteryInformation);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Resets the general key assignments of one profile, with resetMcu passed as a boolean
        /// field. The same table type is reused, under a different union tag, by
        /// CreateResetMacroKeyAssignmentSettingsBuffers.
        /// </summary>
        public static byte[] CreateResetGeneralKeyAssignmentSettingsBuffers(ulong baseId, uint profile, bool resetMcu)
        {
            var builder = new FlatBufferBuilder(1024);
            ResetGeneralKeyAssignmentSettings.StartResetGeneralKeyAssignmentSettings(builder);
            ResetGeneralKeyAssignmentSettings.AddProfile(builder, profile);
            ResetGeneralKeyAssignmentSettings.AddResetMcu(builder, resetMcu);
            var dataOffset = ResetGeneralKeyAssignmentSettings.EndResetGeneralKeyAssignmentSettings(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ResetGeneralKeyAssignmentSettings);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Encodes one layer's key remapping for a profile. Each storage entry becomes a
        /// DeviceFunctionDefinitionWrapper, and these offsets form the AssignKeys vector. The
        /// wrappers, and then the vector, are built before StartGeneralKeyAssignmentEvent, because
        /// no child object can be created while the event table is open.
        /// </summary>
        public static byte[] CreateGeneralKeyAssignmentBuffers(ulong baseId, uint profile, SwitchLayer layer, System.Collections.ObjectModel.ObservableCollection<BELDATIX.Models.Storages.Keys.FunctionAssignmentStorage> assignments)
        {
            var builder = new FlatBufferBuilder(1024);

            // All source and destination tables for every entry are written here, before any outer
            // table exists. An entry whose origin key yields no SourceKeyCode keeps a default
            // offset in the returned array.
            var devices = ParseDeviceFunctionDefinitionWrappers(builder, assignments);
            // The vector takes the array as is, one element per assignments entry and in the same
            // order, so its length equals assignments.Count.
            var assignKeysVector = GeneralKeyAssignmentEvent.CreateAssignKeysVector(builder, devices);
            GeneralKeyAssignmentEvent.StartGeneralKeyAssignmentEvent(builder);
            GeneralKeyAssignmentEvent.AddProfile(builder, profile);
            // SwitchLayer picks which key layer the assignments belong to. Each call sends one
            // layer, so several layers need several messages.
            GeneralKeyAssignmentEvent.AddSwitchLayer(builder, layer);
            GeneralKeyAssignmentEvent.AddAssignKeys(builder, assignKeysVector);
            var dataOffset = GeneralKeyAssignmentEvent.EndGeneralKeyAssignmentEvent(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GeneralKeyAssignmentEvent);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Asks how many data pages the general key assignment for one profile and layer spans. The
        /// profile is a byte here, while the setter above takes a uint.
        /// </summary>
        public static byte[] CreateGeneralKeyAssignmentGetTotalDataPagesRequestBuffers(ulong baseId, byte profile, SwitchLayer layer)
        {
            var builder = new FlatBufferBuilder(1024);
            GeneralKeyAssignmentGetTotalDataPagesRequest.StartGeneralKeyAssignmentGetTotalDataPagesRequest(builder);
            GeneralKeyAssignmentGetTotalDataPagesRequest.AddProfile(builder, profile);
            GeneralKeyAssignmentGetTotalDataPagesRequest.AddLayer(builder, layer);
            var dataOffset = GeneralKeyAssignmentGetTotalDataPagesRequest.EndGeneralKeyAssignmentGetTotalDataPagesRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GeneralKeyAssignmentGetTotalDataPagesRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Requests the stored general key assignment settings for one profile and layer. The
        /// payload carries only these two selectors.
        /// </summary>
        public static byte[] CreateGeneralKeyAssignmentSettingsInformationRequestBuffers(ulong baseId, byte profile, SwitchLayer layer)
        {
            var builder = new FlatBufferBuilder(1024);
            GeneralKeyAssignmentSettingsInformationRequest.StartGeneralKeyAssignmentSettingsInformationRequest(builder);
            GeneralKeyAssignmentSettingsInformationRequest.AddProfile(builder, profile);
            GeneralKeyAssignmentSettingsInformationRequest.AddLayer(builder, layer);
            var dataOffset = GeneralKeyAssignmentSettingsInformationRequest.EndGeneralKeyAssignmentSettingsInformationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GeneralKeyAssignmentSettingsInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Converts each FunctionAssignmentStorage into a wrapper offset, index for index. The
        /// array is sized to assignments.Count up front. When CreateSourceKeyCodeOffset returns
        /// null, because the origin has no Target or a Target type with no source branch, that slot
        /// is skipped and keeps default(Offset), whose Value is 0. For example, three entries where
        /// the second has a null origin Target fill slots 0 and 2.
        /// </summary>
        private static Offset<DeviceFunctionDefinitionWrapper>[] ParseDeviceFunctionDefinitionWrappers(
           FlatBufferBuilder builder,
           System.Collections.ObjectModel.ObservableCollection <BELDATIX.Models.Storages.Keys.FunctionAssignmentStorage> assignments)
        {
            var wrappers = new Offset<DeviceFunctionDefinitionWrapper>[assignments.Count];

            for (var i = 0; i < assignments.Count; i++)
            {
                // The source key is encoded first because the definition table built next refers
                // to it by offset. It must be complete before that table opens.
                var sourceKeyCode = CreateSourceKeyCodeOffset(builder, assignments[i].OriginUnifiedKey);
                if (sourceKeyCode.HasValue)
                {
                    // The destination key and the disable flag decide which definition table the
                    // helper writes; the source offset goes into whichever table is chosen.
                    wrappers[i] = CreateDeviceFunctionDefinitionWrapperOffset(
                        builder, 
                        sourceKeyCode.Value,
                        assignments[i].AssignUnifiedKey,
                        assignments[i].IsDisable);

                }
            }

            return wrappers;
        }

        /// <summary>
        /// Returns null when the key has no Target. Otherwise it returns whatever
        /// GetSourceCodeOffset yields, which is also null for unsupported types. originalKey itself
        /// must not be null, because its Target is read before any check.
        /// </summary>
        private static Offset<SourceKeyCode>? CreateSourceKeyCodeOffset(
            FlatBufferBuilder builder, 
            BELDATIX.Models.Storages.Keys.KeyStorageUnifiedKey originalKey)
        {
            // default for the nullable return type is null, so callers see HasValue as false and
            // skip the entry.
            if (originalKey.Target == null)
                return default;
            else
                return GetSourceCodeOffset(builder, originalKey.Target);
        }

        /// <summary>
        /// Builds the DeviceFunctionDefinitionWrapper union for one key. A null assignedKey or a
        /// true isDisable takes priority and produces an ExtraDefinition. Otherwise the runtime
        /// type of assignedKey.Target picks one of six definition tables. Each branch ends its
        /// definition table before opening the wrapper, since only one table can be open at a time.
        /// </summary>
        private static Offset<DeviceFunctionDefinitionWrapper> CreateDeviceFunctionDefinitionWrapperOffset(
            FlatBufferBuilder builder, 
            Offset<SourceKeyCode> sourceKeyCodeOffset,
            BELDATIX.Models.Storages.Keys.KeyStorageUnifiedKey assignedKey,
            bool isDisable)
        {
            // Checking isDisable before the type switch means a disabled key is encoded as
            // ExtraDefinition even when it still has a valid destination.
            if (assignedKey == null || isDisable)
            {
                ExtraDefinition.StartExtraDefinition(builder);
                ExtraDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                // default is the default value of the destination field's type. The disabled key
                // therefore still gets a complete ExtraDefinition that carries its source key.
                ExtraDefinition.AddDestinationActionKeyCode(builder, default);
                var extraDefinitionOffset = ExtraDefinition.EndExtraDefinition(builder);

                DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.ExtraDefinition);
                DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, extraDefinitionOffset.Value);
                return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);

            }

            // Type patterns never match null. A non-null assignedKey whose Target is null
            // therefore falls through to the default branch and throws.
            switch (assignedKey.Target)
            {
                case KeyboardKeyCode keyboardDestinationKeyCode:
                    {
                        // The keyboard destination code is a scalar written straight into the
                        // definition. Only the source key needs a separately built offset.
                        KeyboardDefinition.StartKeyboardDefinition(builder);
                        KeyboardDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        KeyboardDefinition.AddDestinationActionKeyCode(builder, keyboardDestinationKeyCode);
                        var keyboardDefinitionOffset = KeyboardDefinition.EndKeyboardDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.KeyboardDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, keyboardDefinitionOffset.Value);
                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
                    }
                case MouseKeyCode mouseKeyCode:
                    {
                        // Mouse button destinations write the button in MouseKeyCode and fix the
                        // destination action to MouseKeyAction.SingleClick. No other action can be
                        // chosen through this path.
                        MouseDefinition.StartMouseDefinition(builder);
                        MouseDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        MouseDefinition.AddMouseKeyCode(builder, mouseKeyCode);
                        MouseDefinition.AddDestinationActionKeyCode(builder, MouseKeyAction.SingleClick);
                        var mouseDefinitionOffset = MouseDefinition.EndMouseDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.MouseDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, mouseDefinitionOffset.Value);
                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
                    }
                case MouseWheelCode mouseWheelCode:
                    {
                        // Wheel destinations write the wheel code in MouseWheelKeyCode and fix the
                        // destination action to MouseKeyAction.Wheel.
                        MouseWheelDefinition.StartMouseWheelDefinition(builder);
                        MouseWheelDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        MouseWheelDefinition.AddMouseWheelKeyCode(builder, mouseWheelCode);
                        MouseWheelDefinition.AddDestinationActionKeyCode(builder, MouseKeyAction.Wheel);
                        var mouseDefinitionOffset = MouseDefinition.EndMouseDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.MouseWheelDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, mouseDefinitionOffset.Value);
                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
                    }
                case ConsumerKeyCode consumerKeyCode:
                    {
                        // ConsumerKeyCode appears only on the destination side.
                        // GetSourceCodeOffset has no branch for it, so a consumer key used as an
                        // origin produces no SourceKeyCode.
                        ConsumerDefinition.StartConsumerDefinition(builder);
                        ConsumerDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        ConsumerDefinition.AddDestinationActionKeyCode(builder, consumerKeyCode);
                        var consumerDefinitionOffset = ConsumerDefinition.EndConsumerDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.ConsumerDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, consumerDefinitionOffset.Value);
                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
                    }
                case MediaDACDestinationKeyCode mediaDACDestinationKeyCode:
                    {
                        // The destination uses MediaDACDestinationKeyCode, a different type from
                        // the MediaDACSourceKeyCode that GetSourceCodeOffset accepts for origins.
                        MediaDACDefinition.StartMediaDACDefinition(builder);
                        MediaDACDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        MediaDACDefinition.AddDestinationActionKeyCode(builder, mediaDACDestinationKeyCode);
                        var mediaDACDefinitionOffset = MediaDACDefinition.EndMediaDACDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.MediaDACDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, mediaDACDefinitionOffset.Value);
                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);

                    }
                case GamePadDestinationKeyCode gamePadDestinationKeyCode:
                    {
                        // As with media keys, gamepad destinations take GamePadDestinationKeyCode,
                        // while origins take GamePadSourceKeyCode.
                        GamePadDefinition.StartGamePadDefinition(builder);
                        GamePadDefinition.AddSourceKey(builder, sourceKeyCodeOffset);
                        GamePadDefinition.AddDestinationActionKeyCode(builder, gamePadDestinationKeyCode);
                        var gamePadDefinitionOffset = GamePadDefinition.EndGamePadDefinition(builder);

                        DeviceFunctionDefinitionWrapper.StartDeviceFunctionDefinitionWrapper(builder);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinitionType(builder, DeviceFunctionDefinition.GamePadDefinition);
                        DeviceFunctionDefinitionWrapper.AddDeviceFunctionDefinition(builder, gamePadDefinitionOffset.Value);

                        return DeviceFunctionDefinitionWrapper.EndDeviceFunctionDefinitionWrapper(builder);
                    }

                default:
                    // Any other Target type stops the whole build with an ArgumentException. The
                    // exception leaves the public builder that called this helper, so no bytes are
                    // returned for that message.
                    throw new ArgumentException($"Type : {assignedKey.Target} not implemented CreateDeviceFunctionDefinitionWrapperOffset");
            }
        }

        /// <summary>
        /// Encodes a key object as a SourceKeyCode union. The code goes into a one-field wrapper
        /// table, then SourceKeyCode records that table's offset with the matching
        /// SourceKeyCodeUnion tag. Five types are handled; any other object, including null,
        /// returns null instead of throwing.
        /// </summary>
        private static Offset<SourceKeyCode>? GetSourceCodeOffset(FlatBufferBuilder builder, object target)
        {
            switch (target)
            {
                case KeyboardKeyCode keyboardKeyCode:
                   
                    // Wrapping the enum code in its own table gives the union an offset to point
                    // at. The wrapper must be ended before SourceKeyCode is started.
                    KeyboardKeyCodeWrapper.StartKeyboardKeyCodeWrapper(builder);
                    KeyboardKeyCodeWrapper.AddKeyCode(builder, keyboardKeyCode);
                    var wrapperOffset = KeyboardKeyCodeWrapper.EndKeyboardKeyCodeWrapper(builder);

                    SourceKeyCode.StartSourceKeyCode(builder);
                    // The union tag has to name the same wrapper type that was just ended.
                    // Otherwise a reader interprets the wrapper's bytes as another key kind.
                    SourceKeyCode.AddKeyCodeType(builder, SourceKeyCodeUnion.KeyboardKeyCodeWrapper);
                    SourceKeyCode.AddKeyCode(builder, wrapperOffset.Value);
                    return SourceKeyCode.EndSourceKeyCode(builder);

                case MouseKeyCode mouseKeyCode:
                   
                    MouseKeyCodeWrapper.StartMouseKeyCodeWrapper(builder);
                    MouseKeyCodeWrapper.AddKeyCode(builder, mouseKeyCode);
                    var mouseKeyCodeWrapperOffset = MouseKeyCodeWrapper.EndMouseKeyCodeWrapper(builder);

                    SourceKeyCode.StartSourceKeyCode(builder);
                    SourceKeyCode.AddKeyCodeType(builder, SourceKeyCodeUnion.MouseKeyCodeWrapper);
                    SourceKeyCode.AddKeyCode(builder, mouseKeyCodeWrapperOffset.Value);
                    return SourceKeyCode.EndSourceKeyCode(builder);

                case MouseWheelCode mouseWheelCode:

                    MouseWheelCodeWrapper.StartMouseWheelCodeWrapper(builder);
                    MouseWheelCodeWrapper.AddKeyCode(builder, mouseWheelCode);
                    var mouseWheelCodeWrapperOffset = MouseWheelCodeWrapper.EndMouseWheelCodeWrapper(builder);

                    SourceKeyCode.StartSourceKeyCode(builder);
                    SourceKeyCode.AddKeyCodeType(builder, SourceKeyCodeUnion.MouseWheelCodeWrapper);
                    SourceKeyCode.AddKeyCode(builder, mouseWheelCodeWrapperOffset.Value);
                    return SourceKeyCode.EndSourceKeyCode(builder);

                // This branch matches MediaDACSourceKeyCode only. A destination-side media code
                // object reaching this switch falls to the default branch and returns null.
                case MediaDACSourceKeyCode mediaDACKeyCode:

                    MediaDACKeyCodeWrapper.StartMediaDACKeyCodeWrapper(builder);
                    MediaDACKeyCodeWrapper.AddKeyCode(builder, mediaDACKeyCode);
                    var mediaDACKeyCodeWrapper = MediaDACKeyCodeWrapper.EndMediaDACKeyCodeWrapper(builder);

                    SourceKeyCode.StartSourceKeyCode(builder);
                    SourceKeyCode.AddKeyCodeType(builder, SourceKeyCodeUnion.MediaDACKeyCodeWrapper);
                    SourceKeyCode.AddKeyCode(builder, mediaDACKeyCodeWrapper.Value);
                    return SourceKeyCode.EndSourceKeyCode(builder);

                case GamePadSourceKeyCode gamePadKeyCode:

                    GamePadKeyCodeWrapper.StartGamePadKeyCodeWrapper(builder);
                    GamePadKeyCodeWrapper.AddKeyCode(builder, gamePadKeyCode);
                    var gamePadKeyCodeWrapper = GamePadKeyCodeWrapper.EndGamePadKeyCodeWrapper(builder);

                    SourceKeyCode.StartSourceKeyCode(builder);
                    SourceKeyCode.AddKeyCodeType(builder, SourceKeyCodeUnion.GamePadKeyCodeWrapper);
                    SourceKeyCode.AddKeyCode(builder, gamePadKeyCodeWrapper.Value);
                    return SourceKeyCode.EndSourceKeyCode(builder);

                default:
                    // Returning null lets the list builders skip keys they cannot encode. In
                    // contrast, CreateDeviceFunctionDefinitionWrapperOffset throws for an unknown
                    // destination type.
                    return null;
            }


        }

        /// <summary>
        /// Resets macro key assignments for one profile. It reuses the
        /// ResetGeneralKeyAssignmentSettings table through its generated Create helper, which
        /// starts, fills and ends the table in one call. The ResetMacroKeyAssignmentSettings tag is
        /// what tells this reset apart from the general one.
        /// </summary>
        public static byte[] CreateResetMacroKeyAssignmentSettingsBuffers(ulong baseId, uint profile, bool resetMcu)
        {
            var builder = new FlatBufferBuilder(1024);
            var dataOffset = ResetGeneralKeyAssignmentSettings.CreateResetGeneralKeyAssignmentSettings(builder, profile, resetMcu);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ResetMacroKeyAssignmentSettings);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            // The shared tail adds the Message root for baseId, finishes the buffer and returns
            // the copied bytes.
            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sends the macros assigned on one layer of a profile. A single MacroLayerAssignment goes
        /// into a one-element assignments vector, so each call covers exactly one layer. Generated
        /// Create helpers keep the inner-first order without explicit Start and End calls.
        /// </summary>
        public static byte[] CreateMacroSetupBuffers(ulong baseId, uint profile, SwitchLayer layer, System.Collections.ObjectModel.ObservableCollection<BELDATIX.Models.Storages.Keys.FunctionAssignmentStorage> storages)
        {
            var builder = new FlatBufferBuilder(1024);

            var layerAssignment = CreateMacroLayerAssignmentOffset(builder, layer, storages);
            // The array literal has exactly one element, so the receiver sees an assignments
            // vector of length 1.
            var offsets = new[] { layerAssignment };
            var assignmentsVector = MacroSetup.CreateAssignmentsVector(builder, offsets);
            var dataOffset = MacroSetup.CreateMacroSetup(builder, profile, assignmentsVector);
            // CreateAddCommand writes the union tag and the payload offset in one call, which
            // gives the same AddCommand table that the explicit Start, Add and End sequence
            // elsewhere produces.
            var commandOffset = AddCommand.CreateAddCommand(builder, CommandData.MacroSetup, dataOffset.Value);


            return CreateAddCommandMessageBuffers(builder, baseId, commandOffset.Value);
        }

        /// <summary>
        /// Builds one MacroLayerAssignment for the given layer, with one definition slot per
        /// storage. A slot is filled only when the storage has a macro config with an action list
        /// and its origin key encodes to a SourceKeyCode. Other slots keep default(Offset).
        /// Example: configs [A, null, B], where B's origin has no Target, fill slot 0 only.
        /// </summary>
        private static Offset<MacroLayerAssignment> CreateMacroLayerAssignmentOffset(
            FlatBufferBuilder builder, 
            SwitchLayer layer, 
            System.Collections.ObjectModel.ObservableCollection<BELDATIX.Models.Storages.Keys.FunctionAssignmentStorage> storages)
        {
            var definitionOffsets = new Offset<MacroDefinition>[storages.Count];

            for (var i = 0; i < storages.Count; i++)
            {
                var config = storages[i].AssignedMacroConfig;
                // A missing config or a missing action list skips the storage entirely, including
                // its origin key.
                if (config != null && config.Actions != null)
                {
                    // Actions are encoded in list order, one slot per action. An action whose Key
                    // yields no SourceKeyCode leaves its slot at the default offset, while the
                    // other actions are still written.
                    var actions = new Offset<MacroAction>[config.Actions.Count];
                    for (var j = 0; j < config.Actions.Count; j++)
                    {
                        var action = config.Actions[j];
                        var key = CreateSourceKeyCodeOffset(builder, action.Key);
                        if (key.HasValue)
                        {
                            // Each MacroAction stores its key offset, DelayTime and PressAction.
                            // The Create helper is allowed here because CreateSourceKeyCodeOffset
                            // already ended the key tables.
                            actions[j] = MacroAction.CreateMacroAction(builder, key.Value, action.DelayTime, action.PressAction);
                        }
                    }


                    // The actions vector is written before the origin key and the definition. Any
                    // order works for those two, as long as both are finished before
                    // CreateMacroDefinition references them.
                    var macroActionsVector = MacroDefinition.CreateMacroActionsVector(builder, actions);

                    var sourceCodeOffset = CreateSourceKeyCodeOffset(builder, storages[i].OriginUnifiedKey);

                    if (sourceCodeOffset.HasValue)
                    {
                        // GroupId, MacroPlayAction and RepeatTime come from the stored config. The
                        // trigger action is fixed at SourceKeyTriggerAction.SinglePress for every
                        // macro.
                        definitionOffsets[i] = MacroDefinition.CreateMacroDefinition(
                            builder,
                            config.GroupId,
                            sourceCodeOffset.Value,
                            macroActionsVector,
                            config.MacroPlayAction,
                            config.RepeatTime,
                            SourceKeyTriggerAction.SinglePress);
                    }
                }
            }

            // The definitions vector keeps storage order and length, so its index i matches
            // storages[i].
            var macrosVector = MacroLayerAssignment.CreateMacroDefinitionsVector(builder, definitionOffsets);
            return MacroLayerAssignment.CreateMacroLayerAssignment(builder, layer, macrosVector);
        }

        /// <summary>
        /// Encodes the mouse DPI stages and polling rate for one profile. Each item becomes a
        /// DpiLevel table holding an enable flag, an index, a resolution and an inline colour. The
        /// levels form a vector that must be finished before DPISettings is opened.
        /// </summary>
        public static byte[] CreateDPISettingsBuffers(ulong baseId, UniversalPollingRate pollingRate, System.Collections.ObjectModel.ObservableCollection<ISensorRadioButtonsItem> dpiLevelItems, int currentDpiIndex, uint profile = 0)
        {
            var builder = new FlatBufferBuilder(1024);
            var dpiLevelOffsets = new Offset<DpiLevel>[dpiLevelItems.Count];
            var dpiLevelCount= 0;
            foreach (var item in dpiLevelItems)
            {
                DpiLevel.StartDpiLevel(builder);
                DpiLevel.AddEnable(builder, item.IsEnabled);
                // The -1 shifts the item's index down by one, so Index 1 is sent as 0 and Index 5
                // as 4. In an unchecked context an Index of 0 would wrap around to 255.
                DpiLevel.AddIndex(builder, (byte)(item.Index - 1));
                // The resolution is narrowed to ushort, so it must fit in 0 to 65535. For example,
                // X = 1600 is sent as 1600.
                DpiLevel.AddResolution(builder, (ushort)item.X);

                // Color is a struct stored inline in the table, so CreateColor must run while
                // DpiLevel is open and directly before AddColor, unlike child tables. Items that
                // are not SensorLevelItem are sent as black (0, 0, 0).
                var colorOffset = item is SensorLevelItem sensorLevelItem
                    ? global::Common.Color.CreateColor(builder, sensorLevelItem.Color.R, sensorLevelItem.Color.G, sensorLevelItem.Color.B)
                    : global::Common.Color.CreateColor(builder, 0, 0, 0);
                DpiLevel.AddColor(builder, colorOffset);

                var dpiLevelOffset = DpiLevel.EndDpiLevel(builder);
                // dpiLevelCount follows the foreach position. Because the array is sized to
                // dpiLevelItems.Count, every slot is filled in collection order.
                dpiLevelOffsets[dpiLevelCount] = dpiLevelOffset;
                dpiLevelCount++;
            }
            var dpiLevelsVector = DPISettings.CreateDpiLevelsVector(builder, dpiLevelOffsets);

            DPISettings.StartDPISettings(builder);
            DPISettings.AddProfile(builder, profile);
            DPISettings.AddPollingRate(builder, pollingRate);
            // currentDpiIndex is narrowed to byte and sent without the -1 shift applied to the
            // per-level Index. A caller passing 2 therefore sends 2.
            DPISettings.AddCurrentDpiIndex(builder, (byte)currentDpiIndex);
            DPISettings.AddDpiLevels(builder, dpiLevelsVector);
            var dpiSettingsOffset = DPISettings.EndDPISettings(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.DPISettings);
            AddCommand.AddCommandData(builder, dpiSettingsOffset.Value);
            var commandOffset = AddCommand.EndAddCommand(builder);
            return CreateAddCommandMessageBuffers(builder, baseId, commandOffset.Value);
        }

        /// <summary>
        /// Sets the extra sensor options of one profile: angle snap, angle tune, lift distance and
        /// motion sync. Every field is a scalar or an enum, so the table is filled directly, with
        /// nothing built beforehand.
        /// </summary>
        public static byte[] CreateSensorAdditionalCustomizationBuffers(ulong baseId, bool angleSnapEnable, SensorAngleTuneConfig angleTuneConfig, bool angleTuneEnable, SensorLiftDistanceConfig liftDistanceConfig, bool motionSyncEnable, uint profile = 0)
        {
            var builder = new FlatBufferBuilder(1024);

            SensorAdditionalCustomization.StartSensorAdditionalCustomization(builder);
            SensorAdditionalCustomization.AddProfile(builder, profile);
            SensorAdditionalCustomization.AddAngleSnapEnable(builder, angleSnapEnable);
            SensorAdditionalCustomization.AddAngleTuneConfig(builder, angleTuneConfig);
            SensorAdditionalCustomization.AddAngleTuneEnable(builder, angleTuneEnable);
            SensorAdditionalCustomization.AddLiftDistanceConfig(builder, liftDistanceConfig);
            SensorAdditionalCustomization.AddMotionSyncEnable(builder, motionSyncEnable);
            var sensorAdditionalCustomization = SensorAdditionalCustomization.EndSensorAdditionalCustomization(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.SensorAdditionalCustomization);
            AddCommand.AddCommandData(builder, sensorAdditionalCustomization.Value);
            var commandOffset = AddCommand.EndAddCommand(builder);
            return CreateAddCommandMessageBuffers(builder, baseId, commandOffset.Value);
        }

        /// <summary>
        /// Sends one lift-calibration command for a profile with the given procedure state and a
        /// raw parameter byte. Profile is a uint here, while the status request below takes a byte.
        /// </summary>
        public static byte[] CreateMouseSensorLiftCalibrationRequestBuffers(ulong baseId, uint profile, MouseSensorLiftCalibrationProcedureSettingState state, byte liftCalibrationParameter)
        {
            var builder = new FlatBufferBuilder(1024);

            MouseSensorLiftCalibrationRequest.StartMouseSensorLiftCalibrationRequest(builder);
            MouseSensorLiftCalibrationRequest.AddProfile(builder, profile);
            MouseSensorLiftCalibrationRequest.AddState(builder, state);
            MouseSensorLiftCalibrationRequest.AddLiftCalibrationParameter(builder, liftCalibrationParameter);
            var mouseSensorLiftCalibrationRequest = MouseSensorLiftCalibrationRequest.EndMouseSensorLiftCalibrationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.MouseSensorLiftCalibrationRequest);
            AddCommand.AddCommandData(builder, mouseSensorLiftCalibrationRequest.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();


            return buffer;
        }

        /// <summary>
        /// Asks for the lift-calibration status of one profile. The profile byte is the only field
        /// in the payload.
        /// </summary>
        public static byte[] CreateMouseSensorLiftCalibrationStatusRequestBuffers(ulong baseId, byte profile)
        {
            var builder = new FlatBufferBuilder(1024);
            MouseSensorLiftCalibrationStatusRequest.StartMouseSensorLiftCalibrationStatusRequest(builder);
            MouseSensorLiftCalibrationStatusRequest.AddProfile(builder, profile);
            var dataOffset = MouseSensorLiftCalibrationStatusRequest.EndMouseSensorLiftCalibrationStatusRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.MouseSensorLiftCalibrationStatusRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sets the audio input level on device baseId. The level byte is sent without range
        /// checks, so anything from 0 to 255 goes out.
        /// </summary>
        public static byte[] CreateSetAudioInputLevelBuffers(ulong baseId, byte level)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputLevel.StartAudioInputLevel(builder);
            AudioInputLevel.AddLevel(builder, level);
            var dataOffset = AudioInputLevel.EndAudioInputLevel(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputLevel);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Reads the input level back. The message carries an empty AudioInputLevelResponse table
        /// under the matching tag, so the tag alone identifies the query. The audio Get builders
        /// below follow the same shape: each sends the empty Response table of the value it reads.
        /// </summary>
        public static byte[] CreateGetAudioInputLevelBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputLevelResponse.StartAudioInputLevelResponse(builder);
            var dataOffset = AudioInputLevelResponse.EndAudioInputLevelResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputLevelResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the audio input mute state with an empty AudioInputMuteStatusResponse payload.
        /// </summary>
        public static byte[] CreateGetAudioInputMuteStatusBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMuteStatusResponse.StartAudioInputMuteStatusResponse(builder);
            var dataOffset = AudioInputMuteStatusResponse.EndAudioInputMuteStatusResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMuteStatusResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the input mute flag; true sends IsMuted as true.
        /// </summary>
        public static byte[] CreateSetAudioInputMuteStatusBuffers(ulong baseId, bool muted)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMuteStatus.StartAudioInputMuteStatus(builder);
            AudioInputMuteStatus.AddIsMuted(builder, muted);
            var dataOffset = AudioInputMuteStatus.EndAudioInputMuteStatus(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMuteStatus);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries whether the mute lighting is reversed, using an empty Response table as the
        /// payload.
        /// </summary>
        public static byte[] CreateGetAudioInputMuteLightingReversedBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMuteLightingReversedResponse.StartAudioInputMuteLightingReversedResponse(builder);
            var dataOffset = AudioInputMuteLightingReversedResponse.EndAudioInputMuteLightingReversedResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMuteLightingReversedResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the reversed mute-lighting flag. The single boolean is the whole payload.
        /// </summary>
        public static byte[] CreateSetAudioInputMuteLightingReversedBuffers(ulong baseId, bool reversed)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMuteLightingReversed.StartAudioInputMuteLightingReversed(builder);
            AudioInputMuteLightingReversed.AddIsReversed(builder, reversed);
            var dataOffset = AudioInputMuteLightingReversed.EndAudioInputMuteLightingReversed(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMuteLightingReversed);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the input polar pattern. The PolarPattern enum value is written unchanged.
        /// </summary>
        public static byte[] CreateSetAudioInputPolarPatternBuffers(ulong baseId, PolarPattern pattern)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputPolarPattern.StartAudioInputPolarPattern(builder);
            AudioInputPolarPattern.AddPattern(builder, pattern);
            var dataOffset = AudioInputPolarPattern.EndAudioInputPolarPattern(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputPolarPattern);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the current polar pattern with an empty Response table.
        /// </summary>
        public static byte[] CreateGetAudioInputPolarPatternBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputPolarPatternResponse.StartAudioInputPolarPatternResponse(builder);
            var dataOffset = AudioInputPolarPatternResponse.EndAudioInputPolarPatternResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputPolarPatternResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries both global input filters at once, since one Response table covers the high-pass
        /// and low-pass states together.
        /// </summary>
        public static byte[] CreateGetAudioInputGlobalFiltersBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputGlobalFiltersResponse.StartAudioInputGlobalFiltersResponse(builder);
            var dataOffset = AudioInputGlobalFiltersResponse.EndAudioInputGlobalFiltersResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputGlobalFiltersResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Both filter flags share one table, so every call sets both. To change one filter, a
        /// caller has to pass the current state of the other, or that filter is sent as false.
        /// </summary>
        public static byte[] CreateSetAudioInputGlobalFiltersBuffers(ulong baseId, bool highPassEnabled, bool lowPassEnabled)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputGlobalFilters.StartAudioInputGlobalFilters(builder);
            AudioInputGlobalFilters.AddHighPassEnabled(builder, highPassEnabled);
            AudioInputGlobalFilters.AddLowPassEnabled(builder, lowPassEnabled);
            var dataOffset = AudioInputGlobalFilters.EndAudioInputGlobalFilters(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputGlobalFilters);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Selects the active input EQ preset by index. The byte is sent as given, with no check
        /// against the number of presets.
        /// </summary>
        public static byte[] CreateSetAudioInputEQInformationBuffers(ulong baseId, byte activePreset)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputEQInformation.StartAudioInputEQInformation(builder);
            AudioInputEQInformation.AddActivePreset(builder, activePreset);
            var dataOffset = AudioInputEQInformation.EndAudioInputEQInformation(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputEQInformation);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the input EQ information with an empty Response payload.
        /// </summary>
        public static byte[] CreateGetAudioInputEQInformationBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputEQInformationResponse.StartAudioInputEQInformationResponse(builder);
            var dataOffset = AudioInputEQInformationResponse.EndAudioInputEQInformationResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputEQInformationResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Turns input monitoring on or off with a single boolean field.
        /// </summary>
        public static byte[] CreateSetAudioInputMonitoringStatusBuffers(ulong baseId, bool isEnabled)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringStatus.StartAudioInputMonitoringStatus(builder);
            AudioInputMonitoringStatus.AddIsEnabled(builder, isEnabled);
            var dataOffset = AudioInputMonitoringStatus.EndAudioInputMonitoringStatus(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringStatus);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the monitoring on/off state.
        /// </summary>
        public static byte[] CreateGetAudioInputMonitoringStatusBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringStatusResponse.StartAudioInputMonitoringStatusResponse(builder);
            var dataOffset = AudioInputMonitoringStatusResponse.EndAudioInputMonitoringStatusResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringStatusResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the monitoring level as a raw byte from 0 to 255.
        /// </summary>
        public static byte[] CreateSetAudioInputMonitoringLevelBuffers(ulong baseId, byte level)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringLevel.StartAudioInputMonitoringLevel(builder);
            AudioInputMonitoringLevel.AddLevel(builder, level);
            var dataOffset = AudioInputMonitoringLevel.EndAudioInputMonitoringLevel(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringLevel);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the monitoring level.
        /// </summary>
        public static byte[] CreateGetAudioInputMonitoringLevelBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringLevelResponse.StartAudioInputMonitoringLevelResponse(builder);
            var dataOffset = AudioInputMonitoringLevelResponse.EndAudioInputMonitoringLevelResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringLevelResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Enables or disables monitoring balance. The level has its own separate command below.
        /// </summary>
        public static byte[] CreateSetAudioInputMonitoringBalanceStatusBuffers(ulong baseId, bool isEnabled)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringBalanceStatus.StartAudioInputMonitoringBalanceStatus(builder);
            AudioInputMonitoringBalanceStatus.AddIsEnabled(builder, isEnabled);
            var dataOffset = AudioInputMonitoringBalanceStatus.EndAudioInputMonitoringBalanceStatus(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringBalanceStatus);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the monitoring balance on/off state.
        /// </summary>
        public static byte[] CreateGetAudioInputMonitoringBalanceStatusBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringBalanceStatusResponse.StartAudioInputMonitoringBalanceStatusResponse(builder);
            var dataOffset = AudioInputMonitoringBalanceStatusResponse.EndAudioInputMonitoringBalanceStatusResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringBalanceStatusResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the monitoring balance level as a raw byte.
        /// </summary>
        public static byte[] CreateSetAudioInputMonitoringBalanceLevelBuffers(ulong baseId, byte level)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringBalanceLevel.StartAudioInputMonitoringBalanceLevel(builder);
            AudioInputMonitoringBalanceLevel.AddLevel(builder, level);
            var dataOffset = AudioInputMonitoringBalanceLevel.EndAudioInputMonitoringBalanceLevel(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringBalanceLevel);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the monitoring balance level.
        /// </summary>
        public static byte[] CreateGetAudioInputMonitoringBalanceLevelBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioInputMonitoringBalanceLevelResponse.StartAudioInputMonitoringBalanceLevelResponse(builder);
            var dataOffset = AudioInputMonitoringBalanceLevelResponse.EndAudioInputMonitoringBalanceLevelResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioInputMonitoringBalanceLevelResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the audio output level. The builder follows the same shape as the input-level
        /// setter but uses the AudioOutputLevel table and tag.
        /// </summary>
        public static byte[] CreateSetAudioOutputLevelBuffers(ulong baseId, byte level)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputLevel.StartAudioOutputLevel(builder);
            AudioOutputLevel.AddLevel(builder, level);
            var dataOffset = AudioOutputLevel.EndAudioOutputLevel(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputLevel);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the output level with an empty AudioOutputLevelResponse table.
        /// </summary>
        public static byte[] CreateGetAudioOutputLevelBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputLevelResponse.StartAudioOutputLevelResponse(builder);
            var dataOffset = AudioOutputLevelResponse.EndAudioOutputLevelResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputLevelResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the output mute flag; isMuted true means muted.
        /// </summary>
        public static byte[] CreateSetAudioOutputMuteStatusBuffers(ulong baseId, bool isMuted)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputMuteStatus.StartAudioOutputMuteStatus(builder);
            AudioOutputMuteStatus.AddIsMuted(builder, isMuted);
            var dataOffset = AudioOutputMuteStatus.EndAudioOutputMuteStatus(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputMuteStatus);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the output mute state.
        /// </summary>
        public static byte[] CreateGetAudioOutputMuteStatusBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputMuteStatusResponse.StartAudioOutputMuteStatusResponse(builder);
            var dataOffset = AudioOutputMuteStatusResponse.EndAudioOutputMuteStatusResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputMuteStatusResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Selects the active output EQ preset by index, sent as a raw byte.
        /// </summary>
        public static byte[] CreateSetAudioOutputEQInformationBuffers(ulong baseId, byte activePreset)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputEQInformation.StartAudioOutputEQInformation(builder);
            AudioOutputEQInformation.AddActivePreset(builder, activePreset);
            var dataOffset = AudioOutputEQInformation.EndAudioOutputEQInformation(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputEQInformation);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the output EQ information.
        /// </summary>
        public static byte[] CreateGetAudioOutputEQInformationBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputEQInformationResponse.StartAudioOutputEQInformationResponse(builder);
            var dataOffset = AudioOutputEQInformationResponse.EndAudioOutputEQInformationResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputEQInformationResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Sets the chat-mix level as a single byte.
        /// </summary>
        public static byte[] CreateSetAudioOutputChatMixSettingsBuffers(ulong baseId, byte level)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputChatMixSettings.StartAudioOutputChatMixSettings(builder);
            AudioOutputChatMixSettings.AddLevel(builder, level);
            var dataOffset = AudioOutputChatMixSettings.EndAudioOutputChatMixSettings(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputChatMixSettings);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the chat-mix setting.
        /// </summary>
        public static byte[] CreateGetAudioOutputChatMixSettingsBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AudioOutputChatMixSettingsResponse.StartAudioOutputChatMixSettingsResponse(builder);
            var dataOffset = AudioOutputChatMixSettingsResponse.EndAudioOutputChatMixSettingsResponse(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AudioOutputChatMixSettingsResponse);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Converts the equalizer bands into EQBandConfiguration tables and returns their vector
        /// for OnboardEQConfiguration. Frequency is narrowed to ushort, Gain is converted to float,
        /// and the filter type is fixed at Peak. Example: a band at 1000 with gain 3.5 is sent as
        /// frequency 1000, gain 3.5f and Peak.
        /// </summary>
        static VectorOffset CreateEQBandsVector(
            FlatBufferBuilder builder,
            System.Collections.ObjectModel.ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand> bands)
        {
            var i = 0;
            // The offsets array is sized to bands.Count, and i follows the foreach position, so
            // every slot is filled in band order.
            var connectionOffsets = new Offset<EQBandConfiguration>[bands.Count];
            foreach (var band in bands)
            {
                EQBandConfiguration.StartEQBandConfiguration(builder);
                EQBandConfiguration.AddFrequency(builder, (ushort)band.Frequency);
                EQBandConfiguration.AddFilterType(builder, EQFilterType.Peak);
                EQBandConfiguration.AddGainLevelValue(builder, (float)band.Gain);
                connectionOffsets[i] = EQBandConfiguration.EndEQBandConfiguration(builder);
                i++;
            }
            // The vector helper belongs to OnboardEQConfiguration, the table that holds it. The
            // vector is finished here, before the caller opens that table.
            return OnboardEQConfiguration.CreateBandsVector(builder, connectionOffsets);
        }

        /// <summary>
        /// Writes an onboard EQ configuration with its bands. The four nullable settings are added
        /// only when they have a value, and a setting that is left out reads back as its schema
        /// default. withDepop is passed to the builder on every call.
        /// </summary>
        public static byte[] CreateOnboardEQConfiguration(
            ulong baseId,
            byte? saveProfileLow,
            byte? saveProfileHigh,
            EQType? eqType,
            byte? eqIndex,
            System.Collections.ObjectModel.ObservableCollection<BELDATIX.Controls.Composed.Audio.EqualizerBand> bands,
            bool withDepop = false)
        {
            var builder = new FlatBufferBuilder(1024);

            // The bands vector is built first because OnboardEQConfiguration cannot be open while
            // its child objects are created.
            var bandsVector = CreateEQBandsVector(builder, bands);

            OnboardEQConfiguration.StartOnboardEQConfiguration(builder);
            OnboardEQConfiguration.AddBands(builder, bandsVector);
            if (saveProfileLow.HasValue)
            {
                OnboardEQConfiguration.AddSaveProfileLow(builder, saveProfileLow.Value);
            }
            if (saveProfileHigh.HasValue)
            {
                OnboardEQConfiguration.AddSaveProfileHigh(builder, saveProfileHigh.Value);
            }
            if (eqType.HasValue)
            {
                OnboardEQConfiguration.AddEqType(builder, eqType.Value);
            }
            if (eqIndex.HasValue)
            {
                OnboardEQConfiguration.AddEqIndex(builder, eqIndex.Value);
            }
            // FlatBuffers skips a scalar equal to its schema default unless ForceDefaults is set.
            // A default withDepop and an omitted nullable setting therefore look the same to the
            // reader.
            OnboardEQConfiguration.AddWithDepop(builder, withDepop);
            var dataOffset = OnboardEQConfiguration.EndOnboardEQConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.OnboardEQConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Requests the stored EQ for one profile, EQ type and index. Unlike the configuration
        /// builder, all three selectors are required here.
        /// </summary>
        public static byte[] CreateOnboardEQInformationRequestBuffers(ulong baseId, byte desiredProfile, EQType eQType, byte eQIndex)
        {
            var builder = new FlatBufferBuilder(1024);

            OnboardEQInformationRequest.StartOnboardEQInformationRequest(builder);
            OnboardEQInformationRequest.AddDesiredProfile(builder, desiredProfile);
            OnboardEQInformationRequest.AddEqType(builder, eQType);
            OnboardEQInformationRequest.AddEqIndex(builder, eQIndex);
            var dataOffset = OnboardEQInformationRequest.EndOnboardEQInformationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.OnboardEQInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Writes every generic audio setting in a single table. Each parameter has a default, so a
        /// caller that names only some of them sends false, 0 or PolarPattern.Cardioid for the
        /// rest, and nothing in the message marks which values were chosen.
        /// </summary>
        public static byte[] CreateSetGenericAudioSettingsConfigurationBuffers(
            ulong baseId,
            bool microphoneMuted = false,
            byte microphoneLevel = 0,
            PolarPattern microphonePolarPattern = PolarPattern.Cardioid,
            bool highPassEnabled = false,
            bool lowPassEnabled = false,
            bool sidetoneEnabled = false,
            byte sidetoneLevel = 0,
            bool balanceEnabled = false,
            byte balanceLevel = 0,
            byte chatMixLevel = 0,
            bool playbackUnmuted = false,
            byte playbackLevel = 0,
            byte playbackEQIndex = 0,
            byte microphoneEQIndex = 0,
            bool reverseMuteUnmuteLighting = false)
        {
            var builder = new FlatBufferBuilder(1024);
            GenericAudioSettingsConfiguration.StartGenericAudioSettingsConfiguration(builder);
            // The microphone field stores a muted flag, while the playback field stores an unmuted
            // flag. Passing true therefore means muted for the microphone but unmuted for
            // playback.
            GenericAudioSettingsConfiguration.AddMicrophoneStatusMuted(builder, microphoneMuted);
            GenericAudioSettingsConfiguration.AddMicrophoneLevel(builder, microphoneLevel);
            GenericAudioSettingsConfiguration.AddMicrophonePolarPattern(builder, microphonePolarPattern);
            GenericAudioSettingsConfiguration.AddGlobalFilterHighPass(builder, highPassEnabled);
            GenericAudioSettingsConfiguration.AddGlobalFilterLowPass(builder, lowPassEnabled);
            GenericAudioSettingsConfiguration.AddSidetoneStatusEnabled(builder, sidetoneEnabled);
            GenericAudioSettingsConfiguration.AddSidetoneLevel(builder, sidetoneLevel);
            GenericAudioSettingsConfiguration.AddBalanceStatusEnabled(builder, balanceEnabled);
            GenericAudioSettingsConfiguration.AddBalanceLevel(builder, balanceLevel);
            GenericAudioSettingsConfiguration.AddChatMixLevel(builder, chatMixLevel);
            GenericAudioSettingsConfiguration.AddPlaybackStatusUnmuted(builder, playbackUnmuted);
            GenericAudioSettingsConfiguration.AddPlaybackLevel(builder, playbackLevel);
            GenericAudioSettingsConfiguration.AddPlaybackEqIndex(builder, playbackEQIndex);
            GenericAudioSettingsConfiguration.AddMicrophoneEqIndex(builder, microphoneEQIndex);
            GenericAudioSettingsConfiguration.AddReverseMuteUnmuteLightingOn(builder, reverseMuteUnmuteLighting);
            var dataOffset = GenericAudioSettingsConfiguration.EndGenericAudioSettingsConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GenericAudioSettingsConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Requests the full generic audio settings with an empty payload table.
        /// </summary>
        public static byte[] CreateGetGenericAudioSettingsConfigurationBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            GenericAudioSettingsInformationRequest.StartGenericAudioSettingsInformationRequest(builder);
            var dataOffset = GenericAudioSettingsInformationRequest.EndGenericAudioSettingsInformationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GenericAudioSettingsInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Switches the prompt-sound module. The PromptSoundModule enum is the only field in the
        /// payload.
        /// </summary>
        public static byte[] CreateAdvancedAudioPromptSoundSwitching(ulong baseId, PromptSoundModule module)
        {
            var builder = new FlatBufferBuilder(1024);
            AdvancedAudioPromptSoundSwitching.StartAdvancedAudioPromptSoundSwitching(builder);
            AdvancedAudioPromptSoundSwitching.AddModule(builder, module);
            var dataOffset = AdvancedAudioPromptSoundSwitching.EndAdvancedAudioPromptSoundSwitching(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AdvancedAudioPromptSoundSwitching);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Queries the prompt-sound information with an empty request table.
        /// </summary>
        public static byte[] CreateAdvancedAudioPromptSoundInformationRequestBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            AdvancedAudioPromptSoundInformationRequest.StartAdvancedAudioPromptSoundInformationRequest(builder);
            var dataOffset = AdvancedAudioPromptSoundInformationRequest.EndAdvancedAudioPromptSoundInformationRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.AdvancedAudioPromptSoundInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Builds a vector of Color structs for lighting configurations. Structs in a vector are
        /// stored inline, so the vector is opened with StartVector and each colour is written
        /// directly, with no per-item offsets. An element size of 3 with alignment 1 matches
        /// CreateColor writing three byte channels.
        /// </summary>
        private static VectorOffset CreateColorVector(
           FlatBufferBuilder builder,
           List<Avalonia.Media.Color> colors)
        {
            builder.StartVector(3, colors.Count, 1);
            // FlatBuffers builds a vector from its end, so the colours go in last first.
            for (var i = colors.Count - 1; i >= 0; i--)
            {
                global::Common.Color.CreateColor(builder, colors[i].R, colors[i].G, colors[i].B);
            }
            // EndVector closes the vector and returns its offset. An empty colour list gives an
            // empty vector rather than a missing field.
            return builder.EndVector();
        }

        /// <summary>
        /// Sends two entries in one LightingEffectControlPresetModeSetup. The first carries the
        /// preset mode with the trigger mode set to None, and the second carries the trigger mode
        /// with the preset mode set to None. Each entry takes its own duration, direction, colour
        /// type and colours from its LayerConfig.
        /// </summary>
        public static byte[] CreateLightingEffectControlPresetModeConfigurationBuffers(
            ulong baseId,
            uint profile,
            LightingPresetMode presetMode,
            BELDATIX.IPC.Managers.CommunicationHubManager.LayerConfig presetModeConfig,
            LightingPresetTriggerMode triggerMode,
            BELDATIX.IPC.Managers.CommunicationHubManager.LayerConfig triggerConfig)
        {
            var builder = new FlatBufferBuilder(1024);

            // Each colour vector is built just before the entry that uses it. Both vectors and
            // both entry tables are complete before the setup table opens.
            var presetModeColorVector = CreateColorVector(builder, presetModeConfig.Colors);
            // The first Create argument is 1 here and 2 for the trigger entry, so the two entries
            // carry different values in that field.
            var presetModeDefinition = LightingEffectControlPresetModeConfiguration.CreateLightingEffectControlPresetModeConfiguration(
              builder,
              (byte)1,
              presetMode,
              LightingPresetTriggerMode.None,
              presetModeConfig.Duration,
              presetModeConfig.Direction,
              presetModeConfig.ColorType,
              presetModeColorVector);

            var triggerModeColorVector = CreateColorVector(builder, triggerConfig.Colors);
            var triggerModeConfig = LightingEffectControlPresetModeConfiguration.CreateLightingEffectControlPresetModeConfiguration(
               builder,
               (byte)2,
               LightingPresetMode.None,
               triggerMode,
               triggerConfig.Duration,
               triggerConfig.Direction,
               triggerConfig.ColorType,
               triggerModeColorVector);

            // Vector order is the preset entry first and the trigger entry second, matching the
            // values 1 and 2.
            var configArr = new[] { presetModeDefinition, triggerModeConfig };
            var configVector = LightingEffectControlPresetModeSetup.CreateConfigVector(builder, configArr);

            LightingEffectControlPresetModeSetup.StartLightingEffectControlPresetModeSetup(builder);
            LightingEffectControlPresetModeSetup.AddProfile(builder, profile);
            LightingEffectControlPresetModeSetup.AddConfig(builder, configVector);


            var lightingEffectControlPresetModeSetup = LightingEffectControlPresetModeSetup.EndLightingEffectControlPresetModeSetup(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.LightingEffectControlPresetModeSetup);
            AddCommand.AddCommandData(builder, lightingEffectControlPresetModeSetup.Value);
            var addCommand = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, addCommand.Value);

        }

        /// <summary>
        /// Requests the preset-mode lighting configuration of one profile, given as a byte.
        /// </summary>
        public static byte[] CreateLightingEffectControlPresetModeInformationRequestBuffers(ulong baseId, byte profile)
        {
            var builder = new FlatBufferBuilder(1024);
            LightingEffectControlPresetModeInformationRequest.StartLightingEffectControlPresetModeInformationRequest(builder);
            LightingEffectControlPresetModeInformationRequest.AddProfile(builder, profile);
            var dataOffset = LightingEffectControlPresetModeInformationRequest.EndLightingEffectControlPresetModeInformationRequest(builder);


            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.LightingEffectControlPresetModeInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Encodes direct-mode animation frames of per-LED colours. Each (LED, colour) pair becomes
        /// a LedKeyCodeColor table, each frame becomes a PerFrameKeyColors table holding their
        /// vector, and all frames form the FramesData vector. Example: 2 frames of 3 LEDs build 6
        /// LED tables, 2 frame tables and a frames vector of 2. Defaults: profile 1,
        /// ApplicationLighting, speed 0 and the Normal target.
        /// </summary>
        public static byte[] CreateSetFrameLightDataBuffers(
            ulong baseId,
            List<List<(LedKeyCode Code, Avalonia.Media.Color Color)>> frames,
            uint profile = 1,
            LightingStoringScenarios scenarios = LightingStoringScenarios.ApplicationLighting,
            ushort speed = 0,
            FrameLightTarget target = FrameLightTarget.Normal)
        {
            var builder = new FlatBufferBuilder(1024);
            var frameDataOffsets = new Offset<PerFrameKeyColors>[frames.Count];
            var frameDataCount = 0;
            foreach (var frame in frames)
            {
                var colorsOffsets = new Offset<LedKeyCodeColor>[frame.Count];
                var colorsCount = 0;
                // The tuple is deconstructed into Code and Color. Here Color names the tuple
                // element, an Avalonia colour, and not the FlatBuffers struct type.
                foreach (var (Code, Color) in frame)
                {
                    LedKeyCodeColor.StartLedKeyCodeColor(builder);
                    LedKeyCodeColor.AddKeyCode(builder, Code);
                    // CreateColor runs inside AddColor's argument list, after
                    // StartLedKeyCodeColor, because the colour struct must be written inline while
                    // that table is open.
                    LedKeyCodeColor.AddColor(builder, global::Common.Color.CreateColor(builder, Color.R, Color.G, Color.B));
                    colorsOffsets[colorsCount] = LedKeyCodeColor.EndLedKeyCodeColor(builder);
                    colorsCount++;
                }

                // The per-frame vector is finished before StartPerFrameKeyColors. An empty frame
                // gives an empty vector, not an absent field.
                var colorsVector = PerFrameKeyColors.CreatePerFrameVector(builder, colorsOffsets);
                PerFrameKeyColors.StartPerFrameKeyColors(builder);
                PerFrameKeyColors.AddPerFrame(builder, colorsVector);
                // frameDataCount follows the outer loop, so frames keep their list order in the
                // final vector.
                frameDataOffsets[frameDataCount] = PerFrameKeyColors.EndPerFrameKeyColors(builder);
                frameDataCount++;
            }
            // The frames vector is complete before the frame-light data table opens, as the
            // one-open-table rule requires.
            var frameDataVector = LightingEffectControlDirectModeFrameLightData.CreateFramesDataVector(builder, frameDataOffsets);

            LightingEffectControlDirectModeFrameLightData.StartLightingEffectControlDirectModeFrameLightData(builder);
            LightingEffectControlDirectModeFrameLightData.AddProfile(builder, profile);
            LightingEffectControlDirectModeFrameLightData.AddFramesData(builder, frameDataVector);
            LightingEffectControlDirectModeFrameLightData.AddScenarios(builder, scenarios);
            LightingEffectControlDirectModeFrameLightData.AddSpeed(builder, speed);
            LightingEffectControlDirectModeFrameLightData.AddTarget(builder, target);
            var lightingEffectControlDirectModeFrameLightData = LightingEffectControlDirectModeFrameLightData.EndLightingEffectControlDirectModeFrameLightData(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.LightingEffectControlDirectModeFrameLightData);
            AddCommand.AddCommandData(builder, lightingEffectControlDirectModeFrameLightData.Value);
            var addCommand = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, addCommand.Value);

        }

        /// <summary>
        /// Sets the wireless sleep time of one profile. sleepTime is a uint written as given;
        /// nothing here converts its unit.
        /// </summary>
        public static byte[] CreateWirelessRFDeviceSleepTimeConfigurationBuffers(ulong baseId, uint profile, uint sleepTime)
        {
            var builder = new FlatBufferBuilder(1024);
            WirelessRFDeviceSleepTimeConfiguration.StartWirelessRFDeviceSleepTimeConfiguration(builder);
            WirelessRFDeviceSleepTimeConfiguration.AddProfile(builder, profile);
            WirelessRFDeviceSleepTimeConfiguration.AddSleepTime(builder, sleepTime);
            var dataOffset = WirelessRFDeviceSleepTimeConfiguration.EndWirelessRFDeviceSleepTimeConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.WirelessRFDeviceSleepTimeConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Asks for the sleep time stored under one profile.
        /// </summary>
        public static byte[] CreateWirelessRFDeviceSleepTimeInformationRequestBuffers(ulong baseId, uint profile)
        {
            var builder = new FlatBufferBuilder(1024);
            WirelessRFDeviceSleepTimeInformationRequest.StartWirelessRFDeviceSleepTimeInformationRequest(builder);
            WirelessRFDeviceSleepTimeInformationRequest.AddProfile(builder, profile);
            var dataOffset = WirelessRFDeviceSleepTimeInformationRequest.EndWirelessRFDeviceSleepTimeInformationRequest(builder);


            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.WirelessRFDeviceSleepTimeInformationRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Requests a factory reset of device baseId. The payload table is empty, and the
        /// DeviceFactoryReset tag alone carries the request.
        /// </summary>
        public static byte[] CreateDeviceFactoryResetBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);

            DeviceFactoryReset.StartDeviceFactoryReset(builder);
            var dataOffset = DeviceFactoryReset.EndDeviceFactoryReset(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.DeviceFactoryReset);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Resets key press and release settings with profile fixed at 0 and resetMcu fixed at
        /// false; callers cannot choose either. The Message is built inline in the same order
        /// CreateAddCommandMessageBuffers uses, so the bytes match.
        /// </summary>
        public static byte[] CreateResetKeyPressAndRelease(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);

            ResetKeyPressAndRelease.StartResetKeyPressAndRelease(builder);
            ResetKeyPressAndRelease.AddProfile(builder, 0);
            ResetKeyPressAndRelease.AddResetMcu(builder, false);
            var dataOffset = ResetKeyPressAndRelease.EndResetKeyPressAndRelease(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ResetKeyPressAndRelease);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sends actuation and rapid-trigger settings for the given calibration keys, always under
        /// profile 0. Every definition and the definitions vector are written before
        /// KeyPressAndReleaseSetup opens.
        /// </summary>
        public static byte[] CreateKeyPressAndReleaseSetup(ulong baseId, List<CalibrationStorageKey> calibrationKeys)
        {
            var builder = new FlatBufferBuilder(1024);
            // Each usable key becomes one definition table. Keys that cannot be encoded leave
            // default offsets at their positions in the array.
            var definitions = ParseKeyPressAndReleaseDefinition(builder, calibrationKeys);
            var keyPressAndReleaseDefinition = KeyPressAndReleaseSetup.CreateKeyPressAndReleaseDefinitionVector(builder, definitions);
            KeyPressAndReleaseSetup.StartKeyPressAndReleaseSetup(builder);
            KeyPressAndReleaseSetup.AddProfile(builder, 0);
            KeyPressAndReleaseSetup.AddKeyPressAndReleaseDefinition(builder, keyPressAndReleaseDefinition);
            var dataOffset = KeyPressAndReleaseSetup.EndKeyPressAndReleaseSetup(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.KeyPressAndReleaseSetup);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Builds one definition slot per calibration key. A key whose Target yields no
        /// SourceKeyCode keeps default(Offset). ActuationPoint is converted to float, and rapid
        /// trigger is attached only when it is enabled.
        /// </summary>
        private static Offset<KeyPressAndReleaseDefinition>[] ParseKeyPressAndReleaseDefinition(FlatBufferBuilder builder, List<CalibrationStorageKey> applyKeys)
        {
            var definitions = new Offset<KeyPressAndReleaseDefinition>[applyKeys.Count];

            for (var i = 0; i < applyKeys.Count; i++)
            {
                var sourceKeyCode = GetSourceCodeOffset(builder, applyKeys[i].Target);

                if (sourceKeyCode.HasValue)
                {
                    // The rapid-trigger table is created before StartKeyPressAndReleaseDefinition
                    // because it is a child table. Creating it after Start would need a second
                    // open table.
                    var rapidTrigger = GetRapidTriggerOffest(builder, applyKeys[i]);

                    KeyPressAndReleaseDefinition.StartKeyPressAndReleaseDefinition(builder);
                    KeyPressAndReleaseDefinition.AddSourceKeyCode(builder, sourceKeyCode.Value);
                    KeyPressAndReleaseDefinition.AddActuation(builder, (float)applyKeys[i].ActuationPoint);
                    // With rapid trigger disabled, the field is left out, so the definition holds
                    // just the source key and the actuation value.
                    if (rapidTrigger.HasValue)
                        KeyPressAndReleaseDefinition.AddRapidTrigger(builder, rapidTrigger.Value);

                    definitions[i] = KeyPressAndReleaseDefinition.EndKeyPressAndReleaseDefinition(builder);

                }

            }

            return definitions;
        }

        /// <summary>
        /// Returns a RapidTrigger table with the press and release values converted to float when
        /// IsRapidTriggerEnabled is true. Otherwise it returns null, and the caller omits the
        /// field.
        /// </summary>
        private static Offset<RapidTrigger>? GetRapidTriggerOffest(FlatBufferBuilder builder, CalibrationStorageKey calibrationStorageKey)
        {
            if (calibrationStorageKey.IsRapidTriggerEnabled)
            {
                RapidTrigger.StartRapidTrigger(builder);
                RapidTrigger.AddPress(builder, (float)calibrationStorageKey.RapidTriggerPress);
                RapidTrigger.AddRelease(builder, (float)calibrationStorageKey.RapidTriggerRelease);
                return RapidTrigger.EndRapidTrigger(builder);
            }
            else
                return null;
        }

        /// <summary>
        /// Resets SOCD settings with profile 0 and resetMcu false, building the Message inline.
        /// </summary>
        public static byte[] CreateResetSOCD(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);

            ResetSOCD.StartResetSOCD(builder);
            ResetSOCD.AddProfile(builder, 0);
            ResetSOCD.AddResetMcu(builder, false);
            var dataOffset = ResetSOCD.EndResetSOCD(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ResetSOCD);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }

        /// <summary>
        /// Sends SOCD key-pair definitions under profile 0. The definitions are built first, then
        /// collected into a vector, and only after that is SOCDSetup opened.
        /// </summary>
        public static byte[] CreateSOCDSetup(ulong baseId, List<SOCDBindingItem> socdItems)
        {
            var builder = new FlatBufferBuilder(1024);
            var definitions = ParseSOCDDefinition(builder, socdItems);
            var socdDefinition = SOCDSetup.CreateSocdDefinitionVector(builder, definitions);
            SOCDSetup.StartSOCDSetup(builder);
            SOCDSetup.AddProfile(builder, 0);
            SOCDSetup.AddSocdDefinition(builder, socdDefinition);
            var dataOffset = SOCDSetup.EndSOCDSetup(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.SOCDSetup);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Only items with both Key1 and Key2 set are encoded, so the result can be shorter than
        /// socdItems; three items where one lacks Key2 give two slots. Each physical key is
        /// converted to a keyboard code and then to a SourceKeyCode. A pair where either step
        /// yields none keeps its slot at default.
        /// </summary>
        private static Offset<SOCDDefinition>[] ParseSOCDDefinition(FlatBufferBuilder builder, List<SOCDBindingItem> socdItems)
        {
            // The filter runs before the array is sized, so the array length and the indices match
            // the filtered list, not socdItems.
            var item = socdItems.Where(x => x.Key1.HasValue && x.Key2.HasValue).ToList();
            var definitions = new Offset<SOCDDefinition>[item.Count];

            for (var i = 0; i < item.Count; i++)
            {
                // Key1 becomes the first source key and Key2, held in rowCode, becomes the second.
                // Both are encoded before SOCDDefinition opens.
                var code = CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(item[i].Key1.Value);
                var sourceKeyCode = GetSourceCodeOffset(builder, code);

                var rowCode = CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(item[i].Key2.Value);
                var rowKeyCode = GetSourceCodeOffset(builder, rowCode);

                if (sourceKeyCode.HasValue && rowKeyCode.HasValue)
                {
                    SOCDDefinition.StartSOCDDefinition(builder);
                    SOCDDefinition.AddFirstSourceKeyCode(builder, sourceKeyCode.Value);
                    SOCDDefinition.AddSecondSourceKeyCode(builder, rowKeyCode.Value);
                    // The behaviour enum is written for every pair, whichever behaviour it is.
                    SOCDDefinition.AddBehaviour(builder, item[i].Behaviour);
                    // The absolute-priority field is written only for AbsolutePriority. For every
                    // other behaviour it is left out.
                    if (item[i].Behaviour == SOCDBehaviour.AbsolutePriority)
                    {
                        // The first key's SourceKeyCode offset is reused, so Key1 is the key
                        // written as the priority key. FlatBuffers allows one table offset to be
                        // referenced from several fields.
                        SOCDDefinition.AddAbsolutePriorityKeyCodeSetting(builder, sourceKeyCode.Value);
                    }

                    definitions[i] = SOCDDefinition.EndSOCDDefinition(builder);

                }

            }

            return definitions;
        }

        /// <summary>
        /// Requests the three-in-one dongle mode status with an empty payload table.
        /// </summary>
        public static byte[] CreateThreeInOneDongleModeStatusRequest(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);

            ThreeInOneDongleModeStatusRequest.StartThreeInOneDongleModeStatusRequest(builder);
            var dataOffset = ThreeInOneDongleModeStatusRequest.EndThreeInOneDongleModeStatusRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThreeInOneDongleModeStatusRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Clears the pairing information for the device slot given by deviceId, a raw byte.
        /// </summary>
        public static byte[] CreateThreeInOneDongleClearParingInfoConfiguration(ulong baseId, byte deviceId)
        {
            var builder = new FlatBufferBuilder(1024);

            ThreeInOneDongleClearPairingInfoConfiguration.StartThreeInOneDongleClearPairingInfoConfiguration(builder);
            ThreeInOneDongleClearPairingInfoConfiguration.AddDeviceId(builder, deviceId);
            var dataOffset = ThreeInOneDongleClearPairingInfoConfiguration.EndThreeInOneDongleClearPairingInfoConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThreeInOneDongleClearPairingInfoConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            return CreateAddCommandMessageBuffers(builder, baseId, command.Value);
        }

        /// <summary>
        /// Requests generic gamepad information with an empty payload, building the Message inline.
        /// </summary>
        public static byte[] CreateGenericGamepadInfoRequestBuffers(ulong baseId)
        {
            var builder = new FlatBufferBuilder(1024);
            GenericGamepadInfoRequest.StartGenericGamepadInfoRequest(builder);
            var dataOffset = GenericGamepadInfoRequest.EndGenericGamepadInfoRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.GenericGamepadInfoRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sets trigger start and end points for one profile, with both lock levels fixed at
        /// BadzoneLock. leftMin goes to the left start point and leftMax to the left end point, and
        /// the right trigger follows the same pattern. All four bytes are sent as given.
        /// </summary>
        public static byte[] CreateTriggerDeadzoneConfigurationBuffers(ulong baseId, uint profile, byte leftMin, byte leftMax, byte rightMin, byte rightMax)
        {
            var builder = new FlatBufferBuilder(1024);

            TriggerDeadzoneConfiguration.StartTriggerDeadzoneConfiguration(builder);
            TriggerDeadzoneConfiguration.AddProfile(builder, profile);
            TriggerDeadzoneConfiguration.AddLeftTriggerLockLevel(builder, TriggerLockLevel.BadzoneLock);
            TriggerDeadzoneConfiguration.AddRightTriggerLockLevel(builder, TriggerLockLevel.BadzoneLock);
            TriggerDeadzoneConfiguration.AddLeftTriggerStartPoint(builder, leftMin);
            TriggerDeadzoneConfiguration.AddLeftTriggerEndPoint(builder, leftMax);
            TriggerDeadzoneConfiguration.AddRightTriggerStartPoint(builder, rightMin);
            TriggerDeadzoneConfiguration.AddRightTriggerEndPoint(builder, rightMax);
            var dataOffset = TriggerDeadzoneConfiguration.EndTriggerDeadzoneConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.TriggerDeadzoneConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Requests the trigger deadzone settings of one profile.
        /// </summary>
        public static byte[] CreateTriggerDeadzoneResquestBuffers(ulong baseId, uint profile)
        {
            var builder = new FlatBufferBuilder(1024);

            TriggerDeadzoneRequest.StartTriggerDeadzoneRequest(builder);
            TriggerDeadzoneRequest.AddProfile(builder, profile);
            var dataOffset = TriggerDeadzoneRequest.EndTriggerDeadzoneRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.TriggerDeadzoneRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sets the mode, deadzone and outer zone of both thumbsticks in one table, so every call
        /// sends all six values together.
        /// </summary>
        public static byte[] CreateThumbstickConfigurationBuffers(ulong baseId, uint profile, ThumbstickMode leftThumbstickMode, ThumbstickMode rightThumbstickMode, byte leftDeadzone, byte leftOutzone, byte rightDeadzone, byte rightOutzone)
        {
            var builder = new FlatBufferBuilder(1024);

            ThumbstickConfiguration.StartThumbstickConfiguration(builder);
            ThumbstickConfiguration.AddProfile(builder, profile);
            ThumbstickConfiguration.AddLeftThumbstickMode(builder, leftThumbstickMode);
            ThumbstickConfiguration.AddRightThumbstickMode(builder, rightThumbstickMode);
            ThumbstickConfiguration.AddLeftThumbstickDeadzone(builder, leftDeadzone);
            ThumbstickConfiguration.AddLeftThumbstickOuterzone(builder, leftOutzone);
            ThumbstickConfiguration.AddRightThumbstickDeadzone(builder, rightDeadzone);
            ThumbstickConfiguration.AddRightThumbstickOuterzone(builder, rightOutzone);
            var dataOffset = ThumbstickConfiguration.EndThumbstickConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThumbstickConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Requests the thumbstick settings of one profile.
        /// </summary>
        public static byte[] CreateThumbstickStatusRequestBuffers(ulong baseId, uint profile)
        {
            var builder = new FlatBufferBuilder(1024);

            ThumbstickStatusRequest.StartThumbstickStatusRequest(builder);
            ThumbstickStatusRequest.AddProfile(builder, profile);
            var dataOffset = ThumbstickStatusRequest.EndThumbstickStatusRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThumbstickStatusRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sends custom thumbstick values for the stick chosen by thumbstickSelect. customizeValues
        /// goes in as a byte vector created before the table opens. Its length is whatever the
        /// caller passes, since nothing here fixes a count.
        /// </summary>
        public static byte[] CreateThumbstickCustomizeConfigurationBuffers(ulong baseId, uint profile, ThumbstickTarget thumbstickSelect, byte[] customizeValues)
        {
            var builder = new FlatBufferBuilder(1024);

            var customizeValuesOffset = ThumbstickCustomizeConfiguration.CreateCustomizeValuesVector(builder, customizeValues);
            ThumbstickCustomizeConfiguration.StartThumbstickCustomizeConfiguration(builder);
            ThumbstickCustomizeConfiguration.AddProfile(builder, profile);
            ThumbstickCustomizeConfiguration.AddThumbstickSelect(builder, thumbstickSelect);
            ThumbstickCustomizeConfiguration.AddCustomizeValues(builder, customizeValuesOffset);
            var dataOffset = ThumbstickCustomizeConfiguration.EndThumbstickCustomizeConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThumbstickCustomizeConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Requests the custom values of one thumbstick in one profile.
        /// </summary>
        public static byte[] CreateThumbstickCustomizeRequestBuffers(ulong baseId, uint profile, ThumbstickTarget thumbstickSelect)
        {
            var builder = new FlatBufferBuilder(1024);

            ThumbstickCustomizeRequest.StartThumbstickCustomizeRequest(builder);
            ThumbstickCustomizeRequest.AddProfile(builder, profile);
            ThumbstickCustomizeRequest.AddThumbstickSelect(builder, thumbstickSelect);
            var dataOffset = ThumbstickCustomizeRequest.EndThumbstickCustomizeRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.ThumbstickCustomizeRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Sets four vibration motor levels, two triggers and two main motors, as raw bytes for one
        /// profile.
        /// </summary>
        public static byte[] CreateVibrationLevelConfigurationBuffers(ulong baseId, uint profile, byte leftTrigger, byte leftMain, byte rightTrigger, byte rightMain)
        {
            var builder = new FlatBufferBuilder(1024);

            VibrationLevelConfiguration.StartVibrationLevelConfiguration(builder);
            VibrationLevelConfiguration.AddProfile(builder, profile);
            VibrationLevelConfiguration.AddLeftTriggerMotorLevel(builder, leftTrigger);
            VibrationLevelConfiguration.AddLeftMainMotorLevel(builder, leftMain);
            VibrationLevelConfiguration.AddRightTriggerMotorLevel(builder, rightTrigger);
            VibrationLevelConfiguration.AddRightMainMotorLevel(builder, rightMain);
            var dataOffset = VibrationLevelConfiguration.EndVibrationLevelConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.VibrationLevelConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;

        }

        /// <summary>
        /// Requests the vibration levels of one profile.
        /// </summary>
        public static byte[] CreateVibrationLevelRequestBuffers(ulong baseId, uint profile)
        {
            var builder = new FlatBufferBuilder(1024);

            VibrationLevelRequest.StartVibrationLevelRequest(builder);
            VibrationLevelRequest.AddProfile(builder, profile);
            var dataOffset = VibrationLevelRequest.EndVibrationLevelRequest(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.VibrationLevelRequest);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;
        }

        /// <summary>
        /// Enables or disables input notifications on device baseId with a single boolean field.
        /// </summary>
        public static byte[] CreateInputNotificationEnableConfigurationBuffers(ulong baseId, bool enableNotification)
        {
            var builder = new FlatBufferBuilder(1024);

            InputNotificationEnableConfiguration.StartInputNotificationEnableConfiguration(builder);
            InputNotificationEnableConfiguration.AddEnableNotification(builder, enableNotification);
            var dataOffset = InputNotificationEnableConfiguration.EndInputNotificationEnableConfiguration(builder);

            AddCommand.StartAddCommand(builder);
            AddCommand.AddCommandDataType(builder, CommandData.InputNotificationEnableConfiguration);
            AddCommand.AddCommandData(builder, dataOffset.Value);
            var command = AddCommand.EndAddCommand(builder);

            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, command.Value);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();

            return buffer;


        }

        /// <summary>
        /// Shared tail for command builders. It wraps an already ended AddCommand table in a
        /// Message addressed to baseId, then finishes and copies the buffer. Callers must have
        /// closed every table they opened. dataOffset must be the AddCommand offset, not the inner
        /// payload, because it is stored in the Action union tagged AddCommand.
        /// </summary>
        private static byte[] CreateAddCommandMessageBuffers(
            FlatBufferBuilder builder, 
            ulong baseId, 
            int dataOffset)
        {
            CommunicationHub.Message.StartMessage(builder);
            CommunicationHub.Message.AddBaseId(builder, baseId);
            CommunicationHub.Message.AddAction(builder, dataOffset);
            CommunicationHub.Message.AddActionType(builder, Action.AddCommand);
            var message = CommunicationHub.Message.EndMessage(builder);

            // After finishing, the builder accepts no further objects, so this call is the last
            // use of the builder its caller created.
            CommunicationHub.Message.FinishMessageBuffer(builder, message);
            var buffer = CommunicationHub.Message.GetRootAsMessage(builder.DataBuffer).ByteBuffer.ToSizedArray();
            return buffer;
        }


    }
}
