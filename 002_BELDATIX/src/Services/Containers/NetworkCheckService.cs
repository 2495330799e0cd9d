/*
 * Tracks internet connectivity by polling a URL every five seconds on a background task. It
 * broadcasts an AppNetworkConnectivityChangedMessage only when the result flips. AppUpdateService
 * both listens for that message and calls IsConnected directly. StartService launches the loop
 * once and StopService cancels it. The cancellation source is what lets StartService run again
 * after a stop.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Messages;
using Microsoft.Extensions.Configuration;

namespace BELDATIX.Services.Containers;

public class NetworkCheckService : IContainerService
{
	/// <summary>
	/// Starts false, so the first broadcast happens only once a check succeeds.
	/// </summary>
	private bool _isConnected = false;
	private HttpClient _httpClient;
	private CancellationTokenSource _cts;
	/// <summary>
	/// The NETWORK_CHECK_URL setting of AppConfigs.json replaces it when present.
	/// </summary>
	private readonly string _checkURI = "http://www.gstatic.com/generate_204";

	public NetworkCheckService()
	{
		_httpClient = new HttpClient();
	}

	/// <summary>
	/// Chaining to the parameterless constructor creates the HttpClient before the URL is
	/// overridden.
	/// </summary>
	public NetworkCheckService(IConfigurationRoot conf) : this()
	{
		_checkURI = conf["NETWORK_CHECK_URL"] ?? _checkURI;
	}

	public bool IsConnected()
	{
		return _isConnected;
	}

	/// <summary>
	/// Only a 204 No Content counts as connected. Any other status, or any exception such as a DNS
	/// or timeout failure, returns false.
	/// </summary>
	private	async Task<bool>	CheckConnection()
	{
		try
		{
			var response = await _httpClient.GetAsync(_checkURI);
			if (response.StatusCode == System.Net.HttpStatusCode.NoContent)
			{
				return true;
			}
		}
		catch
		{
			return false;
		}

		return false;
	}

	public async Task<bool> StartService()
	{
		if (_cts == null)
		{
			_cts = new CancellationTokenSource();

			// Fire-and-forget: StartService returns true immediately without awaiting the loop.
			_ = Task.Run(async () =>
			{
				while (!_cts.Token.IsCancellationRequested)
				{
					bool isConnected = await CheckConnection();
					// Sending only on a change means subscribers see transitions, not every
					// five-second poll.
					if (isConnected != _isConnected)
					{
						_isConnected = isConnected;
						WeakReferenceMessenger.Default.Send(new AppNetworkConnectivityChangedMessage(_isConnected));
					}

					// Cancelling the token makes this delay throw, which ends the loop.
					await Task.Delay(5000, _cts.Token);
				}
			}, _cts.Token);

			return true;
		}

		return false;
	}

	public async	Task<bool>	StopService()
	{
		if(_cts != null)
		{
			await _cts.CancelAsync();
			_cts.Dispose();
			_cts = null;
		}

		return true;
	}

	/// <summary>
	/// Disposes the HttpClient, so the instance can't check connectivity afterward.
	/// </summary>
	public	void	Dispose()
	{
		_cts?.Dispose();
		_cts = null;
		_httpClient.Dispose();
		_httpClient = null;
	}

}
