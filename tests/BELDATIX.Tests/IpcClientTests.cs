/*
 * Tests IpcClient against a NetMQ response socket served on a background thread. Connect must
 * accept a port only when the reply equals the handshake, and Send returns the reply or null. A
 * late reply must not be handed to the next request.
 */
using BELDATIX.IPC;
using NetMQ;
using NetMQ.Sockets;
using Xunit;

namespace BELDATIX.Tests;

public class IpcClientTests
{
    /// <summary>A responder that answers every frame with <paramref name="reply"/> until cancelled.</summary>
    private static (int Port, CancellationTokenSource Stop) StartResponder(Func<byte[], byte[]> reply)
    {
        // The caller blocks on this event until the socket is bound, so the returned port is
        // always set.
        var ready = new ManualResetEventSlim();
        var stop = new CancellationTokenSource();
        int port = 0;
        new Thread(() =>
        {
            using var server = new ResponseSocket();
            port = server.BindRandomPort("tcp://localhost");
            ready.Set();
            // Polling with a 50 ms receive timeout lets the loop see the cancellation within about
            // 50 ms.
            while (!stop.IsCancellationRequested)
                if (server.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(50), out var frame))
                    server.SendFrame(reply(frame));
        }) { IsBackground = true }.Start();
        ready.Wait();
        return (port, stop);
    }

    [Fact]
    public void Connect_AcceptsAPortThatEchoesTheHandshake_ThenSendGetsTheReply()
    {
        var (port, stop) = StartResponder(frame => frame);
        using var _ = stop;
        using var client = new IpcClient();

        // The client gives each port 10 ms; a cold responder may miss the first try.
        Assert.Contains(true, Enumerable.Range(0, 500).Select(_ => client.Connect(port, port + 1, new byte[] { 1, 2, 3 }, 5, 200)));
        Assert.Equal(new byte[] { 7, 8, 9 }, client.Send(new byte[] { 7, 8, 9 }));
        stop.Cancel();
    }

    [Fact]
    public void Connect_FailsWhenTheReplyDiffersFromTheHandshake_AndSendThenReturnsNull()
    {
        var (port, stop) = StartResponder(_ => new byte[] { 0 });
        using var _ = stop;
        using var client = new IpcClient();

        // The responder answers {0} to the handshake {1, 2, 3}, so no connection is made.
        Assert.False(client.Connect(port, port + 1, new byte[] { 1, 2, 3 }));
        Assert.Null(client.Send(new byte[] { 1 }));
        stop.Cancel();
    }

    [Fact]
    public void Send_AfterARequestWentUnanswered_StillGetsTheNextReply()
    {
        // The responder answers the request {9} only after the client has given up on it.
        var (port, stop) = StartResponder(frame =>
        {
            if (frame.SequenceEqual(new byte[] { 9 }))
                Thread.Sleep(1000);
            return frame;
        });
        using var _ = stop;
        using var client = new IpcClient();

        Assert.Contains(true, Enumerable.Range(0, 500).Select(_ => client.Connect(port, port + 1, new byte[] { 1, 2, 3 }, 2, 100)));
        Assert.Null(client.Send(new byte[] { 9 }));
        // Waits past the responder's 1000 ms delay, so the stale reply to {9} has arrived before
        // the next send.
        Thread.Sleep(1200);
        // The client must return the echo of this request, not the late {9}.
        Assert.Equal(new byte[] { 7, 8, 9 }, client.Send(new byte[] { 7, 8, 9 }));
        stop.Cancel();
    }
}
