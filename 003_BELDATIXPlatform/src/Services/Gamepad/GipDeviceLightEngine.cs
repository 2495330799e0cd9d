/*
 * Runs the current lighting effect on its own thread at about 30 frames a second. Each frame
 * becomes a FlatBuffers message tagged with BaseId, and its bytes go to every registered handler.
 * ApplyEffect swaps the effect under a lock on the instance, and the loop takes a copy each frame,
 * so a change shows on the next frame. Stop clears the loop flag and joins the thread, and the
 * thread resets the running flag as it exits.
 */
using Google.FlatBuffers;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Platform.Services.Gamepad.Effects;
using System.Collections.ObjectModel;
using System.Threading;

namespace BELDATIX.Platform.Services.Gamepad;

internal class GipDeviceLightEngine
{
    public ulong BaseId { get; private set; }
    ObservableCollection<LightElement> _keys;

    /// <summary>
    /// _running stays true from Start until the loop thread exits, while _stopped is the flag the
    /// loop polls.
    /// </summary>
    private bool _running = false;
    private bool _stopped = true;
    private Thread? _thread;
    private EffectBase? _currentEffect;
    /// <summary>
    /// A handler is added at most once, and a null entry is allowed and skipped when frames are
    /// sent.
    /// </summary>
    private List<Action<byte[]>?> _handlers = [];
    private int _brightness = 100;

    public GipDeviceLightEngine(ulong baseId, ObservableCollection<LightElement> keys)
    {
        BaseId = baseId;
        _keys = keys;
    }

    public void RegisterFrameHandler(Action<byte[]>? handler)
    {
        lock (_handlers)
        {
            if (!_handlers.Contains(handler))
                _handlers.Add(handler);
        }
    }

    public void UnregisterFrameHandler(Action<byte[]>? handler)
    {
        lock (_handlers)
        {
            if (_handlers.Contains(handler))
                _handlers.Remove(handler);
        }
    }

    private void UpdateLights()
    {
        if (!_running)
            return;

        // One builder is reused for every frame, and Clear resets it so that nothing from the
        // previous frame carries over.
        FlatBufferBuilder builder = new(1024 * 2);

        // Each pass waits 1000 / 30 = 33 ms, using integer division, on top of the time the effect
        // takes to run.
        while (!_stopped)
        {
            EffectBase? effect;
            lock (this)
            {
                effect = _currentEffect;
            }
            // The stored brightness is scaled to a factor capped at 1.0, so 50 gives 0.5 and 100
            // or more gives 1.0.
            double brightnessPc = Math.Min(_brightness / 100.0, 1.0);
            brightnessPc = Math.Max(brightnessPc, 0.0);

            builder.Clear();
            // With no effect applied, or an effect that returns null, nothing is sent, but the
            // loop still sleeps.
            Offset<LightEngine.FramesData>? framesData = effect?.Run(_keys, builder, brightnessPc);

            // Only send updates when there's lights to set
            if (framesData.HasValue)
            {
                Offset<LightEngine.Message> message = LightEngine.Message.CreateMessage(builder,
                BaseId,
                      action_type: LightEngine.Action.FramesData,
                      actionOffset: framesData.Value.Value);

                LightEngine.Message.FinishMessageBuffer(builder, message);
                lock (_handlers)
                {
                    foreach (Action<byte[]>? handler in _handlers)
                        handler?.Invoke(builder.SizedByteArray());
                }
            }

            // ~30 FPS
            Thread.Sleep(1000 / 30);
        }

        _running = false;
    }

    public void ApplyEffect(EffectBase newEffect)
    {
        lock (this)
        {
            _currentEffect = newEffect;
        }
    }

    public void Start()
    {
        if (_running)
            return;
        _running = true;
        _stopped = false;

        _thread = new Thread(UpdateLights);
        _thread.Start();
    }

    public void Stop()
    {
        if (!_running)
            return;

        // Join returns only after the loop has ended, so no handler is invoked once Stop returns.
        _stopped = true;
        _thread?.Join();
        _thread = null;
    }

    internal void ChangeBrightness(byte brightness)
    {
        _brightness = brightness;
    }

    internal int GetBrightness()
    {
        return _brightness;
    }
}
