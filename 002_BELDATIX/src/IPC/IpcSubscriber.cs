/*
 * Subscribes over NetMQ to a publisher on a localhost TCP port, keeping only frames that carry a
 * given byte topic, and returns each frame's bytes after that topic prefix. Connect scans a port
 * range and stores the socket, topic and address, which Reconnect, Disconnect and Dispose then
 * reuse. All shared state is read and written under one lock, while Receive copies the socket and
 * topic out first so its blocking wait runs unlocked. Connect must succeed before Receive returns
 * anything, since a null socket yields null.
 */
using System;
using NetMQ;
using NetMQ.Sockets;
using Serilog;

namespace BELDATIX.IPC;

public class IpcSubscriber : IDisposable
{
    private SubscriberSocket? _socket;
    private byte[]? _topic;
    private string? _connectPath;

    private readonly object _locker = new();

    public IpcSubscriber()
    {

    }

    public bool Connect(byte[] topic, int startPort, int endPort)
    {
        lock (_locker)
        {
            _topic = topic;

            // The end port is exclusive: startPort 5000 and endPort 5003 try 5000, 5001 and 5002,
            // and the first port whose connect and subscribe don't throw is kept.
            for(int port = startPort; port < endPort; port++)
            {
                try
                {
                    var socket = new SubscriberSocket();
                    var connectPath = $"tcp://localhost:{port}";
                    socket.Connect($"tcp://localhost:{port}");
                    socket.Subscribe(topic);

                    _socket = socket;
                    _connectPath = connectPath;

                    return true;
                }
                catch (Exception e)
                {
                    Log.Information($"Error connecting to port {port}: {e.Message}");
                }
            }

            Log.Error("IpcSubscriber: No matching publisher found in port range: {StartPort} ~ {EndPort}", startPort, endPort);
        }

        return false;
    }

    public bool Reconnect()
    {
        lock (_locker)
        {
            // Without a prior successful Connect both fields are null, so this returns false
            // without touching any socket.
            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _socket.Connect(_connectPath);
                    Log.Information("IpcSubscriber: Reconnected to publisher");

                    return true;
                }
                catch (Exception e) { Log.Information("Error reconnecting to publisher: " + e.Message); }
            }
        }

        return false;
    }

    public bool Disconnect()
    {
        lock (_locker)
        {
            if (_socket is not null && _connectPath is not null)
            {
                try
                {
                    _socket.Disconnect(_connectPath);
                    Log.Information("IpcSubscriber: Disconnected from publisher");

                    return true;
                }
                catch (Exception e) { Log.Information("Error disconnecting from publisher: " + e.Message); }
            }
        }

        return false;
    }

    public void Dispose()
    {
        lock (_locker)
        {
            if (_socket is not null && _connectPath is not null)
            {
                // Disconnect failures are swallowed so the finally block still clears the address
                // and disposes the socket, after which Receive sees no socket and returns null.
                try { _socket.Disconnect(_connectPath); }
                catch { }
                finally
                {
                    _connectPath = null;
                    _socket.Dispose();
                    _socket = null;
                }
            }
        }
    }

    public byte[]? Receive()
    {
        SubscriberSocket? socket;
        byte[]? topic;
        lock (_locker)
        {
            socket = _socket;
            topic = _topic;
        }

        if (socket is not null)
        {
            // This blocks until a frame arrives without holding the lock, so Reconnect,
            // Disconnect and Dispose can run meanwhile.
            byte[] buf;
            try { buf = socket.ReceiveFrameBytes(); }
            catch (ObjectDisposedException) { return null; }
            catch (TerminatingException) { return null; }
            // Frames no longer than the topic carry no payload and give null; a 10-byte frame
            // under a 3-byte topic yields the 7 bytes starting at index 3.
            if (buf is not null && buf.Length > topic!.Length)
            {
                var newBuf = new byte[buf.Length - topic.Length];
                Array.Copy(buf, topic.Length, newBuf, 0, newBuf.Length);
                return newBuf;
            }
        }

        return null;
    }
}
