using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.IPC.Managers;
using System;

namespace BELDATIX.Messages.Services;

/// <summary>
/// 메시지 정보를 제공합니다.
/// </summary>
public class ManagerConnectionStateChangedMessage(ValueTuple<IServiceManager, bool> value) : ValueChangedMessage<(IServiceManager serviceManager, bool isConnected)>(value);
