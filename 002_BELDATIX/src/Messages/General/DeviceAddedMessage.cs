using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Devices;
using System;

namespace BELDATIX.Messages.General;

/// <summary>
/// Message indicating device add has completed.
/// Value object is new device, indicator for going to home.
/// </summary>
internal class DeviceAddedMessage(ValueTuple<Device, bool> value) : ValueChangedMessage<(Device Device, bool goToHome)>(value);
