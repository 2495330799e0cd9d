/*
 * Broadcasts one service together with its new status as a single named tuple value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Services;
using System;

namespace BELDATIX.Messages.Services;

public class ServiceStatusChangedMessage(ValueTuple<IService, ServiceStatus> value) : ValueChangedMessage<(IService service, ServiceStatus status)>(value);
