/*
 * Keeps an integer angle in degrees that the user sets by pressing and dragging on a canvas, with
 * the Up and Down keys, or with the increase and decrease button handlers. A pointer press starts
 * a drag and sets the angle from the pointer's position relative to the canvas centre, and each
 * move updates it until release. Stepping by one wraps between 0 and 359.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using System;

namespace BELDATIX.Controls.Composed;
public partial class AngleControl : UserControl
{
    /// <summary>
    /// Set on pointer press and cleared on release; pointer moves change Angle only while it is
    /// true.
    /// </summary>
    bool _isDraging = false;

    public static readonly StyledProperty<int> AngleProperty = AvaloniaProperty.Register<AngleControl, int>(nameof(Angle));
    public int Angle
    {
        get { return GetValue(AngleProperty); }
        set { SetValue(AngleProperty, value); }
    }

    public AngleControl() => InitializeComponent();

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        switch (e.Key)
        {
            case Key.Up:
                {
                    IncreaseAngle();
                }
                break;
            case Key.Down:
                {
                    DecreaseAngle();
                }
                break;
        }
    }

    private void Canvas_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        if (_isDraging == false)
        {
            _isDraging = true;
            var point = e.GetCurrentPoint(angleCanvas).Position;
            int angle = CalculateAngleFromPoint(point);
            Angle = angle; //set angle
        }
    }

    private void Canvas_PointerMoved(object sender, PointerEventArgs e)
    {
        if (_isDraging)
        {
            var point = e.GetCurrentPoint(angleCanvas).Position;
            int angle = CalculateAngleFromPoint(point);
            Angle = angle; //set angle
        }
    }

    private void Canvas_PointerReleased(object sender, PointerReleasedEventArgs e)
    {
        if (_isDraging)
        {
            _isDraging = false;
        }
    }

    void OnTextChanging(object sender, TextChangingEventArgs e)
    {
        var textBox = e.Source as Avalonia.Controls.TextBox;
        // Only all-digit text is checked: text too long to parse as an int, or a value of 360 or
        // more, sets Angle to 0.
        if (textBox != null && !string.IsNullOrEmpty(textBox.Text) && System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, @"^\d+$"))
        {
            if (!int.TryParse(textBox.Text, out int value) || value >= 360)
                Angle = 0;
        }
    }

    int CalculateAngleFromPoint(Point point)
    {
        // Atan2 of the offset from the canvas centre gives radians from -π to π, converted to
        // rounded degrees; screen Y grows downward, so a point straight below the centre gives
        // atan2(+y, 0) = π/2, which is 90.
        int angle = Convert.ToInt32(System.Math.Atan2(point.Y - angleCanvas.Bounds.Height / 2, point.X - angleCanvas.Bounds.Width / 2) / System.Math.PI * 180.0);
        // Points above the centre give negative angles, shifted into 0..359, so -90 becomes 270.
        if (angle < 0)
            angle = angle + 360;
        return angle;
    }

    void IncreaseButtonClicked(object sender, RoutedEventArgs e)
    {
        IncreaseAngle();
    }

    void DecreaseButtonClicked(object sender, RoutedEventArgs e)
    {
        DecreaseAngle();
    }

    void IncreaseAngle()
    { 
        // At 359 the step wraps to 0 instead of reaching 360.
        if (Angle < 359)
        {
            Angle = Angle + 1;
        }
        else
        {
            Angle = 0;
        }
    }

    void DecreaseAngle()
    {
        // At 0 the step wraps to 359 instead of going negative.
        if (Angle > 0)
        {
            Angle = Angle - 1;
        }
        else
        {
            Angle = 359;
        }
    }
}
