/*
 * Handles notifications pushed by the audio engine and asks the engine over the IPC client for its
 * device endpoints. When a Surround12ChIdleNotice moves to any state other than UserSelected, the
 * 12-channel output flag is cleared and then re-read before the old and new states are broadcast
 * through the weak-reference messenger. Listing endpoints builds a FlatBuffers request, sends it
 * on a worker thread and decodes the reply into a list. That list stays empty on error replies,
 * null replies or exceptions.
 */
using AudioEngine;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Google.FlatBuffers;
using BELDATIX.Devices;
using BELDATIX.IPC.Commons;
using BELDATIX.Messages;
using BELDATIX.Messages.AudioEngine;
using BELDATIX.Messages.Services;
using BELDATIX.Models;
using BELDATIX.Services;
using System.Collections.ObjectModel;
using Message = AudioEngine.Message;

namespace BELDATIX.IPC.Managers
{
	internal partial class AudioEngineManager : ObservableObject, IServiceManager, IRecipient<ServiceStatusChangedMessage>
	{
		private async Task DispatchNotification(AudioEngine.Notification notification)
		{
			if (notification.NotificationType == NotificationType.Surround12ChIdleNotice)
			{
				var msg = notification.Payload<Surround12ChIdleStateChanged>();
				// Payload gives a nullable struct, so a missing or mismatched payload drops the
				// notice without logging or broadcasting.
				if (!msg.HasValue)
					return;
				Serilog.Log.Information("Received Surround12ChIdleNotice: {OldState} -> {NewState}", msg.Value.OldState, msg.Value.NewState);

				// when 12 ch is idle, reset the flag(set to false)
				if (msg.Value.NewState != Surround12ChIdleState.UserSelected)
				{
					// reset the flag
					await SetOutput12ChStateAsync(false);

					// query the later related ui actions
					await GetOutput12ChStateAsync();
				}

				// Sent only after the set and get calls finish, so recipients see the state after
				// the reset; it is sent for every transition, including one into UserSelected.
				WeakReferenceMessenger.Default.Send(new AudioEngineSurround12ChIdleStateChangedMessage((msg.Value.OldState, msg.Value.NewState)));
			}
			else
			{
				Serilog.Log.Warning("Unhandled notification type: {NotificationType}", notification.NotificationType);
			}
		}

		async Task<List<DeviceEndpointInfo>> InternalListAllDeviceEndpoints()
		{
			Serilog.Log.Information($"AudioEngineManager {nameof(InternalListAllDeviceEndpoints)}()");
			List<DeviceEndpointInfo> deviceEndpoints = new();
			try
			{
				// 1024 is only the starting capacity; the builder grows for larger requests.
				FlatBufferBuilder builder = new FlatBufferBuilder(1024);
				byte[] payload = AudioEngineFlatBufferBuilder.CreateListAllDeviceEndpointsPayload(builder);
				// Send is synchronous, so it runs through Task.Run; with ConfigureAwait(false) the
				// decoding continues off the caller's context. A null _ipcClient yields a null
				// buffer and an empty result.
				byte[]? buffer = await Task.Run(() => _ipcClient?.Send(payload)).ConfigureAwait(false);

				if (buffer != null)
				{
					var message = Message.GetRootAsMessage(new ByteBuffer(buffer));
					var response = message.ContentAsResponse();
					switch (response.PayloadType)
					{
						case ResponsePayload.DeviceEndpointList:
							{
                                var listMsg = response.PayloadAsDeviceEndpointList();
                                for (int i = 0; i < listMsg.EndpointsLength; i++)
                                {
                                    var device = listMsg.Endpoints(i);
                                    // Null entries are skipped, so the result can hold fewer items
                                    // than EndpointsLength.
                                    if (device != null)
                                        deviceEndpoints.Add(device.Value);
								}
								break;
							}

						case ResponsePayload.Error:
							{
								var errorMsg = response.PayloadAsError();
                                Serilog.Log.Warning("Failed to list all device endpoints, Error: {ErrorMsg}", errorMsg.Message);
								break;
							}

						default:
							Serilog.Log.Warning("Received incorrect response while ListAllDeviceEndpoints, ResponseType: {ResponseType}", response.PayloadType);
							break;
					}
				}
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "Failed to send ListAllDeviceEndpoints");
			}
            // An empty list means either no endpoints or a failure; callers cannot tell which.
            return deviceEndpoints;
        }

		public static readonly ObservableCollection<string> CHAT_SPATIAL_POSITION_OPTIONS = new ObservableCollection<string>
		{
			    "Height",
			    "Center",
			    "Rear",
			    "Left",
			    "Right",
			    "Side Left",
			    "Side Right",
			    "Rear Left",
			    "Rear Right",
			    "Left Height",
			    "Right Height",
			    "Left Rear Height",
			    "Right Rear Height"
		};
	}
}
