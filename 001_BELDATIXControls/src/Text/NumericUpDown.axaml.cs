/*
 * Builds the brush resources that the custom NumericUpDown's template looks up by key, and stores
 * them in the control's own resource dictionary. Most brushes are not fixed colours:
 * CreateDynamicBrush gives each one a binding to a named colour resource, so its colour follows
 * that resource when it changes. A few keys get a brush with a literal colour instead.
 */
using Avalonia.Controls;

namespace BELDATIX.Controls.Text;

public partial class NumericUpDown : Avalonia.Controls.NumericUpDown
{
    /// <summary>
    /// Registers the brushes used by the control template; most follow shared colour resources
    /// </summary>
    private void AddBrushResources()
    {
        // TryAdd keeps any brush already stored under a key, so a value placed in Resources
        // earlier wins. The new brush built for that call is simply not stored.
        this.Resources.TryAdd("ControlForegroundDisabled", CreateDynamicBrush("ColorNeutral900"));
        this.Resources.TryAdd("ControlForegroundInputError", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlForegroundPrimary", CreateDynamicBrush("ColorShadesWhite90"));
        // This brush has a literal colour and no binding, so unlike the dynamic ones it keeps the
        // same colour when shared colour resources or theme variants change.
        this.Resources.TryAdd("ControlForegroundSecondary", new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromUInt32(0xffffff)));
        this.Resources.TryAdd("ControlStrokeDefault", CreateDynamicBrush("ColorShadesBlack40"));
        this.Resources.TryAdd("ControlStrokeError", CreateDynamicBrush("ColorShadesWhite90"));
        this.Resources.TryAdd("ControlStrokeInput", new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromUInt32(0xffffff)));
        this.Resources.TryAdd("ControlStrokeInputActive", CreateDynamicBrush("ColorShadesBlack80"));
        this.Resources.TryAdd("ControlStrokeInputFocus", CreateDynamicBrush("ColorShadesWhite90"));
        this.Resources.TryAdd("ControlStrokeSecondary", new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromUInt32(0xffffff)));
        this.Resources.TryAdd("ControlStrokeSelectedActive", CreateDynamicBrush("SystemAccentColor"));
        this.Resources.TryAdd("ControlStrokeSelectedDisabled", CreateDynamicBrush("ColorShadesWhite90"));
        this.Resources.TryAdd("ControlStrokeSelectedFocus", CreateDynamicBrush("ColorShadesWhite90"));
        this.Resources.TryAdd("ControlSurfaceDefault", CreateDynamicBrush("ColorNeutral900"));
        this.Resources.TryAdd("ControlSurfaceInput", CreateDynamicBrush("ColorNeutral500"));
        this.Resources.TryAdd("ControlSurfaceInputDisabled", CreateDynamicBrush("ColorNeutral100"));
        this.Resources.TryAdd("ControlSurfaceInputFocus", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceInputHover", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceOutlineDefault", CreateDynamicBrush("ColorShadesWhite20"));
        this.Resources.TryAdd("ControlSurfaceOutlineHover", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceSelected", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceSelectedActive", CreateDynamicBrush("ColorShadesWhite60"));
        this.Resources.TryAdd("ControlSurfaceSelectedDisabled", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceSelectedFocus", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("ControlSurfaceWarning", CreateDynamicBrush("ColorShadesWhite20"));
        this.Resources.TryAdd("text-control-button-pressed-background", CreateDynamicBrush("ColorShadesBlack20"));
        this.Resources.TryAdd("text-control-button-pressed-border", CreateDynamicBrush("ColorShadesBlack20"));
    }

    /// <summary>
    /// Returns a new brush on each call, so no two keys share a brush instance. Its Color comes
    /// from the colour resource named by colorKey, not from the key it is registered under.
    /// </summary>
    private Avalonia.Media.SolidColorBrush CreateDynamicBrush(string colorKey)
    {
        var brush = new Avalonia.Media.SolidColorBrush();
        // The resource is looked up from this control outward, through its ancestors up to the
        // application. The binding pushes each new value, so if "ColorNeutral900" is redefined,
        // every brush bound to it is recoloured.
        brush.Bind(Avalonia.Media.SolidColorBrush.ColorProperty, this.GetResourceObservable(colorKey));
        return brush;
    }
}
