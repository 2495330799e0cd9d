using System;
using System.Globalization;

using Avalonia.Data.Converters;

using BELDATIX.Models.General;

namespace BELDATIX.Views.General.DeviceManager;

/// <summary>
/// True only while the firmware status is Updating.
/// </summary>
internal class IsFirmwareUpdatingStatusConverter : IValueConverter
{
   public static readonly IsFirmwareUpdatingStatusConverter Instance = new();

   public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      return value is FirmwareStatus.Updating;
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
