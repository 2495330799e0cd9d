using System;
using System.Globalization;

using Avalonia.Data.Converters;

using BELDATIX.Models.General;

namespace BELDATIX.Views.General.DeviceManager;

/// <summary>
/// Maps a FirmwareStatus to an avares asset URI for the icon; the paths point at the BELDATIX
/// assembly, so renaming it breaks every icon.
/// </summary>
internal class FirmwareStatusIconConverter : IValueConverter
{
   public static readonly FirmwareStatusIconConverter Instance = new();

   public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      if (value is FirmwareStatus status)
      {
         return status switch
         {
            FirmwareStatus.Updated => "avares://BELDATIX/Assets/Settings/Device/icon-firmware-done.svg",
            FirmwareStatus.UpdateAvailable => "avares://BELDATIX/Assets/Settings/Device/icon-firmware-wait.svg",
            FirmwareStatus.Updating => "avares://BELDATIX/Assets/Settings/Device/icon-firmware-updating.svg",
            FirmwareStatus.UpdateFailed => "avares://BELDATIX/Assets/Settings/Device/icon-firmware-failed.svg",
            _ => null
         };
      }

      // Null for non-status input or unlisted statuses leaves the bound image empty.
      return null;
   }

   public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
   {
      throw new NotImplementedException();
   }
}
