/*
 * Subclasses the Avalonia tab control to draw its own outline, rebuilding two path geometries from
 * the current bounds and item count through PathGeometryHelper. Render fills and strokes the first
 * path with theme brushes and strokes the second. OnSizeChanged uses the second path to clip the
 * template's blur part, which OnApplyTemplate locates.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Commons;

namespace BELDATIX.Controls.Containers;

public partial class TabControl : Avalonia.Controls.TabControl
{
    public TabControl()
    {
        InitializeComponent();
    }

    BlurControl _PART_BlurControl;

    protected override void OnApplyTemplate(Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        _PART_BlurControl = e.NameScope.Find<BlurControl>("PART_BlurControl");
    }

    protected override void OnSizeChanged(SizeChangedEventArgs e)
    {
        base.OnSizeChanged(e);

        // With 3 items the header width is 28 + 3*24 + 2*32 = 164; Render repeats this formula so
        // the clip matches the drawn outline.
        double path_2_width = 28 + Items.Count * 24 + (Items.Count - 1) * 32;
        (var path_1, var path_2) = PathGeometryHelper.CreateTabControlPathGeometries(new Avalonia.Rect(new Point(), Bounds.Size), 8, path_2_width, 40);

        // Stays null until a template containing PART_BlurControl has been applied.
        if (_PART_BlurControl != null)
        {
            _PART_BlurControl.Clip = path_2;
        }
    }

    public override void Render(DrawingContext context)
    {
        base.Render(context);

        var currentThemeVariant = Application.Current!.ActualThemeVariant ?? ThemeVariant.Default;

        TryGetResource("BrushPanelBackground", currentThemeVariant, out var brush_1_obj);
        TryGetResource("BrushGenericBorder", currentThemeVariant, out var brush_2_obj);
        TryGetResource("BrushGenericInnerBorder", currentThemeVariant, out var brush_3_obj);

        // Drawing is skipped when any of the three brush resources is absent for the current theme
        // variant.
        if (brush_1_obj == null || brush_2_obj == null || brush_3_obj == null)
            return;

        // A resource of another brush type makes these casts throw.
        var brush_1 = (SolidColorBrush)brush_1_obj!;
        var brush_2 = (SolidColorBrush)brush_2_obj!;
        var brush_3 = (SolidColorBrush)brush_3_obj!;

        double path_2_width = 28 + Items.Count * 24 + (Items.Count - 1) * 32;
        (var path_1, var path_2) = PathGeometryHelper.CreateTabControlPathGeometries(new Avalonia.Rect(new Point(), Bounds.Size), 8, path_2_width, 40);

        if (path_1 == null && path_2 == null)
            return;

        // The fill goes first so both strokes are drawn on top of it.
        context.DrawGeometry(brush_1, null, path_1);
        context.DrawGeometry(null, new Pen(brush_2), path_1);
        context.DrawGeometry(null, new Pen(brush_3), path_2);
    }
}
