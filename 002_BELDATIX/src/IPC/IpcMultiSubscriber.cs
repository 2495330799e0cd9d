/*
 * Connects a subscriber to the first local TCP port in a range whose connect call does not throw.
 * A background loop then receives frames and raises OnMessageReceived with the topic that prefixes
 * each frame and the bytes after it. _locker guards the socket, the topic list and the token
 * source. Before the socket is replaced, disconnected or disposed, the token is cancelled and
 * _receiveLocker is taken with an empty body, which waits out a receive in progress. Connect
 * clears the topics, so Subscribe must be called again after it.
 */
using NetMQ;
using NetMQ.Sockets;
using Serilog;

namespace BELDATIX.IPC;
public class IpcMultiSubscriber : IDisposable
{
    private readonly object _locker = new();

    /// <summary>
    /// Held by the receive loop around each receive; taken after a cancel, it waits for that
    /// receive to end before the socket is replaced, disconnected or disposed.
    /// </summary>
    private readonly object _receiveLocker = new();


    private SubscriberSocket? _socket;
    private string? _connectPath;

    private int _connectPort;


    private CancellationTokenSource? _cancellationTokenSource;


    /// <summary>
    /// Topics are compared by content, and a frame is matched against them in the order they were
    /// added.
    /// </summary>
    private readonly List<byte[]> _topics = [];



    /// <summary>
    /// Raised on the receive loop's thread-pool thread with the stored topic array and a new array
    /// holding the rest of the frame.
    /// </summary>
    public event Action<byte[], byte[]>? OnMessageReceived;

    public IpcMultiSubscriber() { }



    public void Subscribe(byte[] topic)
    {
        // Connect must have run first, because _socket is used without a null check.
        lock (_locker)
            if (_topics.Any(t => t.SequenceEqual(topic)))
            {
                Log.Information("IpcMultiSubscriber: Topic already subscribed.");
                return;
            }
            else
            {
                _socket!.Subscribe(topic);
                _topics.Add(topic);
            }

        Log.Information("IpcMultiSubscriber: Subscribed to topic: {Topic}", BitConverter.ToString(topic));
    }


    public void Unsubscribe(byte[] topic)
    {
        lock (_locker)
        {
            // The stored array is removed rather than the argument, because List.Remove compares
            // byte arrays by reference.
            byte[]? t = _topics.FirstOrDefault(t => t.SequenceEqual(topic));
            if (t is null)
            {
                Log.Information("IpcMultiSubscriber: Topic not found in subscriptions.");
                return;
            }
            else
            {
                _socket!.Unsubscribe(topic);
                _topics.Remove(t);
            }
        }

        Log.Information("IpcMultiSubscriber: Unsubscribed from topic: {Topic}", BitConverter.ToString(topic));
    }


    /// <summary>
    /// The caller does not wait for this method. The loop runs on the thread pool and keeps the
    /// token it was started with, so a later Connect, Reconnect or Disconnect ends it by cancelling
    /// that token.
    /// </summary>
    private async void StartReceiving(CancellationToken cancellationToken)
    {
        await Task.Run(() =>
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    byte[]? framePayload = null;
                    // The token is checked again under the lock, so a loop that was cancelled
                    // while waiting here does not touch a socket being replaced. The 50 ms timeout
                    // caps how long a cancelling caller waits for this lock.
                    lock (_receiveLocker)
                        if (!cancellationToken.IsCancellationRequested)
                            _socket!.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(50), out framePayload);

                    if (framePayload is not null)
                    {
                        List<byte[]> topics;
                        // The topics are copied under _locker, so handlers run without the lock
                        // and Subscribe or Unsubscribe can change the list meanwhile.
                        lock (_locker)
                            topics = [.. _topics];


                        foreach (byte[] topic in topics)
                        {
                            // The frame must be strictly longer than the topic, so a frame equal
                            // to a topic is dropped. For example, topic 01 02 and frame 01 02 0A
                            // 0B give the payload 0A 0B. Only the first match is raised: if topics
                            // 01 and then 01 02 were added, that frame goes to 01.
                            if (framePayload.Length > topic.Length && framePayload.Take(topic.Length).SequenceEqual(topic))
                            {
                                byte[] payload = new byte[framePayload.Length - topic.Length];
                                Array.Copy(framePayload, topic.Length, payload, 0, payload.Length);

                                OnMessageReceived?.Invoke(topic, payload);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors raised after the token is cancelled are not logged, and the loop ends
                    // at its next condition check.
                    if (!cancellationToken.IsCancellationRequested)
                        Log.Error(e, "IpcMultiSubscriber: Receive error:");
                }
            }
        }, cancellationToken);
    }



    public bool Connect(int startPort, int endPort)
    {
        bool result = false;
        lock (_locker)
        {
            // The old loop is stopped before its socket is disposed below, even if no new port
            // connects.
            _cancellationTokenSource?.Cancel();
            lock (_receiveLocker) { }
            _cancellationTokenSource = new CancellationTokenSource();

            // endPort is exclusive. A port whose connect throws is logged, and the next port is
            // tried with a fresh socket.
            for (int port = startPort; port < endPort; ++port)
                try
                {
                    _socket?.Dispose();
                    _socket = new SubscriberSocket();
                    // A new socket holds no subscription: the topics of the one before are
                    // subscribed again by the caller.
                    _topics.Clear();
                    _connectPath = $"tcp://localhost:{port}";
                    _connectPort = port;

                    _socket.Connect(_connectPath);
                    Log.Information("IpcMultiSubscriber: Connected to publisher {port}", port);

                    result = true;
                    break;
                }
                catch (Exception e)
                {
                    Log.Error(e, "IpcMultiSubscriber: Error connecting to port {Port}", port);
                }
        }


        // The loop is started outside _locker. If no port was tried, for example when startPort
        // equals endPort, result stays false and no loop starts.
        if (result == true)
            StartReceiving(_cancellationTokenSource!.Token);
        else
            Log.Error("IpcMultiSubscriber: No matching publisher found in port range: {StartPort} ~ {EndPort}", startPort, endPort);


        return result;
    }


    /// <summary>
    /// Starts a new receive loop with a new token; any earlier source is cancelled and replaced.
    /// </summary>
    public bool Reconnect()
    {
        bool result = false;
        // Returns false without doing anything until a Connect has set the socket and path.
        lock (_locker)
            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _cancellationTokenSource?.Cancel();
                    lock (_receiveLocker) { }
                    _cancellationTokenSource = new CancellationTokenSource();

                    _socket.Connect(_connectPath);
                    Log.Information("IpcMultiSubscriber: Reconnected to publisher ({Port})", _connectPort);

                    result = true;
                }
                catch (Exception e)
                {
                    Log.Information("IpcMultiSubscriber: Error reconnecting to publisher: " + e.Message);
                }
            }


        if (result == true)
            StartReceiving(_cancellationTokenSource!.Token);


        return result;
    }


    public bool Disconnect()
    {
        lock (_locker)
            try
            {
                // A second Disconnect in a row finds the source null. The resulting exception is
                // caught and logged, and false is returned.
                _cancellationTokenSource!.Cancel();
                lock (_receiveLocker) { }
                _cancellationTokenSource!.Dispose();
                _cancellationTokenSource = null;

                // The path is kept after disconnecting, so Reconnect can connect the same socket
                // again.
                if (!string.IsNullOrEmpty(_connectPath))
                {
                    _socket!.Disconnect(_connectPath);
                    Log.Information("IpcMultiSubscriber: Disconnected from publisher ({Port})", _connectPort);

                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Information("IpcMultiSubscriber: Error disconnecting from publisher: " + e.Message);
            }


        return false;
    }


    /// <summary>
    /// The token source is cancelled and disposed, so a running loop stops polling.
    /// </summary>
    public void Dispose()
    {
        lock (_locker)
        {
            // Without a source, for example after Disconnect, no loop is running and only the
            // socket is released.
            if (_cancellationTokenSource is not null)
            {
                _cancellationTokenSource.Cancel();
                lock (_receiveLocker) { }
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _socket.Disconnect(_connectPath);
                }
                catch
                {
                    // Returning from the catch still runs the finally block, so the socket is
                    // disposed and the fields cleared even when the disconnect fails.
                    return;
                }
                finally
                {
                    _connectPath = null;

                    _socket.Dispose();
                    _socket = null;
                }
            }
        }
    }
}
