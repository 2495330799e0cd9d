// Stand-in for beldatix-srv-light-engine, the lighting service that LightEngineLauncherService
// starts from Assets/Services with "server, server first, server last, publisher first, publisher
// last" and LightEngineManager talks to. StartEngine keeps the device's key positions and answers
// with the topic its frames go out on; the effect actions keep each device's list of effects
// (insert, update, remove at an index, clear, replace all) and are acknowledged by sending the
// message back, and each change is written to stdout. Every 200 ms each started device gets a
// FramesData message on its topic that paints each key with its effects stacked as the app lists
// them, the first (index 0, where the app inserts a new effect) on top: an effect covers the
// positions it names (all keys when it names none) with the first colour it holds, blended by its
// opacity.
using Google.FlatBuffers;
using LightEngine;
using Action = LightEngine.Action;

namespace BELDATIX.Stubs.Services.LightEngineService;

internal static class Program
{
    private sealed record Effect(HashSet<(int X, int Y)>? Positions, (byte R, byte G, byte B)? Color, double Opacity, string Kind = "")
    {
        public override string ToString() =>
            $"{Kind} {(Color is var (r, g, b) ? $"#{r:X2}{g:X2}{b:X2}" : "-")} x{Opacity:0.##} on {(Positions is null ? "all" : Positions.Count.ToString())} keys";
    }

    private sealed class Engine
    {
        public byte[] Topic = [];
        public List<(ushort X, ushort Y)> Keys = [];
        public List<Effect> Effects = [];
    }

    private static readonly Dictionary<ulong, Engine> Engines = new();

    private static void Main(string[] args)
    {
        var (server, publisher) = ServiceHost.Ports(args, (1110, 1115), (2220, 2225));
        ServiceHost.Run("beldatix-srv-light-engine", server, publisher, Answer, [], PublishFrames, 200);
    }

    private static byte[] Answer(byte[] bytes, Action<byte[]> publish)
    {
        var message = Message.GetRootAsMessage(new ByteBuffer(bytes));
        var baseId = message.BaseId;
        Engines.TryGetValue(baseId, out var engine);
        switch (message.ActionType)
        {
            case Action.StartEngine:
                var start = message.ActionAsStartEngine();
                if (engine is null)
                    Engines[baseId] = engine = new Engine { Topic = [0x0C, (byte)Engines.Count, (byte)(Engines.Count >> 8)] };
                engine.Keys = [];
                for (var i = 0; i < start.PositionKeyCodesLength; i++)
                {
                    // The app leaves an empty slot (offset 0) for a layout element that is not a key.
                    try
                    {
                        if (start.PositionKeyCodes(i)?.Position is { } position)
                            engine.Keys.Add((position.X, position.Y));
                    }
                    catch (Exception ex) when (ex is ArgumentOutOfRangeException or IndexOutOfRangeException)
                    {
                    }
                }
                return Started(baseId, engine.Topic);
            case Action.StopEngine:
                Engines.Remove(baseId);
                break;
            case Action.InsertEffect when engine is not null:
                var insert = message.ActionAsInsertEffect();
                engine.Effects.Insert((int)Math.Min(insert.Index, (ulong)engine.Effects.Count), Read(insert.LightEffect));
                break;
            case Action.UpdateEffect when engine is not null && message.ActionAsUpdateEffect().Index < (ulong)engine.Effects.Count:
                var update = message.ActionAsUpdateEffect();
                engine.Effects[(int)update.Index] = Read(update.LightEffect);
                break;
            case Action.RemoveEffect when engine is not null && message.ActionAsRemoveEffect().Index < (ulong)engine.Effects.Count:
                engine.Effects.RemoveAt((int)message.ActionAsRemoveEffect().Index);
                break;
            case Action.ClearAllEffects when engine is not null:
                engine.Effects.Clear();
                break;
            case Action.ReplaceAllEffects when engine is not null:
                var replace = message.ActionAsReplaceAllEffects();
                engine.Effects = Enumerable.Range(0, replace.LightEffectsLength).Select(i => Read(replace.LightEffects(i))).ToList();
                break;
        }
        if (message.ActionType is not (Action.StartEngine or Action.StopEngine) && engine is not null)
            Console.WriteLine($"beldatix-srv-light-engine: {baseId} {message.ActionType}: [{string.Join("; ", engine.Effects)}]");
        return bytes;
    }

    private static byte[] Started(ulong baseId, byte[] topic)
    {
        var builder = new FlatBufferBuilder(64);
        StartEngine.StartStartEngine(builder);
        StartEngine.AddResponseTopic(builder, Topic.CreateTopic(builder, topic[0], topic[1], topic[2]));
        var action = StartEngine.EndStartEngine(builder);
        return Finish(builder, baseId, Action.StartEngine, action.Value);
    }

    private static Effect Read(LightEffect? effect)
    {
        if (effect?.Strategy<Tables.At>() is not { } at
            || typeof(Message).Assembly.GetType("LightEngine." + effect.Value.StrategyType) is not { } strategyType)
            return new Effect(null, null, 0);
        var fields = Tables.Read(Tables.Open(strategyType, at.ByteBuffer, at.Position));
        var positions = fields.GetValueOrDefault("Positions") is object?[] { Length: > 0 } named
            ? named.OfType<Dictionary<string, object?>>().Select(p => (Convert.ToInt32(p["X"]), Convert.ToInt32(p["Y"]))).ToHashSet()
            : null;
        return new Effect(positions, FirstColor(fields), effect.Value.Opacity, effect.Value.StrategyType.ToString());
    }

    private static (byte, byte, byte)? FirstColor(object? value) => value switch
    {
        Dictionary<string, object?> d when d.ContainsKey("R") && d.ContainsKey("G") && d.ContainsKey("B") =>
            (Convert.ToByte(d["R"]), Convert.ToByte(d["G"]), Convert.ToByte(d["B"])),
        Dictionary<string, object?> d => d.Values.Select(FirstColor).FirstOrDefault(c => c is not null),
        object?[] items => items.Select(FirstColor).FirstOrDefault(c => c is not null),
        _ => null,
    };

    private static void PublishFrames(Action<byte[]> publish)
    {
        foreach (var (baseId, engine) in Engines)
        {
            var builder = new FlatBufferBuilder(1024);
            var keys = engine.Keys.Select(key =>
            {
                double r = 0, g = 0, b = 0;
                foreach (var effect in Enumerable.Reverse(engine.Effects))
                    if (effect.Color is var (er, eg, eb) && (effect.Positions is null || effect.Positions.Contains(key)))
                        (r, g, b) = (r + (er - r) * effect.Opacity, g + (eg - g) * effect.Opacity, b + (eb - b) * effect.Opacity);
                PositionColorMap.StartPositionColorMap(builder);
                PositionColorMap.AddPosition(builder, Position.CreatePosition(builder, key.X, key.Y));
                PositionColorMap.AddColor(builder, global::Common.Color.CreateColor(builder, (byte)r, (byte)g, (byte)b));
                return PositionColorMap.EndPositionColorMap(builder);
            }).ToArray();
            var frames = FramesData.CreateFramesData(builder, FramesData.CreatePositionColorVector(builder, keys));
            publish([.. engine.Topic, .. Finish(builder, baseId, Action.FramesData, frames.Value)]);
        }
    }

    private static byte[] Finish(FlatBufferBuilder builder, ulong baseId, Action actionType, int action)
    {
        Message.StartMessage(builder);
        Message.AddBaseId(builder, baseId);
        Message.AddActionType(builder, actionType);
        Message.AddAction(builder, action);
        Message.FinishMessageBuffer(builder, Message.EndMessage(builder));
        return builder.SizedByteArray();
    }
}
