/*
 * Converts a battery level or a BatteryStatusType into what a battery status view binds to: bar
 * width, fill brush, icon path and which parts are visible. Each converter is a stateless one-way
 * FuncValueConverter in a static field, so all bindings share one instance.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace BELDATIX.Controls.Status.Converters;

internal static class BatteryStatusConverters
{
    /// <summary>
    /// Scales a 0–100 level to a width out of 30. For example, level 50 gives 50 / 100 * 30 = 15.
    /// </summary>
    public static readonly IValueConverter BatteryLevelToWidth =
        new FuncValueConverter<double, double>(level => level / 100 * 30);

    /// <summary>
    /// Thresholds are checked from the top down: 30 or more gets the first brush, 10 up to just
    /// under 30 gets the second, and anything lower gets the third.
    /// </summary>
    public static readonly IValueConverter BatteryBrush =
        new FuncValueConverter<double, SolidColorBrush>(level =>
        {
            if (level >= 30) return new SolidColorBrush(0xFF6DD400);
            if (level >= 10) return new SolidColorBrush(0xFFF7B500);
            // less than 10.
            return new SolidColorBrush(0xFFE02020);
        });

    /// <summary>
    /// Any status other than Charging or NotCharging, including Disconnected, gets the unknown
    /// icon.
    /// </summary>
    public static readonly IValueConverter Icon =
        new FuncValueConverter<BatteryStatusType, string>(status => status switch
        {
            BatteryStatusType.Charging =>
                "avares://BELDATIX.Controls/Assets/Icons/Status/icon-battery-charging.svg",
            BatteryStatusType.NotCharging =>
                "avares://BELDATIX.Controls/Assets/Icons/Status/icon-battery-uncharging.svg",
            _ => "avares://BELDATIX.Controls/Assets/Icons/Status/icon-battery-unknown.svg"
        });

    public static readonly IValueConverter LevelIsVisible =
        new FuncValueConverter<BatteryStatusType, bool>(status => status == BatteryStatusType.NotCharging);

    public static readonly IValueConverter TextIsVisible =
        new FuncValueConverter<BatteryStatusType, bool>(status => status != BatteryStatusType.Unknown);

    public static readonly IValueConverter BatteryViewIsVisible =
        new FuncValueConverter<BatteryStatusType, bool>(status => status != BatteryStatusType.Disconnected);

    /// <summary>
    /// This is the exact complement of BatteryViewIsVisible, so only one of the two views is
    /// visible at a time.
    /// </summary>
    public static readonly IValueConverter DisconnectViewIsVisible =
        new FuncValueConverter<BatteryStatusType, bool>(status => status == BatteryStatusType.Disconnected);
}
