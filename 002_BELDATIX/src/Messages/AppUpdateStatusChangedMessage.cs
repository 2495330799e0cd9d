/*
 * Carries the app update status, current version string and progress number together as one named
 * tuple value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using System;

namespace BELDATIX.Messages;

public class AppUpdateStatusChangedMessage(ValueTuple<AppUpdateStatus, string, double> value) : ValueChangedMessage<(AppUpdateStatus status, string currentVersion, double progress)>(value);
