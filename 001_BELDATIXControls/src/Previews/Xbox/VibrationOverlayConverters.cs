using Avalonia;
using Avalonia.Data.Converters;

namespace BELDATIX.Controls.Previews.Xbox
{
    /// <summary>
    /// Value converters for the vibration overlay panel fields.
    /// </summary>
    public static class VibrationOverlayConverters
    {
        /// <summary>
        /// Converts a vibration strength (0-32) to display string.
        /// Returns "-" for 0, the number for 1-32.
        /// </summary>
        public static readonly IValueConverter StrengthToString =
            new FuncValueConverter<int, string>(value => value == 0 ? "-" : value.ToString());
    }
}
