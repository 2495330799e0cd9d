/*
 * Converts a FirmwareStatus value into the border brush around the status icon, reached through
 * the shared Instance. It uses the same RGB per status as the background converter but a stronger
 * alpha, and transparent for any other input.
 */
using System;
using System.Globalization;

using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media;

using BELDATIX.Models.General;

namespace BELDATIX.Views.General.DeviceManager;

internal class FirmwareStatusIconBorderBrushConverter : IValueConverter
{
   public static readonly FirmwareStatusIconBorderBrushConverter Instance = new();

   public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      if (value is FirmwareStatus status)
      {
         // Three statuses are fully opaque at alpha 255, while Updating uses 102, about 40%
         // opacity, which keeps its grey border muted.
         return status switch
         {
            FirmwareStatus.UpdateAvailable => new SolidColorBrush(Color.FromArgb(255, 247, 181, 0)),
            FirmwareStatus.Updated => new SolidColorBrush(Color.FromArgb(255, 109, 212, 0)),
            FirmwareStatus.Updating => new SolidColorBrush(Color.FromArgb(102, 128, 128, 128)),
            FirmwareStatus.UpdateFailed => new SolidColorBrush(Color.FromArgb(255, 224, 32, 32)),
            _ => new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
         };
      }

      return new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
