/*
 * A calibration panel holding a minimum and maximum sensitivity on a 0 to 100 scale, plus a
 * response shape picked from a dropdown, all as bindable styled properties. Each number box is
 * guarded in three stages. KeyDown previews the text a keystroke would produce and blocks it if
 * invalid. TextChanged copies a value in range into Minimum or Maximum. Losing focus or pointer
 * exit resets the box to the property when its text is out of range. Paste handlers replace the
 * default paste with the same checks. OnPropertyChanged writes property changes back into the
 * boxes and keeps the dropdown and Shape in step, using two flags so these updates do not feed
 * back into each other.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Platform;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Localizable;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace BELDATIX.Controls.Composed.Calibration;

public partial class SensitivityPanel : UserControl
{
    /// <summary>
    /// Pins the canvas to the fixed 0 to 100 scale, then selects the first dropdown entry; through
    /// OnPropertyChanged this sets Shape from that item's name.
    /// </summary>
    public SensitivityPanel()
    {
        InitializeComponent();

        PART_Canvas.Maximum = maxSensitivity;
        PART_Canvas.Minimum = minSensitivity;

        SelectedShapeItem = PART_Shape.Items[0] as DropdownItem;
    }
    /// <summary>
    /// Bounds of the sensitivity scale; the text-box regex also caps input at 100 on its own.
    /// </summary>
    private const int minSensitivity = 0;
    private const int maxSensitivity = 100;
    /// <summary>
    /// Required gap: Maximum is taken from the box only above Minimum + 33, and Minimum only below
    /// Maximum − 33, so accepted pairs differ by at least 34. Example: Minimum 20 lets Maximum be
    /// 54 or more.
    /// </summary>
    private const int minDifference = 33;

    public string Title
    {
        get => GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }
    public static readonly StyledProperty<string> TitleProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(Title));

    public string TitleTip
    {
        get => GetValue(TitleTipProperty);
        set => SetValue(TitleTipProperty, value);
    }
    public static readonly StyledProperty<string> TitleTipProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(TitleTip));

    public int Maximum
    {
        get => GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }
    /// <summary>
    /// Two-way by default, so values taken from the box flow back to a bound source; Minimum is
    /// registered the same way.
    /// </summary>
    public static readonly StyledProperty<int> MaximumProperty = AvaloniaProperty.Register<SensitivityPanel, int>(nameof(Maximum), defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

    public string MaximumTip
    {
        get => GetValue(MaximumTipProperty);
        set => SetValue(MaximumTipProperty, value);
    }
    public static readonly StyledProperty<string> MaximumTipProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(MaximumTip));

    public int Minimum
    {
        get => GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }
    public static readonly StyledProperty<int> MinimumProperty = AvaloniaProperty.Register<SensitivityPanel, int>(nameof(Minimum), defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

    public string MinimumTip
    {
        get => GetValue(MinimumTipProperty);
        set => SetValue(MinimumTipProperty, value);
    }
    public static readonly StyledProperty<string> MinimumTipProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(MinimumTip));

    public string ShapeTip
    {
        get => GetValue(ShapeTipProperty);
        set => SetValue(ShapeTipProperty, value);
    }
    public static readonly StyledProperty<string> ShapeTipProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(ShapeTip));

    public string ButtonText
    {
        get => GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }
    public static readonly StyledProperty<string> ButtonTextProperty = AvaloniaProperty.Register<SensitivityPanel, string>(nameof(ButtonText));

    public ICommand? ButtonCommand
    {
        get => GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }
    public static readonly StyledProperty<ICommand?> ButtonCommandProperty = AvaloniaProperty.Register<SensitivityPanel, ICommand?>(nameof(ButtonCommand));

    public DropdownItem SelectedShapeItem
    {
        get => GetValue(SelectedShapeItemProperty);
        set => SetValue(SelectedShapeItemProperty, value);
    }
    /// <summary>
    /// Holds the dropdown's chosen item and is kept in step with Shape in OnPropertyChanged.
    /// </summary>
    public static readonly StyledProperty<DropdownItem> SelectedShapeItemProperty = AvaloniaProperty.Register<SensitivityPanel, DropdownItem>(nameof(SelectedShapeItem));

    public SensitivityShape Shape
    {
        get => GetValue(ShapeProperty);
        set => SetValue(ShapeProperty, value);
    }
    /// <summary>
    /// Defaults to Smooth, which is also the result for any dropdown item whose name is not
    /// recognised.
    /// </summary>
    public static readonly StyledProperty<SensitivityShape> ShapeProperty = AvaloniaProperty.Register<SensitivityPanel, SensitivityShape>(nameof(Shape), defaultBindingMode: Avalonia.Data.BindingMode.TwoWay, defaultValue: SensitivityShape.Smooth);

    public bool IsShapeAvailable
    {
        get => GetValue(IsShapeAvailableProperty);
        set => SetValue(IsShapeAvailableProperty, value);
    }
    public static readonly StyledProperty<bool> IsShapeAvailableProperty = AvaloniaProperty.Register<SensitivityPanel, bool>(nameof(IsShapeAvailable), defaultValue: true);

    public IEnumerable<int> CustomPoints
    {
        get => GetValue(CustomPointsProperty);
        set => SetValue(CustomPointsProperty, value);
    }
    /// <summary>
    /// The default is six points from 0 to 100 in steps of 20.
    /// </summary>
    public static readonly StyledProperty<IEnumerable<int>?> CustomPointsProperty = AvaloniaProperty.Register<SensitivityPanel, IEnumerable<int>?>(
        nameof(CustomPoints), defaultValue: new int[] { 0, 20, 40, 60, 80, 100 }, defaultBindingMode: Avalonia.Data.BindingMode.TwoWay);

    /// <summary>
    /// The same six values as MovementMarks, in reverse order from 100 down to 0.
    /// </summary>
    public int[] ResponseMarks { get; } = { 100, 80, 60, 40, 20, 0 };
    public int[] MovementMarks { get; } = { 0, 20, 40, 60, 80, 100 };

    /// <summary>
    /// Set while SelectedShapeItem or Shape is being written from the other, so the resulting
    /// change notification is not mapped back again.
    /// </summary>
    private bool _isUpdatingShape = false;
    /// <summary>
    /// True from a key press in either box until the key is released, and around property writes
    /// from paste and from OnPropertyChanged. While it is true, changes to Minimum or Maximum are
    /// not written back into the boxes, so a value taken mid-typing does not overwrite the text.
    /// </summary>
    private bool _isUpdatingValue = false;
    /// <summary>
    /// Gives every panel a default size of 440 by 265 unless one is set.
    /// </summary>
    static SensitivityPanel()
    {
        WidthProperty.OverrideDefaultValue<SensitivityPanel>(440);
        HeightProperty.OverrideDefaultValue<SensitivityPanel>(265);
    }
    /// <summary>
    /// Closes the typing window opened by either KeyDown handler, so later property changes again
    /// update the boxes.
    /// </summary>
    private void InputKeyUp(object? sender, KeyEventArgs e)
    {
        _isUpdatingValue = false;
    }
    /// <summary>
    /// Builds the text the key would produce by replacing the current selection with the digit,
    /// then blocks the key if that text is not a whole number from 0 to 100. It does not compare
    /// with Minimum; Maximum_TextChanged and ValidateMaximum apply that limit.
    /// </summary>
    private void Maximum_KeyDown(object? sender, KeyEventArgs e)
    {
        _isUpdatingValue = true;
        string text = PART_Maximum.Text ?? string.Empty;
        int start = Math.Min(PART_Maximum.SelectionStart, PART_Maximum.SelectionEnd);
        int end = Math.Max(PART_Maximum.SelectionStart, PART_Maximum.SelectionEnd);


        // Modifier, arrow, Back, Delete and IME keys pass unchecked. Deleting can therefore leave
        // text that TextChanged ignores and that ValidateMaximum later resets.
        if (e.Key == Key.LeftShift || e.Key == Key.RightShift || e.Key == Key.LeftAlt || e.Key == Key.RightAlt ||
            e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl || e.Key == Key.Up || e.Key == Key.Down ||
            e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Back || e.Key == Key.Delete ||
            e.Key == Key.ImeProcessed || e.Key == Key.ImeNonConvert || e.Key == Key.ImeModeChange ||
            e.Key == Key.ImeConvert || e.Key == Key.ImeAccept)
        {
            return;
        }
        else if (e.Key >= Key.D0 && e.Key <= Key.D9)
        {
            // Key.D0 to Key.D9 are contiguous, so the offset from D0 is the digit; for example D7
            // − D0 = 7 gives '7'.
            string inputChar = ((char)('0' + (e.Key - Key.D0))).ToString();
            text = text.Substring(0, start) + inputChar + text.Substring(end);
        }
        else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
        {
            string inputChar = ((char)('0' + (e.Key - Key.NumPad0))).ToString();
            text = text.Substring(0, start) + inputChar + text.Substring(end);
        }
        else
        {
            // Any other key is swallowed, including letters, minus and the decimal point.
            e.Handled = true;
            return;
        }
        // Accepts exactly 100, two digits not starting with 0, or one digit, which is 0 to 100
        // without leading zeros. Example: "10" plus 0 gives "100", accepted; another 0 gives
        // "1000", rejected; "0" then 5 gives "05", rejected.
        if (!Regex.IsMatch(text, @"^(100|[1-9]\d|\d)$"))
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// Handles a paste into the maximum box in place of the default paste, reading the clipboard
    /// text asynchronously.
    /// </summary>
    private async void Maximum_PastingFromClipboard(object? sender, RoutedEventArgs e)
    {
        IClipboard? clipboard = TopLevel.GetTopLevel(this)?.Clipboard;
        if (clipboard is not null)
        {
            // Marked handled before the first await. An async void handler returns to the event
            // source at that await, so a later assignment would come too late to stop the default
            // paste.
            e.Handled = true;
            // Any exception while reading the clipboard or parsing is swallowed. Because the
            // default paste is already suppressed, the box and Maximum then stay unchanged.
            try
            {
                string? text = await clipboard.TryGetTextAsync();
                if (text is null)
                {
                    e.Handled = true;
                    return;
                }
                string original = PART_Maximum.Text ?? string.Empty;
                int selectionStart = Math.Min(PART_Maximum.SelectionStart, PART_Maximum.SelectionEnd);
                int selectionEnd = Math.Max(PART_Maximum.SelectionStart, PART_Maximum.SelectionEnd);
                // The pasted text replaces the current selection, as a keystroke would, and the
                // whole result is checked. Example: "8" with the caret at the end and "5" pasted
                // gives "85".
                text = original.Substring(0, selectionStart) + text + original.Substring(selectionEnd);
                if (!Regex.IsMatch(text, @"^(100|[1-9]\d|\d)$"))
                {
                    e.Handled = true;
                    return;
                }
                int value = int.Parse(text);
                // Uses the same lower limit as TextChanged. With Minimum 20, a paste giving 53 or
                // less is dropped and the box keeps its text.
                if (value <= Minimum + minDifference)
                {
                    e.Handled = true;
                    return;
                }
                // The default paste is suppressed, so the spliced full text, already checked, is
                // written into the box here.
                PART_Maximum.Text = text;
                // Raised around the write so that OnPropertyChanged leaves the box text just set
                // alone.
                _isUpdatingValue = true;
                Maximum = value;
                _isUpdatingValue = false;
            }
            catch
            {
                e.Handled = true;
                return;
            }
        }
    }
    /// <summary>
    /// Copies the box into Maximum only when the number is above Minimum + 33 and at most 100.
    /// Intermediate text while typing is ignored and Maximum keeps its last accepted value; with
    /// Minimum 20, "5" on the way to "54" is an example.
    /// </summary>
    private void Maximum_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (int.TryParse(PART_Maximum.Text, out int value))
        {
            if (value <= Minimum + minDifference || value > maxSensitivity)
                return;
            Maximum = value;
        }
    }
    /// <summary>
    /// Works like Maximum_KeyDown, but also blocks a digit that would make the number reach or pass
    /// Maximum. This check is looser than the 33 gap, which Minimum_TextChanged and ValidateMinimum
    /// enforce.
    /// </summary>
    private void Minimum_KeyDown(object? sender, KeyEventArgs e)
    {
        _isUpdatingValue = true;
        string text = PART_Minimum.Text ?? string.Empty;
        int start = Math.Min(PART_Minimum.SelectionStart, PART_Minimum.SelectionEnd);
        int end = Math.Max(PART_Minimum.SelectionStart, PART_Minimum.SelectionEnd);


        if (e.Key == Key.LeftShift || e.Key == Key.RightShift || e.Key == Key.LeftAlt || e.Key == Key.RightAlt ||
            e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl || e.Key == Key.Up || e.Key == Key.Down ||
            e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Back || e.Key == Key.Delete ||
            e.Key == Key.ImeProcessed || e.Key == Key.ImeNonConvert || e.Key == Key.ImeModeChange ||
            e.Key == Key.ImeConvert || e.Key == Key.ImeAccept)
        {
            return;
        }
        if (e.Key >= Key.D0 && e.Key <= Key.D9)
        {
            string inputChar = ((char)('0' + (e.Key - Key.D0))).ToString();
            text = text.Substring(0, start) + inputChar + text.Substring(end);
        }
        else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
        {
            string inputChar = ((char)('0' + (e.Key - Key.NumPad0))).ToString();
            text = text.Substring(0, start) + inputChar + text.Substring(end);
        }
        else
        {
            e.Handled = true;
            return;
        }
        if (!Regex.IsMatch(text, @"^(100|[1-9]\d|\d)$"))
        {
            e.Handled = true;
            return;
        }
        // Example: with Maximum 80, typing 8 then 0 is blocked at "80". "79" passes here, yet it
        // is not copied into Minimum.
        if (int.Parse(text) >= Maximum)
        {
            e.Handled = true;
            return;
        }
    }
    /// <summary>
    /// Paste handler for the minimum box, with the same early Handled flag, selection splice, regex
    /// and swallowed failures as the maximum box.
    /// </summary>
    private async void Minimum_PastingFromClipboard(object? sender, RoutedEventArgs e)
    {
        IClipboard? clipboard = TopLevel.GetTopLevel(this)?.Clipboard;
        if (clipboard is not null)
        {
            e.Handled = true;
            try
            {
                string? text = await clipboard.TryGetTextAsync();
                if (text is null)
                {
                    e.Handled = true;
                    return;
                }
                string original = PART_Minimum.Text ?? string.Empty;
                int selectionStart = Math.Min(PART_Minimum.SelectionStart, PART_Minimum.SelectionEnd);
                int selectionEnd = Math.Max(PART_Minimum.SelectionStart, PART_Minimum.SelectionEnd);
                text = original.Substring(0, selectionStart) + text + original.Substring(selectionEnd);
                if (!Regex.IsMatch(text, @"^(100|[1-9]\d|\d)$"))
                {
                    e.Handled = true;
                    return;
                }
                int value = int.Parse(text);
                // The limit is Maximum − 33 but never below 0. With Maximum 80, values up to 46
                // pass; with Maximum 33 or less the limit is 0, so no paste is accepted.
                if (value >= Math.Max(minSensitivity, Maximum - minDifference))
                {
                    e.Handled = true;
                    return;
                }
                PART_Minimum.Text = text;
                _isUpdatingValue = true;
                Minimum = value;
                _isUpdatingValue = false;
            }
            catch
            {
                e.Handled = true;
                return;
            }
        }
    }
    /// <summary>
    /// Copies the box into Minimum only for numbers from 0 up to Maximum − 34, the same window as
    /// the paste check. Other values stay in the box until ValidateMinimum resets them.
    /// </summary>
    private void Minimum_TextChanged(object? sender, TextChangedEventArgs e)
    {
        if (int.TryParse(PART_Minimum.Text, out int value))
        {
            if (value >= Math.Max(minSensitivity, Maximum - minDifference) || value < minSensitivity)
                return;
            Minimum = value;
        }
    }
    /// <summary>
    /// Both boxes share this handler and InputBox_PointerExited; the sender decides which box is
    /// validated.
    /// </summary>
    private void InputBox_LostFocus(object? sender, RoutedEventArgs e)
    {
        if (sender == PART_Minimum)
        {
            ValidateMinimum();
        }
        else if (sender == PART_Maximum)
        {
            ValidateMaximum();
        }
    }
    private void InputBox_PointerExited(object? sender, PointerEventArgs e)
    {
        if (sender == PART_Minimum)
        {
            ValidateMinimum();
        }
        else if (sender == PART_Maximum)
        {
            ValidateMaximum();
        }
    }
    /// <summary>
    /// Restores the box to the current Minimum when its text is empty, not a number, or outside the
    /// window TextChanged accepts, so the box does not keep showing a value the property never
    /// took. Example: with Maximum 80, leaving "60" resets the box.
    /// </summary>
    private void ValidateMinimum()
    {
        if (int.TryParse(PART_Minimum.Text, out int value))
        {
            if (value >= Math.Max(minSensitivity, Maximum - minDifference) || value < minSensitivity)
            {
                PART_Minimum.Text = Minimum.ToString();
            }
        }
        else
        {
            PART_Minimum.Text = Minimum.ToString();
        }
    }
    /// <summary>
    /// Same check for the maximum box. With Minimum 20, leaving "40" resets it to Maximum, and
    /// empty text is reset as well.
    /// </summary>
    private void ValidateMaximum()
    {
        if (int.TryParse(PART_Maximum.Text, out int value))
        {
            if (value <= Minimum + minDifference || value > maxSensitivity)
            {
                PART_Maximum.Text = Maximum.ToString();
            }
        }
        else
        {
            PART_Maximum.Text = Maximum.ToString();
        }
    }

    /// <summary>
    /// Every reaction runs after the base handler, inside a catch that discards any exception, so a
    /// failure in one branch ends the update without surfacing.
    /// </summary>
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        try
        {
            base.OnPropertyChanged(change);

            // Maps the chosen item's name to Shape. Unknown names give Smooth, and a null
            // selection leaves Shape unchanged.
            if (change.Property == SelectedShapeItemProperty)
            {
                if (!_isUpdatingShape)
                {
                    _isUpdatingShape = true;
                    Console.WriteLine();
                    if (SelectedShapeItem is not null)
                        Shape = SelectedShapeItem.Name switch
                        {
                            "ddiAggressive" => SensitivityShape.Aggressive,
                            "ddiNormal" => SensitivityShape.Normal,
                            "ddiCustom" => SensitivityShape.Custom,
                            _ => SensitivityShape.Smooth,
                        };
                    _isUpdatingShape = false;
                }
            }
            else if (change.Property == ShapeProperty)
            {
                // Selects the dropdown item by position: 1 Aggressive, 2 Normal, 3 Custom, and 0
                // for Smooth or any other shape. The flag stops this selection from mapping back
                // into Shape, so the item order must match the names mapped above.
                if (!_isUpdatingShape)
                {
                    _isUpdatingShape = true;
                    SelectedShapeItem = Shape switch
                    {
                        SensitivityShape.Aggressive => PART_Shape.Items[1] as DropdownItem,
                        SensitivityShape.Normal => PART_Shape.Items[2] as DropdownItem,
                        SensitivityShape.Custom => PART_Shape.Items[3] as DropdownItem,
                        _ => PART_Shape.Items[0] as DropdownItem,
                    };
                    _isUpdatingShape = false;
                }
            }
            else if (change.Property == MinimumProperty)
            {
                // Writes a Minimum set from outside, for example by a binding, into the box. This
                // is skipped while the user is typing or a paste is writing the value.
                if (!_isUpdatingValue)
                {
                    _isUpdatingValue = true;
                    PART_Minimum.Text = Minimum.ToString();
                    _isUpdatingValue = false;
                }
            }
            else if (change.Property == MaximumProperty)
            {
                // Does the same for Maximum and its box.
                if (!_isUpdatingValue)
                {
                    _isUpdatingValue = true;
                    PART_Maximum.Text = Maximum.ToString();
                    _isUpdatingValue = false;
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
