/*
 * Broadcasts a changed driver status value to the recipients of this message.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using BELDATIX.Commons;

namespace BELDATIX.Messages.Services;

public class DriverStatusChangedMessage(DriverStatus value) : ValueChangedMessage<DriverStatus>(value);
