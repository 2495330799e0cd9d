/*
 * Maps a MicrophoneState to a visibility flag, with the converter parameter naming which state
 * should show. A value that is not a MicrophoneState, a parameter that is not a string, or a name
 * that does not parse all yield false. ConvertBack throws.
 */
using Avalonia.Data.Converters;
using BELDATIX.Controls.Composed.Audio;
using System;
using System.Globalization;

namespace BELDATIX.Controls.Converters
{
    public class MicrophoneStateToVisibilityConverter : IValueConverter
    {
        public static readonly MicrophoneStateToVisibilityConverter Instance = new MicrophoneStateToVisibilityConverter();

        /// <summary>
        /// Convert microphone state to a boolean indicating visibility
        /// </summary>
        /// <remarks>
        /// Parameter indicates which state to be visible for (a state name or "NormalOrPlay")
        /// </remarks>
        public object Convert(object value, Type? targetType, object parameter, CultureInfo? culture)
        {
            if(value is MicrophoneState recorderState)
            {
                if (parameter is string rawValues)
                {
                    // The special name NormalOrPlay means every state except Record. It is checked
                    // before any enum parsing.
                    if (rawValues == "NormalOrPlay")
                    {
                        return recorderState != MicrophoneState.Record;
                    }
                    else if (Enum.TryParse(rawValues, out MicrophoneState state))
                    {
                        return recorderState == state;
                    }
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type? targetType, object parameter, CultureInfo? culture)
        {
            throw new NotSupportedException();
        }
    }
}
