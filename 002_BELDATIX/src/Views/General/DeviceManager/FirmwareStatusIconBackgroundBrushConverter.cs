/*
 * Converts a FirmwareStatus value into a translucent fill brush for the status icon's background,
 * reached through the shared Instance. Any other input, including null, gets a fully transparent
 * brush.
 */
using System;
using System.Globalization;

using Avalonia;
using Avalonia.Data.Converters;
using Avalonia.Media;

using BELDATIX.Models.General;

namespace BELDATIX.Views.General.DeviceManager;

internal class FirmwareStatusIconBackgroundBrushConverter : IValueConverter
{
   public static readonly FirmwareStatusIconBackgroundBrushConverter Instance = new();

   public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      if (value is FirmwareStatus status)
      {
         // Alpha 51 of 255 gives roughly 20% opacity, so each of the four listed statuses only
         // tints the background. Unlisted enum values fall to transparent.
         return status switch
         {
            FirmwareStatus.UpdateAvailable => new SolidColorBrush(Color.FromArgb(51, 247, 181, 0)),
            FirmwareStatus.Updated => new SolidColorBrush(Color.FromArgb(51, 109, 212, 0)),
            FirmwareStatus.Updating => new SolidColorBrush(Color.FromArgb(51, 128, 128, 128)),
            FirmwareStatus.UpdateFailed => new SolidColorBrush(Color.FromArgb(51, 224, 32, 32)),
            _ => new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
         };
      }

      return new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      // Conversion runs one way only, so a two-way binding through this converter would throw
      // here.
      throw new NotImplementedException();
   }
}
