using System;
using System.Globalization;

using Avalonia.Data.Converters;

using BELDATIX.Models.General;

namespace BELDATIX.Views.General.DeviceManager;

/// <summary>
/// True for every firmware status that has an icon, that is any status except None.
/// </summary>
internal class IsFirmwareStatusIconVisibleConverter : IValueConverter
{
   public static readonly IsFirmwareStatusIconVisibleConverter Instance = new();

   public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      return value is FirmwareStatus status && status != FirmwareStatus.None;
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
