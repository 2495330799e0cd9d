/*
 * Scales a container width by a percentage to size a progress fill in a multi-binding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Avalonia.Data.Converters;

namespace BELDATIX.Views.General.DeviceManager;

internal class UpdateProgressToWidthConverter : IMultiValueConverter
{
   public static readonly UpdateProgressToWidthConverter Instance = new();

   public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
   {
      // Needs exactly two values, an int width and then a double percent: 300 and 45.0 give 135.0,
      // and anything else returns 0.
      if (values.Count == 2 && values[0] is int containerWidth && values[1] is double progress)
      {
         return progress * containerWidth / 100.0;
      }

      return 0;
   }
}
