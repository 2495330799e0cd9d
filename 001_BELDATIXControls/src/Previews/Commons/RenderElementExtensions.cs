using System;
using System.Reflection;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Commons;

/// <summary>
/// Copies of preview elements.
/// </summary>
internal static class RenderElementExtensions
{
    /// <summary>
    /// A new element of the same type with every public property copied; a guide path is copied
    /// too, so moving the clone's guide line leaves the source's in place.
    /// </summary>
    public static T Clone<T>(this T source) where T : RenderElementBase
    {
        var clone = (T)Activator.CreateInstance(source.GetType())!;
        foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                continue;
            var value = property.GetValue(source);
            if (value is GuidePathSegment path)
            {
                value = new GuidePathSegment
                {
                    StartPosition = path.StartPosition,
                    CornerPosition = path.CornerPosition,
                    EndPosition = path.EndPosition,
                    Radian = path.Radian,
                    LineColor = path.LineColor,
                    EllipseColor = path.EllipseColor,
                    LineThickness = path.LineThickness,
                    EllipseRadius = path.EllipseRadius,
                };
            }
            property.SetValue(clone, value);
        }
        return clone;
    }
}
