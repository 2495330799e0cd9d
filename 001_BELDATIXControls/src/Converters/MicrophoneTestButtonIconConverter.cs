using System;
using System.Globalization;
using Avalonia.Data.Converters;
using BELDATIX.Controls.Composed.Audio;

namespace BELDATIX.Controls.Converters;

/// <summary>
/// The icon of the microphone test button for its state: record to start, stop while recording,
/// and stop while the recording plays back.
/// </summary>
public class MicrophoneTestButtonIconConverter : IValueConverter
{
    public static readonly MicrophoneTestButtonIconConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value switch
        {
            MicrophoneState.Record => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-mic-stop.svg",
            MicrophoneState.Playback => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-mic-stop.svg",
            _ => "avares://BELDATIX.Controls/Assets/Icons/Audio/icon-mic-record.svg",
        };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
