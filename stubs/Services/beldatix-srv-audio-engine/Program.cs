// Stand-in for beldatix-srv-audio-engine, the audio processing service that
// AudioEngineLauncherService starts from Assets/Services with "server first, server last,
// publisher first, publisher last" and AudioEngineManager talks to. Each Set action stores its
// payload; the Get action of the same name (GetX for SetX) answers with it, as the reply and as a
// Response published on the topic the manager subscribes to. A Get with nothing stored answers
// with the engine's starting value: an empty table of the payload named like the action (all
// fields at their defaults), a version for GetVersionInfo, or just Okay when no payload is named
// so. Every other action is acknowledged with Okay.
using AudioEngine;
using Google.FlatBuffers;

namespace BELDATIX.Stubs.Services.AudioEngineService;

internal static class Program
{
    /// <summary>
    /// AppConstants.AUDIO_ENGINE_RESPONSE_TOPIC, which AudioEngineManager subscribes to.
    /// </summary>
    private static readonly byte[] ResponseTopic = [0xD, 0x1, 0x0];

    /// <summary>
    /// Starting values of payloads whose defaults would leave a field empty.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, object?>> StartingValues = new()
    {
        ["VersionInfo"] = new() { ["Version"] = "0.0.0-stand-in" },
    };

    /// <summary>
    /// What the last Set action stored, under the name its Get action shares: payload type name
    /// and fields.
    /// </summary>
    private static readonly Dictionary<string, (string Payload, Dictionary<string, object?> Fields)> Settings = new();

    private static void Main(string[] args)
    {
        var (server, publisher) = ServiceHost.Ports(args, (2245, 2250), (2251, 2255));
        ServiceHost.Run("beldatix-srv-audio-engine", server, publisher, Answer, []);
    }

    private static byte[] Answer(byte[] bytes, Action<byte[]> publish)
    {
        var buffer = new ByteBuffer(bytes);
        var request = Message.GetRootAsMessage(buffer).ContentAsRequest();
        var action = request.Action.ToString();
        var builder = new FlatBufferBuilder(256);

        if (action.StartsWith("Set") && request.Payload<Tables.At>() is { } at
            && PayloadTable(request.PayloadType.ToString()) is { } setType)
        {
            Settings[action[3..]] = (setType.Name, Tables.Read(Tables.Open(setType, buffer, at.Position)));
            return Reply(builder, request.Action, ResponsePayload.Okay, Okay(builder, action));
        }

        if (!action.StartsWith("Get"))
            return Reply(builder, request.Action, ResponsePayload.Okay, Okay(builder, action));

        var (payload, fields) = Settings.TryGetValue(action[3..], out var stored)
            ? stored
            : (action[3..], StartingValues.GetValueOrDefault(action[3..]) ?? []);
        if (!Enum.TryParse<ResponsePayload>(payload, out var payloadType) || PayloadTable(payload) is not { } getType)
            return Reply(builder, request.Action, ResponsePayload.Okay, Okay(builder, action));

        var reply = Reply(builder, request.Action, payloadType, Tables.Build(builder, getType, fields));
        publish([.. ResponseTopic, .. reply]);
        return reply;
    }

    private static Type? PayloadTable(string name) => typeof(Response).Assembly.GetType("AudioEngine." + name);

    private static int Okay(FlatBufferBuilder builder, string action) =>
        global::AudioEngine.Okay.CreateOkay(builder, builder.CreateString(action + " done")).Value;

    private static byte[] Reply(FlatBufferBuilder builder, global::AudioEngine.Action action, ResponsePayload payloadType, int payload)
    {
        var response = Response.CreateResponse(builder, action, payloadType, payload);
        Message.StartMessage(builder);
        Message.AddContentType(builder, MessageType.Response);
        Message.AddContent(builder, response.Value);
        Message.FinishMessageBuffer(builder, Message.EndMessage(builder));
        return builder.SizedByteArray();
    }
}
