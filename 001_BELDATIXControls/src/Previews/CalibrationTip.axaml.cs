/*
 * Draws a popup-shaped outline with its arrow at the bottom over the control, filling and stroking
 * it with the theme's background and border colours. A handler for resource changes re-measures
 * and redraws it, and is attached in the constructor and on load and detached on unload.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Previews;

public partial class CalibrationTip : UserControl
{
    public static readonly StyledProperty<CalibrationElement?> KeyProperty = AvaloniaProperty.Register<CalibrationTip, CalibrationElement?>(nameof(Key));

    public CalibrationElement? Key {
        get => GetValue(KeyProperty);
        set => SetValue(KeyProperty, value);
    }

    public CalibrationTip()
    {
        InitializeComponent();
        // Theme or resource changes trigger a re-measure and a redraw, so the outline is drawn in
        // the new colours.
        ResourcesChanged += OnResourcesChanged;
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        // Removing before adding keeps a single subscription, because the constructor has already
        // attached the handler and a control can be loaded more than once.
        ResourcesChanged -= OnResourcesChanged;
        ResourcesChanged += OnResourcesChanged;
    }

    protected override void OnUnloaded(RoutedEventArgs e)
    {
        base.OnUnloaded(e);
        // Detached here to pair with the subscription made on load.
        ResourcesChanged -= OnResourcesChanged;
    }

    void OnResourcesChanged(object? sender, ResourcesChangedEventArgs e)
    {
        InvalidateMeasure();
        InvalidateVisual();
    }

    public override void Render(DrawingContext context)
    {
        base.Render(context);
        
        // Falls back to the default variant when the application reports none.
        var theme = Application.Current.ActualThemeVariant ?? ThemeVariant.Default;
        TryGetResource("BackgroundColor", theme, out var bgColor);
        TryGetResource("BorderColor", theme, out var borderColor);
        
        // The rectangle starts at zero because rendering uses local coordinates, not the control's
        // position in its parent; the second geometry is not used.
        var (pathGeom, _) = PathGeometryHelper.CreatePopupPathGeometries(new Rect(default, Bounds.Size), ArrowPosition.Bottom, 4, 16, 9, 2);

        // If either resource is missing or is not a Color, nothing beyond the base rendering is
        // drawn.
        if (bgColor is Color c1 && borderColor is Color c2) {
            context.DrawGeometry(new SolidColorBrush(c1), null, pathGeom);
            context.DrawGeometry(null, new Pen(new SolidColorBrush(c2)), pathGeom);
        }
    }
}
