using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Commons;
using BELDATIX.Controls;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Messages;
using BELDATIX.ViewModels.General;
using Microsoft.Extensions.Configuration;
using NuGet.Versioning;
using Serilog;
using Splat;
using Velopack;
using Velopack.Locators;
using Velopack.Logging;
using Velopack.Sources;
using Resources = BELDATIX.Assets.Languages.Resources;
using SemanticVersion = Velopack.SemanticVersion;


namespace BELDATIX.Services.Containers;

public class AppUpdateService : IContainerService
{
	/// <summary>
	/// Only ever read and set by this class; the status messages sent through the messenger are
	/// what the UI listens to.
	/// </summary>
	private AppUpdateStatus _currentStatus = AppUpdateStatus.Idle;
	private bool _isConnected = false;


	/// <summary>
	/// The update feed; the UPDATE_URL setting of AppConfigs.json replaces it when present.
	/// </summary>
	private readonly string _updateURI = @"https://files.vendor.example/software-updates/app/";
	/// <summary>
	/// Cached after the first call to IsInstalled, so that later calls don't build another
	/// UpdateManager.
	/// </summary>
	private bool? _isInstalled = null;
	/// <summary>
	/// Downgrades are refused, so a feed that offers an older release than the installed one never
	/// counts as an update.
	/// </summary>
	private UpdateOptions _updateOptions = new UpdateOptions
	{
		AllowVersionDowngrade = false
	};
	private UpdateManager _updateManager = null;
	private UpdateInfo _updateInfo = null;
	private CancellationTokenSource _cts = null;

	public AppUpdateService() { }

	public AppUpdateService(IConfigurationRoot conf)
	{
		_updateURI = conf["UPDATE_URL"] ?? _updateURI;
	}

	/// <summary>
	/// Check if Velopack has been installed at the first place (because of new installation),
	/// or restarted after updated
	/// </summary>
	/// <returns></returns>
	public	bool IsInstalled()
	{
		// Lazily evaluated once; the value can't change while the process runs.
		if(!_isInstalled.HasValue)
		{
			UpdateManager um = new UpdateManager(_updateURI, _updateOptions, null);
			_isInstalled = um.IsInstalled;
		}

		return _isInstalled.Value;
	}

	/// <summary>
	/// Gets the current update status of the service
	/// </summary>
	/// <returns>
	/// Current <see cref="AppUpdateStatus"/>
	/// </returns>
	public AppUpdateStatus GetCurrentStatus()
	{
		return _currentStatus;
	}

	/// <summary>
	/// Gets the version of the software that is retrievable from the update server
	/// </summary>
	/// <returns>
	/// Version number in <see cref="SemanticVersion"/>,
	/// or <see langword="null"/> if there is no update found yet.
	/// </returns>
	public SemanticVersion GetTargetVersion()
	{
		return _updateInfo?.TargetFullRelease?.Version;
	}

	/// <summary>
	/// Gets the version of the software that has been installed
	/// </summary>
	/// <returns>
	/// Version number in <see cref="SemanticVersion"/>,
	/// or <see langword="null"/> if Velopack package is not running or installed
	/// </returns>
	public SemanticVersion GetCurrentlyInstalledVersion()
	{
		return VelopackLocator.Current.CurrentlyInstalledVersion;
	}

	/// <summary>
	/// Returns null when not running as an installed package. Otherwise it starts with the local
	/// package notes and replaces them with the stable-channel notes when the feed can be read.
	/// </summary>
	public async Task<List<string>> GetReleaseNotesAsync()
	{
		if (!IsInstalled())
			return null;

		List<string> notes = new List<string>();
		// A packed AppImage keeps no local package until an update is downloaded: no local notes.
		string markdown = VelopackLocator.Current.GetLatestLocalFullPackage()?.NotesMarkdown;
		notes.Add(markdown);

		VelopackAssetFeed updateFeed = null;
		string velopackId = VelopackLocator.Current.AppId;
		IVelopackLogger velopackLogger = VelopackLocator.Current.Log;
		// Swaps the last dash-separated part of the channel for "stable". For example
		// "win-x64-beta" becomes "win-x64-stable", and a channel with no dash becomes just
		// "stable".
		var channelParts = VelopackLocator.Current.Channel.Split("-");
		channelParts[channelParts.Length - 1] = "stable";
		string channel = string.Join("-", channelParts);

		NetworkCheckService networkService = AppLocator.Current.GetRequiredService<IContainerService, NetworkCheckService>();
		if (networkService != null && networkService.IsConnected())
		{
			var stableSource = new SimpleWebSource(_updateURI, null, 30);
			try
			{
				updateFeed = await stableSource.GetReleaseFeed(velopackLogger, velopackId, channel);
			}
			catch
			{
				// A feed failure is logged and left out; the local notes are returned instead.
				Log.Warning("Failed to retrieve release feed from production source for release notes.");
			}

			if (updateFeed != null && updateFeed.Assets != null && updateFeed.Assets.Length > 0)
			{
				// The local notes are dropped only when the feed has at least one asset.
				notes.Clear();
				var version = System.Reflection.Assembly.GetEntryAssembly();
				if (version != null)
				{
					foreach (VelopackAsset asset in updateFeed.Assets)
					{
						var v = version.GetName().Version;
						// Keeps notes for full packages up to and including the running version,
						// compared on major.minor.build only, so the fourth version field is
						// ignored.
						if (new NuGetVersion(v.Major, v.Minor, v.Build) >= NuGetVersion.Parse(asset.Version.ToString()))
						{
							if(asset.Type == VelopackAssetType.Full)
								notes.Add(asset.NotesMarkdown);
						}
					}
				}
			}
		}

		return notes;
	}

	/// <summary>
	/// Try looking for new update from server
	/// </summary>
	/// <returns>
	/// <see langword="true"/> if update is found, otherwise <see langword="false"/>
	/// </returns>
	public async Task<bool> CheckForUpdateAsync()
	{
		_currentStatus = AppUpdateStatus.Checking;
		// Checking is broadcast before anything that can fail, and every exit path below sends a
		// later status except the not-installed return.
		WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Checking, null, 0)));

		try
		{
			_updateManager = new UpdateManager(_updateURI, _updateOptions, null);
			// Not running as an installed package, so there is nothing to update; the status stays
			// Checking.
			if (!_updateManager.IsInstalled)
			{
				return false;
			}
			else
			{
				_updateInfo = await _updateManager.CheckForUpdatesAsync();
			}
		}
		catch (Exception ex)
		{
			Log.Error("Failed to CheckForUpdatesAsync: " + ex.Message);
			ResetService(true);
			return false;
		}

		if (_updateInfo != null)
		{
			// TargetFullRelease is read without a null check, because a non-null UpdateInfo is
			// taken to carry it.
			string detail = Resources.NewUpdateAvailable + " (v" + _updateInfo.TargetFullRelease.Version + ")";

			_currentStatus = AppUpdateStatus.UpdatePending;
			WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.UpdatePending, detail, 0)));
		}
		else
		{
			_currentStatus = AppUpdateStatus.UpToDate;
			WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.UpToDate, null, 0)));
		}

		return _updateInfo != null;
	}

	/// <summary>
	/// Downloading and installing the update file from server
	/// </summary>
	/// <remarks>
	/// <see cref="CheckForUpdateAsync"/> is called before
	/// </remarks>
	/// <param name="continueWithUpdate">
	/// <paramref name="true"/> to apply the updates and restart the application after a short countdown.<br></br>
	/// <paramref name="false"/> to restart and apply the installed updates at then next launch.
	/// </param>
	/// <returns>
	/// <see langword="true"/> if the update is sucessfully installed, otherwise <see langword="false"/>
	/// </returns>
	public async Task<bool> DownloadUpdateAsync(bool continueWithUpdate = true, 
		CancellationToken cancellationToken = default)
	{
		// Updating is announced before it is known whether there is anything to download.
		WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Updating, null, 0)));

		if (_updateManager == null)
		{
			_updateManager = new UpdateManager(_updateURI, _updateOptions, null);
		}
		if (!_updateManager.IsInstalled)
		{
			return false;
		}

		// Lets this method be called without CheckForUpdateAsync first, at the cost of an extra
		// server query.
		if (_updateInfo == null)
		{
			try
			{
				_updateInfo = await _updateManager.CheckForUpdatesAsync();
			}
			catch (Exception ex)
			{
				Log.Error("Failed to CheckForUpdatesAsync: " + ex.Message);
				ResetService(true);
				return false;
			}
		}

		if (_updateInfo != null)
		{
			string detail = Resources.InstallingUpdate + " — 0%";

			_currentStatus = AppUpdateStatus.Updating;
			WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Updating, detail, 0)));

			try
			{
				await _updateManager.DownloadUpdatesAsync(_updateInfo, (progress) =>
				{
					// Cancellation only stops the progress messages; the download itself is passed
					// the default token, so it keeps running.
					if (cancellationToken != default && cancellationToken.IsCancellationRequested)
						return;

					string detail = Resources.InstallingUpdate + " — " + progress + "%";
					WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Updating, detail, progress)));
				}, default);
			}
			catch (Exception ex)
			{
				Log.Error("Failed to DownloadUpdatesAsync: " + ex.Message);
				ResetService(true);
				return false;
			}

			if (continueWithUpdate)
			{
				// Without continueWithUpdate this method returns false even after a successful
				// download, because the process is expected to restart.
				await ApplyAndRestartAsync(5);
			}
			else
			{
				string sUpdateVersion = _updateInfo.TargetFullRelease.Version.ToString();
				// Keeps the UpdateCompleted text up to its first "!", which drops the countdown
				// part used in ApplyAndRestartAsync.
				detail = Resources.UpdateCompleted.Split("!")[0] + "! (" + sUpdateVersion + ")";

				_currentStatus = AppUpdateStatus.RestartPending;
				WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.RestartPending, detail, 0)));

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Applying the downloaded update and restart the application
	/// </summary>
	/// <param name="waitTime">
	/// The amount of seconds to wait until update and restart is applied.
	/// If set to <paramref name="0"/>, update and restart will be applied as soon as possible.
	/// <br></br>
	/// </param>
	/// <returns></returns>
	public async Task ApplyAndRestartAsync(int waitTime = 0)
	{
		// A countdown sends one Restarting message per second, e.g. waitTime 5 gives 5, 4, 3, 2, 1
		// and then applies the update.
		if (waitTime > 0)
		{
			for (int w = waitTime; w > 0; w--)
			{
				_currentStatus = AppUpdateStatus.Restarting;
				string detail = String.Format(Resources.UpdateCompleted, w);
				WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Restarting, detail, 0)));

				await Task.Delay(1000);
			}

			try
			{
				if (_updateManager == null)
				{
					_updateManager = new UpdateManager(_updateURI, _updateOptions, null);
				}
				if (!_updateManager.IsInstalled)
				{
					return;
				}
				else
				{
					// UpdatePendingRestart is null when no downloaded package is waiting, so there
					// is nothing to apply.
					if(_updateManager.UpdatePendingRestart == null)
					{
						string message = "Failed to retrieve update to be applied";
						Log.Error(message);
						ResetService(true);
					}
					else
					{
						_updateManager.ApplyUpdatesAndRestart(_updateInfo);
					}
				}

			}
			catch (Exception ex)
			{
				Log.Error("Failed to ApplyAndRestartAsync: " + ex.Message);
				ResetService(true);
			}
		}
		else
		{
			try
			{
				// This path expects _updateManager to be set by an earlier call; the null
				// reference exception it throws otherwise is caught below.
				_updateManager.ApplyUpdatesAndRestart(_updateInfo);
			}
			catch (Exception ex)
			{
				Log.Error("Failed to ApplyAndRestartAsync: " + ex.Message);
				ResetService(true);
			}
		}
	}

	/// <summary>
	/// Runs the whole loop before returning true, so the await ends only on cancellation, on an
	/// exception, or after a confirmed restart or update breaks out.
	/// </summary>
	public async Task<bool> StartService()
	{
		if (_cts == null)
		{
			_cts = new CancellationTokenSource();
			CancellationToken ct = _cts.Token;

			// The connectivity flag is updated from NetworkCheckService messages; until the first
			// change arrives it stays false.
			WeakReferenceMessenger.Default.Register<AppNetworkConnectivityChangedMessage>(this, (r, m) =>
			{
				_isConnected = m.Value;
			});

			await	Task.Run(async () =>
			{
				bool isUpdateFound = false;

				//if we have internet connection
				//check for any updates in the server
				if (_isConnected)
					isUpdateFound = await CheckForUpdateAsync();

				while (!ct.IsCancellationRequested)
				{
					//delay between several tries
					//if there is no update is found yet, or the last one was put off ("Later")
					while (isUpdateFound == false && !ct.IsCancellationRequested)
					{
						// Waits one hour between checks when online and 10 seconds when offline,
						// so it notices quickly once the connection comes back.
						await Task.Delay(_isConnected ? 1000 * 3600 : 10000, ct);

						if (_isConnected)
						{
							isUpdateFound = await CheckForUpdateAsync();
						}
					}
					isUpdateFound = false;

					// Settings are read again on each cycle, so changing the automatic-update
					// option takes effect on the next found update.
					var ss = StorageCenter.Instance.GetAppStorage().GetSettingsStorage();
					if (ss.IsAutomaticUpdate == true)
					{
						await DownloadUpdateAsync(false, ct);
						if (_currentStatus == AppUpdateStatus.RestartPending)
						{
							DialogResults res = null;
							await Dispatcher.UIThread.InvokeAsync(async () =>
							{
								// res is captured out of the UI-thread lambda, so the decision can
								// be acted on after the dialog closes.
								var dlgResult = res = await DialogType.SoftwareRestart.ShowDialog<DialogResults>();
								if (dlgResult != null && dlgResult.IsConfirmed)
								{
									SettingsViewModel settingsVM = new SettingsViewModel
									{
										Navigation = SettingsSection.About
									};
									WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
									{
										NewOverlayViewModel = settingsVM
									});
								}
							});

							if (res != null && res.IsConfirmed)
							{
								await ApplyAndRestartAsync(5); //wait for 5 secs
								break;
							}
						}
					}
					else
					{
						DialogResults res = null;
						await Dispatcher.UIThread.InvokeAsync(async () =>
						{
							var dlgResult = res = await DialogType.SoftwareUpdate.ShowDialog<DialogResults>();
							if (dlgResult != null && dlgResult.IsConfirmed )
							{
								SettingsViewModel settingsVM = new SettingsViewModel
								{
									Navigation = SettingsSection.About
								};
								WeakReferenceMessenger.Default.Send(new NavigateMainOverlayContentMessage
								{
									NewOverlayViewModel = settingsVM
								});
							}
						});

						if (res != null && res.IsConfirmed)
						{
							if (!_isConnected)
							{
								// An offline confirmation only sets Idle and reports Error; the
								// outer loop then checks again after its wait.
								ResetService(true);
							}
							else
							{
								await DownloadUpdateAsync(true, ct);
								break;
							}
						}
					}
				}
			}, _cts.Token);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Unregisters before cancelling, so no connectivity message lands on a stopped service.
	/// </summary>
	public async Task<bool> StopService()
	{
		WeakReferenceMessenger.Default.Unregister<AppNetworkConnectivityChangedMessage>(this);

		if (_cts != null)
		{
			await _cts.CancelAsync();
			_cts.Dispose();
			_cts = null;
		}

		return true;
	}

	/// <summary>
	/// Clears the cached manager and info, so the next download builds them again and asks the
	/// server again.
	/// </summary>
	private void ResetService(bool isError = true)
	{
		_currentStatus = AppUpdateStatus.Idle;
		_updateManager = null;
		_updateInfo = null;

		if (isError == true)
		{
			string detail = Resources.UpdateError;

			WeakReferenceMessenger.Default.Send(new AppUpdateStatusChangedMessage((AppUpdateStatus.Error, detail, 0)));
		}
	}

	public void Dispose()
	{
		_cts?.Dispose();
		_cts = null;
	}
}
