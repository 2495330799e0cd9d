/*
 * A user control that shows a status icon with a progress element, defaulting to 20 by 20 pixels.
 * The element named PART_Progress is shown only while Status is Busy, and this is refreshed when
 * the template is applied and whenever Status changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using BELDATIX.Controls.Status;
using System;

namespace BELDATIX.Controls.Status;

public partial class StatusIcon : UserControl
{
    #region Styled Properties

    /// <summary>
    /// Defaults to Busy, so a new icon shows its progress element until another status is set.
    /// </summary>
    public static readonly StyledProperty<StatusIconType> StatusProperty = AvaloniaProperty.Register<StatusIcon, StatusIconType>(nameof(Status), StatusIconType.Busy);

    /// <summary>
    /// Defaults to 0; this class stores the value as given and does no range checking.
    /// </summary>
    public static readonly StyledProperty<double> ProgressProperty = AvaloniaProperty.Register<StatusIcon, double>(nameof(Progress), 0);

    #endregion Styled Properties

    #region Public Properties

    public StatusIconType Status
    {
        get => GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    public double Progress
    {
        get => GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    #endregion Public Properties

    #region Constructors

    /// <summary>
    /// These default sizes apply only to StatusIcon, so an icon with no explicit Width or Height is
    /// 20 by 20.
    /// </summary>
    static StatusIcon()
    {
        WidthProperty.OverrideDefaultValue<StatusIcon>(20);
        HeightProperty.OverrideDefaultValue<StatusIcon>(20);
    }

    public StatusIcon()
    {
        InitializeComponent();
    }

    #endregion Constructors

    #region Overrides

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        // Syncs visibility once at startup, so the default Busy status is shown even if Status is
        // never changed.
        UpdateProgressVisibility();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // Only Status changes affect visibility; changing Progress never reaches this update.
        if (change.Property == StatusProperty)
        {
            UpdateProgressVisibility();
        }
    }

    #endregion Overrides

    #region Private Methods

    private void UpdateProgressVisibility()
    {
        // For example, Busy makes the element visible, and any other status hides it.
        PART_Progress.IsVisible = Status == StatusIconType.Busy;
    }

    #endregion Private Methods
}
