// Part of the stand-ins for the three service programs that the app's launchers start from
// Assets/Services (beldatix-srv-communication-hub, beldatix-srv-light-engine,
// beldatix-srv-audio-engine); the real programs command devices. This is their common loop: the
// request socket on the first free port of the server range, which echoes the IPC client's
// handshake and answers every other request, and the publisher on the first free port of the
// publisher range, which sends the notifications the app subscribes to.
using NetMQ;
using NetMQ.Sockets;

namespace BELDATIX.Stubs.Services;

internal static class ServiceHost
{
    /// <summary>
    /// The handshake that IpcClient sends on each port it probes (AppConstants.HX_ACK); a server
    /// is accepted only when it sends it back unchanged.
    /// </summary>
    private static readonly byte[] Handshake = [0x77, 0x01, 0x24];

    /// <summary>
    /// The launchers pass "server first, server last, publisher first, publisher last", after an
    /// optional "server"; the communication hub's launcher passes only "server", so its ranges are
    /// the defaults.
    /// </summary>
    public static ((int, int) Server, (int, int) Publisher) Ports(string[] args, (int, int) server, (int, int) publisher)
    {
        var numbers = args.Where(a => int.TryParse(a, out _)).Select(int.Parse).ToArray();
        return numbers.Length == 4 ? ((numbers[0], numbers[1]), (numbers[2], numbers[3])) : (server, publisher);
    }

    /// <summary>
    /// Serves until the process is stopped. answer gets each request and a way to publish, and
    /// returns the reply. The publisher is an XPublisherSocket so that it sees each subscription:
    /// the notifications sent at start are lost to a subscriber that connects later, so each is
    /// sent again when a subscription for its topic arrives. onTick, when given, runs on the
    /// loop's thread every tickMs milliseconds, with the same way to publish.
    /// </summary>
    public static void Run(string name, (int First, int Last) server, (int First, int Last) publisher,
                           Func<byte[], Action<byte[]>, byte[]> answer, IEnumerable<byte[]> startNotifications,
                           Action<Action<byte[]>>? onTick = null, int tickMs = 100)
    {
        using var responder = new ResponseSocket();
        using var publisherSocket = new XPublisherSocket();
        // Every subscription is passed on, also one for a topic another subscriber already has.
        publisherSocket.Options.XPubVerbose = true;
        var serverPort = BindFirstFree(responder, server);
        var publisherPort = BindFirstFree(publisherSocket, publisher);
        Console.WriteLine($"{name}: requests on {serverPort}, notifications on {publisherPort}");

        Action<byte[]> publish = frame => publisherSocket.SendFrame(frame);
        foreach (var notification in startNotifications)
            publish(notification);

        responder.ReceiveReady += (_, e) =>
        {
            var request = e.Socket.ReceiveFrameBytes();
            byte[] reply;
            try
            {
                reply = request.SequenceEqual(Handshake) ? request : answer(request, publish);
            }
            catch (Exception ex)
            {
                // A reply has to go out for the socket to take the next request.
                Console.WriteLine($"{name}: request not understood: {ex.Message}");
                reply = request;
            }
            e.Socket.SendFrame(reply);
        };
        publisherSocket.ReceiveReady += (_, e) =>
        {
            // A subscription arrives as 1 followed by the topic.
            var subscription = e.Socket.ReceiveFrameBytes();
            if (subscription.Length > 0 && subscription[0] == 1)
                foreach (var notification in startNotifications.Where(n => n.AsSpan().StartsWith(subscription.AsSpan(1))))
                    publish(notification);
        };

        var timer = new NetMQTimer(tickMs);
        timer.Elapsed += (_, _) => onTick?.Invoke(publish);
        using var poller = new NetMQPoller { responder, publisherSocket, timer };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => { if (poller.IsRunning) poller.Stop(); };
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; poller.Stop(); };
        poller.Run();
    }

    private static int BindFirstFree(NetMQSocket socket, (int First, int Last) range)
    {
        for (var port = range.First; port <= range.Last; port++)
        {
            try
            {
                socket.Bind($"tcp://127.0.0.1:{port}");
                return port;
            }
            catch (NetMQ.AddressAlreadyInUseException)
            {
            }
        }
        throw new InvalidOperationException($"No free port in {range.First}-{range.Last}.");
    }
}
