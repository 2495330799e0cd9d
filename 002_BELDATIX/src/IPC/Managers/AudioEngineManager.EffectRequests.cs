/*
 * Exposes the audio engine's effect, gain, equaliser, spatial and routing settings as get and set
 * methods on the manager, each a thin wrapper around a matching Internal call defined elsewhere in
 * the class. Every wrapper passes its whole body as a delegate to WithClientLock, so the shared
 * _isConnected flag is read and the Internal call is made inside that delegate. When _isConnected
 * is false the delegate returns null and makes no call. Otherwise it logs the request with its
 * arguments, makes the call, logs and swallows any exception, and returns Task.CompletedTask. The
 * get methods take no arguments, and no returned Task ever carries a setting's value.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using NetMQ;
using BELDATIX.Messages.Services;
using Serilog;
using Splat;
using BELDATIX.Services;

namespace BELDATIX.IPC.Managers;

internal partial class AudioEngineManager : ObservableObject, IServiceManager, IService, IDisposable, IRecipient<ServiceStatusChangedMessage>
{
    /// <summary>
    /// Requests both noise-suppression on/off states. Its body is the template every method in this
    /// file repeats: connection check, information log, Internal call inside try, error log on
    /// failure, completed task.
    /// </summary>
    public Task GetMicNoiseSuppressionStatesAsync()
    {
        // The body is a delegate handed to WithClientLock. What the caller receives is whatever
        // WithClientLock returns for that delegate's result, so the null and completed-task
        // results below reach the caller only through it.
        return WithClientLock(() =>
        {
            // When disconnected, the delegate yields null instead of Task.CompletedTask. Neither
            // the information log nor the Internal call runs, so a request skipped this way leaves
            // no trace in the log.
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicNoiseSuppressionStatesAsync()");
            // Only the Internal call sits inside try. Any exception it throws is logged at error
            // level and not rethrown, so a caller cannot tell a failed request from a successful
            // one.
            try
            {
                InternalGetMicNoiseSuppressionStates();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicNoiseSuppressionStatesAsync");
            }
            
            // Reached both after success and after a caught exception, so the delegate's result is
            // the same completed task either way.
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sends both suppression flags in a single call. The two booleans are passed positionally,
    /// first then second, so swapping the arguments at a call site silently swaps which flag is
    /// changed.
    /// </summary>
    public Task SetMicNoiseSuppressionStatesAsync(bool suppressionOneEnabled, bool suppressionTwoEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // SuppressionOne and SuppressionTwo are Serilog template properties, so each flag is
            // captured as a named structured field, not only as text in the rendered message.
            Log.Information("AudioEngineManager SetMicNoiseSuppressionStatesAsync(SuppressionOne: {SuppressionOne}, SuppressionTwo: {SuppressionTwo})", suppressionOneEnabled, suppressionTwoEnabled);
            try
            {
                InternalSetMicNoiseSuppressionStates(suppressionOneEnabled, suppressionTwoEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicNoiseSuppressionStatesAsync");
            }
            
            // Returned even when the Internal call threw, so awaiting this method always completes
            // without an exception once the connection check has passed.
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the numeric level of the first suppression setting. Like every getter here, it
    /// passes no arguments to its Internal call.
    /// </summary>
    public Task GetMicNoiseSuppression1LevelAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicNoiseSuppression1LevelAsync()");
            try
            {
                InternalGetMicNoiseSuppression1Level();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicNoiseSuppression1LevelAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// level is forwarded unchanged. Nothing here checks a range or clamps the value, so any float,
    /// including NaN or infinity, reaches InternalSetMicNoiseSuppression1Level.
    /// </summary>
    public Task SetMicNoiseSuppression1LevelAsync(float level)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // {Level} captures the raw float as a structured property. For example, a call with
            // 0.5 logs Level as 0.5 with no rounding or unit added.
            Log.Information("AudioEngineManager SetMicNoiseSuppression1LevelAsync({Level})", level);
            try
            {
                InternalSetMicNoiseSuppression1Level(level);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicNoiseSuppression1LevelAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the first setting's level as a name rather than a number. The numeric and named
    /// forms are separate requests that use separate Internal calls.
    /// </summary>
    public Task GetMicNoiseSuppression1LevelNameAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicNoiseSuppression1LevelNameAsync()");
            try
            {
                InternalGetMicNoiseSuppression1LevelName();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicNoiseSuppression1LevelNameAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// The level name is a string passed through exactly as given. A null or empty string is
    /// neither rejected nor replaced here, and the comparison or lookup of names is left to
    /// InternalSetMicNoiseSuppression1LevelName.
    /// </summary>
    public Task SetMicNoiseSuppression1LevelNameAsync(string level)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetMicNoiseSuppression1LevelNameAsync({Level})", level);
            try
            {
                InternalSetMicNoiseSuppression1LevelName(level);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicNoiseSuppression1LevelNameAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Second-setting counterpart of the name getter above. It differs only in the Internal call it
    /// makes and in its log texts.
    /// </summary>
    public Task GetMicNoiseSuppression2LevelNameAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicNoiseSuppression2LevelNameAsync()");
            try
            {
                InternalGetMicNoiseSuppression2LevelName();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicNoiseSuppression2LevelNameAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the second setting's level name, following the same pass-through rule as the
    /// first-setting name setter: the string is not validated here.
    /// </summary>
    public Task SetMicNoiseSuppression2LevelNameAsync(string level)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetMicNoiseSuppression2LevelNameAsync({Level})", level);
            try
            {
                InternalSetMicNoiseSuppression2LevelName(level);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicNoiseSuppression2LevelNameAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the microphone multi-band compressor settings. From this method on, the error texts
    /// drop the Async suffix that the information lines keep, so a log search by method name needs
    /// both spellings.
    /// </summary>
    public Task GetMicMultiBandCompressorAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicMultiBandCompressorAsync()");
            try
            {
                InternalGetMicMultiBandCompressor();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicMultiBandCompressor");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// thresh and makeup always travel together in one call. A caller that wants to change only one
    /// of them must still supply the current value of the other.
    /// </summary>
    public Task SetMicMultiBandCompressorAsync(float thresh, float makeup)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // Both floats are logged as named properties, Thresh and Makeup, before the call. This
            // lets a log reader match an error line that follows to the exact values that were
            // attempted.
            Log.Information("AudioEngineManager SetMicMultiBandCompressorAsync(Thresh: {Thresh}, Makeup: {Makeup})", thresh, makeup);
            try
            {
                InternalSetMicMultiBandCompressor(thresh, makeup);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicMultiBandCompressor");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the microphone input gain.
    /// </summary>
    public Task GetMicInputGainAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicInputGainAsync()");
            try
            {
                InternalGetMicInputGain();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicInputGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// gain is forwarded untouched. Its units and limits are whatever InternalSetMicInputGain
    /// accepts, because no conversion or bound is applied here.
    /// </summary>
    public Task SetMicInputGainAsync(float gain)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetMicInputGainAsync({Gain})", gain);
            try
            {
                InternalSetMicInputGain(gain);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicInputGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Output-side twin of the input gain getter. Only the Internal call and the log texts differ.
    /// </summary>
    public Task GetMicOutputGainAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetMicOutputGainAsync()");
            try
            {
                InternalGetMicOutputGain();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetMicOutputGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the microphone output gain. The input and output setters differ only in the Internal
    /// call they make, so choosing the right method is the only thing that routes a value to the
    /// intended gain.
    /// </summary>
    public Task SetMicOutputGainAsync(float gain)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetMicOutputGainAsync({Gain})", gain);
            try
            {
                InternalSetMicOutputGain(gain);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetMicOutputGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the headphone model setting.
    /// </summary>
    public Task GetHeadphoneModelAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetHeadphoneModelAsync()");
            try
            {
                InternalGetHeadphoneModel();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetHeadphoneModel");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// model is an int passed on unchanged. This code gives no meaning to particular values and
    /// does not validate them, so an out-of-range number reaches InternalSetHeadphoneModel.
    /// </summary>
    public Task SetHeadphoneModelAsync(int model)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetHeadphoneModelAsync({Model})", model);
            try
            {
                InternalSetHeadphoneModel(model);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetHeadphoneModel");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the chat spatial position.
    /// </summary>
    public Task GetChatSpatialPositionAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetChatSpatialPositionAsync()");
            try
            {
                InternalGetChatSpatialPosition();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetChatSpatialPosition");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// position is a free-form string forwarded as given. Null or unknown strings are not filtered
    /// here, and the logged {Position} shows exactly what was sent.
    /// </summary>
    public Task SetChatSpatialPositionAsync(string position)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetChatSpatialPositionAsync({Position})", position);
            try
            {
                InternalSetChatSpatialPosition(position);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetChatSpatialPosition");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the head-tracking azimuth.
    /// </summary>
    public Task GetHeadTrackingAzimuthAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetHeadTrackingAzimuthAsync()");
            try
            {
                InternalGetHeadTrackingAzimuth();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetHeadTrackingAzimuth");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// angle is forwarded without wrapping or normalising. For example, 370 and 10 reach
    /// InternalSetHeadTrackingAzimuth as two different values, and a negative angle stays negative.
    /// </summary>
    public Task SetHeadTrackingAzimuthAsync(float angle)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetHeadTrackingAzimuthAsync({Angle})", angle);
            try
            {
                InternalSetHeadTrackingAzimuth(angle);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetHeadTrackingAzimuth");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the per-channel fader values.
    /// </summary>
    public Task GetPerChannelFadersAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetPerChannelFadersAsync()");
            try
            {
                InternalGetPerChannelFaders();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetPerChannelFaders");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Takes all faders in one array rather than one call per channel, so updating a single channel
    /// still means sending the whole array.
    /// </summary>
    public Task SetPerChannelFadersAsync(float[] faders)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // Only the array length is logged, such as FadersLength: 8, not the levels.
            // faders.Length is read here, outside the try, so a null array throws out of the
            // delegate instead of reaching the catch below.
            Log.Information("AudioEngineManager SetPerChannelFadersAsync(FadersLength: {FadersLength})", faders.Length);
            try
            {
                InternalSetPerChannelFaders(faders);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetPerChannelFaders");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the limiter's on/off state.
    /// </summary>
    public Task GetLimiterStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetLimiterStateAsync()");
            try
            {
                InternalGetLimiterState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetLimiterState");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// enabled is sent as given. Calling twice with the same value makes two requests, because
    /// nothing here compares it with a previous state.
    /// </summary>
    public Task SetLimiterStateAsync(bool enabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetLimiterStateAsync({Enabled})", enabled);
            try
            {
                InternalSetLimiterState(enabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetLimiterState");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the limiter threshold and makeup values.
    /// </summary>
    public Task GetLimiterParametersAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetLimiterParametersAsync()");
            try
            {
                InternalGetLimiterParameters();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetLimiterParameters");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Like the compressor setter, it sends threshold and makeup together, so both must be supplied
    /// on every call.
    /// </summary>
    public Task SetLimiterParametersAsync(float threshold, float makeup)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetLimiterParametersAsync(Threshold: {Threshold}, Makeup: {Makeup})", threshold, makeup);
            try
            {
                InternalSetLimiterParameters(threshold, makeup);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetLimiterParameters");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the front and rear spatial width values.
    /// </summary>
    public Task GetSpatialWidthControlAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetSpatialWidthControlAsync()");
            try
            {
                InternalGetSpatialWidthControl();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetSpatialWidthControl");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// frontWidth and rearWidth are positional floats of the same type. Swapping them at a call
    /// site compiles and silently exchanges front with rear.
    /// </summary>
    public Task SetSpatialWidthControlAsync(float frontWidth, float rearWidth)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetSpatialWidthControlAsync(FrontWidth: {FrontWidth}, RearWidth: {RearWidth})", frontWidth, rearWidth);
            try
            {
                InternalSetSpatialWidthControl(frontWidth, rearWidth);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSpatialWidthControl");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the pre-gain volume.
    /// </summary>
    public Task GetPreGainVolumeAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetPreGainVolumeAsync()");
            try
            {
                InternalGetPreGainVolume();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetPreGainVolume");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// vol is passed on without clamping or conversion.
    /// </summary>
    public Task SetPreGainVolumeAsync(float vol)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetPreGainVolumeAsync({Vol})", vol);
            try
            {
                InternalSetPreGainVolume(vol);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetPreGainVolume");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the bass boost gain.
    /// </summary>
    public Task GetBassBoostGainAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetBassBoostGainAsync()");
            try
            {
                InternalGetBassBoostGain();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetBassBoostGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// gain is forwarded unchanged to InternalSetBassBoostGain. It shares only a parameter name
    /// with the microphone gain setters and uses a separate Internal call.
    /// </summary>
    public Task SetBassBoostGainAsync(float gain)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetBassBoostGainAsync({Gain})", gain);
            try
            {
                InternalSetBassBoostGain(gain);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetBassBoostGain");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the output parametric EQ on/off state. This method and the EQ methods after it lack
    /// the Async suffix, but they build their Task the same way as the rest.
    /// </summary>
    public Task GetOutputParametricEQState()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetOutputParametricEQState()");
            try
            {
                InternalGetOutputParametricEQState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetOutputParametricEQState");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Turns the output EQ on or off without touching its band settings, which are sent by a
    /// separate method.
    /// </summary>
    public Task SetOutputParametricEQState(bool enabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetOutputParametricEQState({Enabled})", enabled);
            try
            {
                InternalSetOutputParametricEQState(enabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetOutputParametricEQState");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the output parametric EQ band settings.
    /// </summary>
    public Task GetOutputParametricEQSettings()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetOutputParametricEQSettings()");
            try
            {
                InternalGetOutputParametricEQSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetOutputParametricEQSettings");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sends the output EQ as four arrays in one call. They are passed on together and unchanged,
    /// and no array is checked for length or content here.
    /// </summary>
    public Task SetOutputParametricEQSettings(float[] freqs, float[] bandWidths, float[] gains, int[] types)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // Each .Length is read outside the try, so a null array among the four throws out of
            // the delegate rather than reaching the catch. The four logged lengths, for example
            // 10, 10, 10, 10, are the only record here of how many entries were sent in each.
            Log.Information("AudioEngineManager SetOutputParametricEQSettings(FreqsLength: {FreqsLength}, BandWidthsLength: {BandWidthsLength}, GainsLength: {GainsLength}, TypesLength: {TypesLength})", freqs.Length, bandWidths.Length, gains.Length, types.Length);
            try
            {
                InternalSetOutputParametricEQSettings(freqs, bandWidths, gains, types);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetOutputParametricEQSettings");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the input parametric EQ band settings. The file has no input EQ state pair, only
    /// this settings pair.
    /// </summary>
    public Task GetInputParametricEQSettings()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetInputParametricEQSettings()");
            try
            {
                InternalGetInputParametricEQSettings();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetInputParametricEQSettings");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Input-side counterpart of the output EQ settings setter, with the same four-array shape, the
    /// same argument order and the same null rule for the log line.
    /// </summary>
    public Task SetInputParametricEQSettings(float[] freqs, float[] bandWidths, float[] gains, int[] types)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            // Logging lengths rather than contents keeps the line short however many entries the
            // arrays hold.
            Log.Information("AudioEngineManager SetInputParametricEQSettings(FreqsLength: {FreqsLength}, BandWidthsLength: {BandWidthsLength}, GainsLength: {GainsLength}, TypesLength: {TypesLength})", freqs.Length, bandWidths.Length, gains.Length, types.Length);
            try
            {
                InternalSetInputParametricEQSettings(freqs, bandWidths, gains, types);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetInputParametricEQSettings");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the upmix on/off state.
    /// </summary>
    public Task GetUpmixStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetUpmixStateAsync()");
            try
            {
                InternalGetUpmixState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetUpmixStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// isEnabled is sent as given, with no comparison against the last known state.
    /// </summary>
    public Task SetUpmixStateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetUpmixStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetUpmixState(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetUpmixStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the upmix height on/off state.
    /// </summary>
    public Task GetUpmixHeightStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetUpmixHeightStateAsync()");
            try
            {
                InternalGetUpmixHeightState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetUpmixHeightStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Toggles the height setting through its own Internal call. This code does not tie it to the
    /// main upmix flag, so either flag can be sent regardless of the other's value.
    /// </summary>
    public Task SetUpmixHeightStateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetUpmixHeightStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetUpmixHeightState(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetUpmixHeightStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the 12-channel output on/off state.
    /// </summary>
    public Task GetOutput12ChStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetOutput12ChStateAsync()");
            try
            {
                InternalGetOutput12ChState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetOutput12ChStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Toggles 12-channel output. It is a single boolean request, and no channel layout data
    /// travels with it.
    /// </summary>
    public Task SetOutput12ChStateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetOutput12ChStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetOutput12ChState(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetOutput12ChStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the 12-channel surround swap state.
    /// </summary>
    public Task GetSurroundChSwap12StateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetSurroundChSwap12StateAsync()");
            try
            {
                InternalGetSurroundChSwap12State();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetSurroundChSwap12StateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the 12-channel surround swap flag. It is independent of the 8-channel swap setter
    /// below, which uses its own Internal call.
    /// </summary>
    public Task SetSurroundChSwap12StateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetSurroundChSwap12StateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetSurroundChSwap12State(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSurroundChSwap12StateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the 8-channel surround swap state.
    /// </summary>
    public Task GetSurroundChSwap8StateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetSurroundChSwap8StateAsync()");
            try
            {
                InternalGetSurroundChSwap8State();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetSurroundChSwap8StateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the 8-channel surround swap flag. This code does not coordinate it with the 12-channel
    /// flag or with the 12-channel output state.
    /// </summary>
    public Task SetSurroundChSwap8StateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetSurroundChSwap8StateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetSurroundChSwap8State(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSurroundChSwap8StateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the software output mute state.
    /// </summary>
    public Task GetSoftwareOutputMuteStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetSoftwareOutputMuteStateAsync()");
            try
            {
                InternalGetSoftwareOutputMuteState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetSoftwareOutputMuteStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the software output mute flag. As with every setter here, a failed send is only logged,
    /// so a caller awaiting this cannot tell whether the mute took effect.
    /// </summary>
    public Task SetSoftwareOutputMuteStateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetSoftwareOutputMuteStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetSoftwareOutputMuteState(isEnabled);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send SetSoftwareOutputMuteStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Requests the chat microphone echo cancellation state.
    /// </summary>
    public Task GetChatMicEchoCancellationStateAsync()
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager GetChatMicEchoCancellationStateAsync()");
            try
            {
                InternalGetChatMicEchoCancellationState();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to send GetChatMicEchoCancellationStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }

    /// <summary>
    /// Sets the chat microphone echo cancellation flag. When disconnected it returns null without
    /// logging, like every other method in this file.
    /// </summary>
    public Task SetChatMicEchoCancellationStateAsync(bool isEnabled)
    {
        return WithClientLock(() =>
        {
            if (!_isConnected)
                return null;

            Log.Information("AudioEngineManager SetChatMicEchoCancellationStateAsync({IsEnabled})", isEnabled);
            try
            {
                InternalSetChatMicEchoCancellationState(isEnabled);
            }
            catch (Exception ex)
            {
                // The error text matches this method's name, so a logged failure points straight
                // to this setter rather than to the getter above.
                Log.Error(ex, "Failed to send SetChatMicEchoCancellationStateAsync");
            }
            
            return Task.CompletedTask;
        });
    }
}
