using System;
using System.Globalization;

using Avalonia.Data.Converters;

namespace BELDATIX.Views.General.DeviceManager;

/// <summary>
/// Scales a 0–100 progress percentage to a sweep angle, e.g. 25 gives 90 degrees.
/// </summary>
internal class UpdateProgressToAngleConverter : IValueConverter
{
   public static readonly UpdateProgressToAngleConverter Instance = new();

   public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      return value is int progress ? progress * 360.0 / 100.0 : 0.0;
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
