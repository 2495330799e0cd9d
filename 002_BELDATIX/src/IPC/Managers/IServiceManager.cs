/*
 * Adds disposal, a connection flag and toolkit-messenger receipt of service status changes to
 * IService.
 */
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages.Services;
using BELDATIX.Services;
using System;

namespace BELDATIX.IPC.Managers;

public interface IServiceManager : IService, IDisposable, IRecipient<ServiceStatusChangedMessage>
{
    bool IsConnected { get; }
}
