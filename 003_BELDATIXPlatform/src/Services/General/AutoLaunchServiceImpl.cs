/*
 * Reads and writes the current user's launch-at-sign-in registry entries and can watch them for
 * changes. SetAutoLaunch always points the Run value at the running executable and toggles only
 * the first byte of the StartupApproved value, which IsAutoLaunchEnabled reads back.
 * StartMonitoring opens both keys for change notification and starts a background thread. That
 * thread waits on one event per key plus the cancellation handle, recomputes the combined state
 * after each wake-up and sends a message only when the state differs from the last one seen.
 * StopMonitoring cancels the thread, joins it and releases the handles and events.
 */
using System;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Common.Messages.General;
using BELDATIX.Platform.Common;
using Microsoft.Win32;
using Serilog;

namespace BELDATIX.Platform.Services.General;

/// <summary>
/// Launch at sign-in counts as enabled only when the Run entry exists and its StartupApproved entry
/// has a first byte of 0 or 2. The class can also watch both keys and send AutoLaunchChangedMessage when
/// that combined state changes.
/// </summary>
public class AutoLaunchServiceImpl : IAutoLaunchService
{
    private const string RUN_PATH = @"Software\Microsoft\Windows\CurrentVersion\Run";
    private const string STARTUP_APPROVED_PATH = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";
    private const string APP_NAME = "BELDATIX";

    private Thread? _monitoringThread;
    private CancellationTokenSource? _cancellationTokenSource;
    private volatile bool _isMonitoring;
    private nint _runKeyHandle;
    private nint _approvalKeyHandle;
    private AutoResetEvent? _runChangeEvent;
    private AutoResetEvent? _approvalChangeEvent;
    /// <summary>
    /// This holds the last state reported and is seeded by StartMonitoring, so a wake-up that
    /// leaves the combined state unchanged sends nothing.
    /// </summary>
    private bool _lastAutoLaunchState;

    public bool IsAutoLaunchEnabled()
    {
        try
        {
            using RegistryKey? runKey = Registry.CurrentUser.OpenSubKey(RUN_PATH);
            using RegistryKey? approvalKey = Registry.CurrentUser.OpenSubKey(STARTUP_APPROVED_PATH);

            // Any value under the app name counts, whatever its type or content.
            bool hasRunEntry = runKey?.GetValue(APP_NAME) != null;
            // For example, a Run entry plus an approval value starting with 2 gives true. An
            // approval value starting with 1, an empty array, a non-binary value or a missing key
            // gives false.
            bool isApproved = approvalKey?.GetValue(APP_NAME) is byte[] approvalData
                && approvalData.Length > 0
                && (approvalData[0] == 0 || approvalData[0] == 2);

            return hasRunEntry && isApproved;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to read auto-launch status");
            return false;
        }
    }

    public void SetAutoLaunch(bool enabled)
    {
        try
        {
            // A null process path throws into the catch below, so the method only logs and writes
            // neither key.
            string exePath = Environment.ProcessPath
                ?? throw new InvalidOperationException("Application path unavailable.");

            using RegistryKey runKey = Registry.CurrentUser.CreateSubKey(RUN_PATH)!;
            // The Run entry is written even when disabling, because the enabled state is carried
            // only by the approval byte.
            runKey.SetValue(APP_NAME, $"\"{exePath}\" -b");

            using RegistryKey approvalKey = Registry.CurrentUser.CreateSubKey(STARTUP_APPROVED_PATH)!;
            // An existing approval value keeps its other bytes, and otherwise a zeroed 12-byte
            // value is created. Writing 1 to disable makes IsAutoLaunchEnabled report false, since
            // it accepts only 0 or 2.
            var approvalData = approvalKey.GetValue(APP_NAME) as byte[] ?? new byte[12];
            approvalData[0] = (byte)(enabled ? 0 : 1);
            approvalKey.SetValue(APP_NAME, approvalData, RegistryValueKind.Binary);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to set auto-launch status");
        }
    }

    public void StartMonitoring()
    {
        if (_isMonitoring)
            return;

        try
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _runChangeEvent = new AutoResetEvent(false);
            _approvalChangeEvent = new AutoResetEvent(false);

            // These raw handles are opened with notify access only and serve
            // RegNotifyChangeKeyValue, while reading still goes through RegistryKey.
            int runResult = Win32APIs.RegOpenKeyEx(
                Registry.CurrentUser.Handle.DangerousGetHandle(),
                RUN_PATH,
                0,
                (uint)Win32APIs.ACCESS_MASK.KEY_NOTIFY,
                out _runKeyHandle);
            int approvalResult = Win32APIs.RegOpenKeyEx(
                Registry.CurrentUser.Handle.DangerousGetHandle(),
                STARTUP_APPROVED_PATH,
                0,
                (uint)Win32APIs.ACCESS_MASK.KEY_NOTIFY,
                out _approvalKeyHandle);

            // One of the two opens may have succeeded, so DisposeMonitoringResources closes
            // whichever handle is non-zero.
            if (runResult != Win32APIs.ERROR_SUCCESS || approvalResult != Win32APIs.ERROR_SUCCESS)
            {
                Log.Error(
                    "Failed to open auto-launch registry keys. Run={RunResult}, Approval={ApprovalResult}",
                    runResult,
                    approvalResult);
                DisposeMonitoringResources();
                return;
            }

            // The baseline is taken before the thread starts, so the first notification compares
            // against the state at start-up.
            _lastAutoLaunchState = IsAutoLaunchEnabled();
            _isMonitoring = true;
            _monitoringThread = new Thread(MonitorRegistryChanges)
            {
                IsBackground = true,
                Name = "AutoLaunchRegistryMonitor"
            };
            _monitoringThread.Start();
            Log.Information("Started monitoring BELDATIX auto-launch state");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Failed to start auto-launch monitoring");
            _isMonitoring = false;
            DisposeMonitoringResources();
        }
    }

    /// <summary>
    /// Registration is asynchronous: the call returns at once, the event is set when a value
    /// directly in this key changes, and subkeys are not watched.
    /// </summary>
    private static void RegisterNotification(nint keyHandle, AutoResetEvent changeEvent)
    {
        int result = Win32APIs.RegNotifyChangeKeyValue(
            keyHandle,
            bWatchSubtree: false,
            notifyFilter: 4u,
            hEvent: changeEvent.SafeWaitHandle.DangerousGetHandle(),
            bAsynchronous: true);

        if (result != Win32APIs.ERROR_SUCCESS)
        {
            throw new InvalidOperationException($"RegNotifyChangeKeyValue failed with error {result}");
        }
    }

    public void StopMonitoring()
    {
        if (!_isMonitoring)
            return;

        try
        {
            _isMonitoring = false;
            _cancellationTokenSource?.Cancel();

            if (_monitoringThread?.IsAlive == true)
            {
                // Cancelling sets the token's wait handle, which ends WaitAny with index 2, and
                // the join waits at most five seconds before resources are released.
                _monitoringThread.Join(TimeSpan.FromSeconds(5));
            }

            DisposeMonitoringResources();
            Log.Information("Stopped monitoring auto-launch registry changes");
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error while stopping auto-launch monitoring");
        }
    }

    /// <summary>
    /// This also undoes a partial start, so each handle and event may already be zero or null.
    /// </summary>
    private void DisposeMonitoringResources()
    {
        CloseRegistryHandles();
        _runChangeEvent?.Dispose();
        _approvalChangeEvent?.Dispose();
        _cancellationTokenSource?.Dispose();
        _runChangeEvent = null;
        _approvalChangeEvent = null;
        _cancellationTokenSource = null;
        _monitoringThread = null;
    }

    private void CloseRegistryHandles()
    {
        if (_runKeyHandle != nint.Zero)
        {
            Win32APIs.RegCloseKey(_runKeyHandle);
            _runKeyHandle = nint.Zero;
        }

        if (_approvalKeyHandle != nint.Zero)
        {
            Win32APIs.RegCloseKey(_approvalKeyHandle);
            _approvalKeyHandle = nint.Zero;
        }
    }

    private void MonitorRegistryChanges()
    {
        if (_runChangeEvent == null || _approvalChangeEvent == null || _cancellationTokenSource == null)
            return;

        // The order is relied on below: indexes 0 and 1 pick which key to re-register, and index 2
        // is the cancellation.
        WaitHandle[] waitHandles = [
            _runChangeEvent,
            _approvalChangeEvent,
            _cancellationTokenSource.Token.WaitHandle
        ];

        try
        {
            RegisterNotification(_runKeyHandle, _runChangeEvent);
            RegisterNotification(_approvalKeyHandle, _approvalChangeEvent);

            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                int signalIndex = WaitHandle.WaitAny(waitHandles);
                if (signalIndex == 2)
                    break;

                // A registration reports only one change, so the key that woke the loop is
                // re-registered before the state is read.
                if (signalIndex == 0)
                {
                    RegisterNotification(_runKeyHandle, _runChangeEvent);
                }
                else
                {
                    RegisterNotification(_approvalKeyHandle, _approvalChangeEvent);
                }

                // A change to any value in either key wakes the loop, including other programs'
                // Run entries, but a message goes out only when the combined state flips.
                bool currentState = IsAutoLaunchEnabled();
                if (currentState != _lastAutoLaunchState)
                {
                    _lastAutoLaunchState = currentState;
                    Log.Information("BELDATIX auto-launch state changed: {Enabled}", currentState);
                    // Send runs on this monitoring thread, so recipients are called on it as well.
                    CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Send(new AutoLaunchChangedMessage(currentState));
                }
            }
        }
        catch (Exception ex)
        {
            // A failure ends the thread and clears the monitoring flag.
            _isMonitoring = false;
            Log.Error(ex, "Auto-launch registry monitoring failed");
        }
    }
}
