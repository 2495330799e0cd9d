/*
 * Avalonia user control that shows a colored indicator for a three-state status, with optional
 * text. Setting Status passes through OnPropertyChanged into UpdateIndicator, which repaints the
 * two named indicator parts.
 */
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace BELDATIX.Controls.Status;

public partial class ActiveStatus : UserControl
{
    /// <summary>
    /// The status this control represents
    /// </summary>
    public static readonly StyledProperty<ActiveStatusType> StatusProperty =
        AvaloniaProperty.Register<ActiveStatus, ActiveStatusType>(
            nameof(Status),
            ActiveStatusType.Inactive);

    /// <summary>
    /// Text to inject in to the Text property
    /// </summary>
    public static readonly StyledProperty<string?> TextProperty =
        AvaloniaProperty.Register<ActiveStatus, string?>(nameof(Text));

    /// <summary>
    /// The status this control represents
    /// </summary>
    public ActiveStatusType Status
    {
        get => GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    /// <summary>
    /// Text to inject in to the Text property
    /// </summary>
    public string? Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ActiveStatus()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates the PART_ fields. Without this call the
        // default Inactive status would show no color, because the default value raises no
        // property change.
        UpdateIndicator();
    }

    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // Only Status affects the indicator, so Text changes skip the repaint.
        if (change.Property == StatusProperty)
            UpdateIndicator();
    }

    private void UpdateIndicator()
    {
        // Any status outside the three cases keeps default(Color), which is all zeros and so fully
        // transparent.
        Color color = default;

        switch (Status)
        {
            case ActiveStatusType.Inactive:
                color = Color.FromArgb(255, 255, 0, 0);
                break;
            case ActiveStatusType.Occupied:
                color = Color.FromArgb(255, 247, 181, 0);
                break;
            case ActiveStatusType.Active:
                color = Color.FromArgb(255, 109, 212, 0);
                break;

        }

        PART_Indicator.Background = new SolidColorBrush(color);
        // The outer part gets the same color at 0.1 opacity, giving a faint tint around the solid
        // inner fill.
        PART_IndicatorOuter.Background = new SolidColorBrush(color, 0.1);
    }
}
