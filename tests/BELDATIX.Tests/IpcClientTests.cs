using BELDATIX.IPC;
using Xunit;
using NetMQ;
using NetMQ.Sockets;

namespace BELDATIX.Tests;

public class IpcClientTests
{
    private static (ResponseSocket Server, int Port) StartEchoServer()
    {
        var server = new ResponseSocket();
        int port = server.BindRandomPort("tcp://localhost");
        return (server, port);
    }

    [Fact]
    public void Connect_AcceptsOnlyAPortThatEchoesTheHandshake_ThenSendGetsTheReply()
    {
        var (server, port) = StartEchoServer();
        using var _ = server;
        byte[] handshake = { 1, 2, 3 };
        using var client = new IpcClient();

        var serverTask = Task.Run(() =>
        {
            server.SendFrame(server.ReceiveFrameBytes());           // handshake echo
            var request = server.ReceiveFrameBytes();
            server.SendFrame(request.Reverse().ToArray());
        });

        Assert.True(client.Connect(port, port + 1, handshake, maxRetryCount: 20, retryTimeoutMs: 100));
        Assert.Equal(new byte[] { 9, 8, 7 }, client.Send(new byte[] { 7, 8, 9 }));
        Assert.True(serverTask.Wait(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void Connect_FailsWhenTheReplyDiffersFromTheHandshake_AndSendThenReturnsNull()
    {
        var (server, port) = StartEchoServer();
        using var _ = server;
        using var client = new IpcClient();
        var serverTask = Task.Run(() =>
        {
            server.ReceiveFrameBytes();
            server.SendFrame(new byte[] { 0 });
        });

        Assert.False(client.Connect(port, port + 1, new byte[] { 1, 2, 3 }));
        Assert.Null(client.Send(new byte[] { 1 }));
        serverTask.Wait(TimeSpan.FromSeconds(5));
    }
}
