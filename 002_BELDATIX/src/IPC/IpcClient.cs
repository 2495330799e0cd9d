/*
 * Finds a server on a range of local TCP ports by sending a handshake and checking that the reply
 * echoes it, then sends requests to that server and waits for each reply. Send does nothing and
 * returns null until a Connect has succeeded. Every public method takes the same lock, so a Send
 * never overlaps a Connect, Disconnect or Dispose. Disconnect keeps the socket and path so
 * Reconnect can reuse them, while Dispose releases both.
 */
using NetMQ;
using NetMQ.Sockets;
using Serilog;


namespace BELDATIX.IPC;

public class IpcClient : IDisposable
{
    private readonly object _locker = new();


    private RequestSocket? _socket;
    private string? _connectPath;

    private int _connectPort;


    /// <summary>
    /// Stored by Connect and used by Send, which makes up to this many receive attempts of
    /// _retryTimeoutMs each.
    /// </summary>
    private int _maxRetryCount;
    private int _retryTimeoutMs;


    public IpcClient() { }



    public bool Connect(int startPort, int endPort, byte[] handShake, int maxRetryCount = 5, int retryTimeoutMs = 500)
    {
        lock (_locker)
        {
            _maxRetryCount = maxRetryCount;
            _retryTimeoutMs = retryTimeoutMs;


            Log.Error("IpcClient: Attempt to connect to {StartPort} ~ {EndPort}", startPort, endPort);


            // endPort is exclusive: 5000 and 5003 try 5000, 5001 and 5002. If startPort is not
            // below endPort, no port is tried and false is returned.
            for (int port = startPort; port < endPort; ++port)
            {
                RequestSocket socket = new();

                string connectPath = $"tcp://localhost:{port}";
                socket.Connect(connectPath);


                Log.Debug("IpcClient: Connected to server ({Port})", port);

                socket.SendFrame(handShake);
                Log.Debug("IpcClient: Handshake send ({Port})", port);


                // A port matches only if the server answers within 10 ms with bytes equal to the
                // handshake. Any other reply, or none, moves the scan to the next port.
                if (socket.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(10), out byte[]? response))
                {
                    if (handShake.SequenceEqual(response))
                    {
                        _socket = socket;
                        _connectPath = connectPath;
                        _connectPort = port;

                        Log.Information("IpcClient: Successfully bound to port {Port}", port);
                        return true;
                    }
                }


                socket.Disconnect(connectPath);
                socket.Dispose();


                Log.Debug("IpcClient: No handshake received ({Port}). Disconnect and try another port.", port);
            }



            Log.Error("IpcClient: No servers matched on {StartPort} ~ {EndPort}", startPort, endPort);

            return false;
        }
    }


    public void Reconnect()
    {
        lock (_locker)
        {
            // Does nothing until a Connect has succeeded.
            if (_socket is not null && _connectPath is not null)
            {
                _socket.Connect(_connectPath);
                Log.Information("IpcClient: Reconnected to server ({Port})", _connectPort);
            }
        }
    }


    public void Disconnect()
    {
        lock (_locker)
        {
            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _socket.Disconnect(_connectPath);
                    Log.Information("IpcClient: Disconnected from server ({Port})", _connectPort);
                }
                catch (EndpointNotFoundException)
                {
                    // A second stop before a new Connect succeeded finds the socket already
                    // disconnected.
                    Log.Information("IpcClient: Already disconnected from server ({Port})", _connectPort);
                }
            }
        }
    }


    public void Dispose()
    {
        lock (_locker)
        {
            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _socket.Disconnect(_connectPath);
                }
                catch
                {
                    // Returning from the catch still runs the finally block, so a failed
                    // disconnect is swallowed but the socket is still disposed and the fields
                    // cleared.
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





    public byte[]? Send(byte[] requestMessage)
    {
        lock (_locker)
        {
            if (_socket is not null)
            {
                _socket.SendFrame(requestMessage);


                // With the defaults of 5 attempts of 500 ms, the reply is awaited for up to 2.5 s
                // in all. With a count of 0, no receive is tried and the socket is replaced at
                // once.
                for (int retry = 0; retry < _maxRetryCount; ++retry)
                    if (_socket.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(_retryTimeoutMs), out byte[]? response))
                        return response;

                // A request socket that got no reply cannot send again, so it is replaced.
                _socket.Dispose();
                _socket = new RequestSocket();
                if (_connectPath is not null)
                    _socket.Connect(_connectPath);
            }

            // Null means either that there is no socket or that no reply came in time, and callers
            // cannot tell these apart.
            return null;
        }
    }
}
