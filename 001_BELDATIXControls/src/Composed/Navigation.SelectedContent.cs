/*
 * Adds two Avalonia direct properties to the Navigation control: SelectedContent holds a control
 * and OpenPaneLength holds a grid length, and both may be null. Each property keeps its value in a
 * private field, and its setter goes through SetAndRaise so bindings see changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;

namespace BELDATIX.Controls.Composed;

[PseudoClasses(":collapsed")]
public partial class Navigation : UserControl
{
    /// <summary>
    /// Direct properties read and write the field through these accessor lambdas instead of the
    /// property store, so both lambdas must match the CLR property.
    /// </summary>
    public static readonly DirectProperty<Navigation, Control?> SelectedContentProperty =
        AvaloniaProperty.RegisterDirect<Navigation, Control?>(nameof(SelectedContent), o => o.SelectedContent, (o, v) => o.SelectedContent = v);

    public static readonly DirectProperty<Navigation, GridLength?> OpenPaneLengthProperty =
        AvaloniaProperty.RegisterDirect<Navigation, GridLength?>(nameof(OpenPaneLength), o => o.OpenPaneLength, (o, v) => o.OpenPaneLength = v);

    private Control? _selectedContent;
    private GridLength? _openPaneLength;

    public Control? SelectedContent
    {
        get => _selectedContent;
        // SetAndRaise only assigns and raises a change notification when the new value differs
        // from the stored one.
        set => SetAndRaise(SelectedContentProperty, ref _selectedContent, value);
    }

    public GridLength? OpenPaneLength
    {
        get => _openPaneLength;
        set => SetAndRaise(OpenPaneLengthProperty, ref _openPaneLength, value);
    }
}
