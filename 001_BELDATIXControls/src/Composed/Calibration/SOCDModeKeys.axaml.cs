/*
 * Captures a pair of distinct physical keys for an SOCD setting and shows their assignment state.
 * Key presses fill Key1 and then Key2. OnPropertyChanged reacts to each key change by refreshing
 * the key labels, the pseudo-classes and the tip text that the template's styles read. Setting
 * Key2 by keypress runs AssignedCommand with the DataContext. Tapping the trash part clears both
 * keys when IsNew is true and then runs DeleteCommand.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Localizable;

using System.Windows.Input;


namespace BELDATIX.Controls.Composed.Calibration;


public partial class SOCDModeKeys : TemplatedControl
{
	/// <summary>
	/// When true, the control becomes focusable so it can receive key presses, a trash tap clears
	/// both keys, and capture stops once both keys are set.
	/// </summary>
	public static readonly StyledProperty<bool> IsNewProperty =
		AvaloniaProperty.Register<SOCDModeKeys, bool>(nameof(IsNew));

	public static readonly StyledProperty<bool> EnableKeyCaptureProperty =
		AvaloniaProperty.Register<SOCDModeKeys, bool>(nameof(EnableKeyCapture));

    public bool IsNew
	{
		get => GetValue(IsNewProperty);
		set => SetValue(IsNewProperty, value);
	}

	public bool EnableKeyCapture
	{
		get => GetValue(EnableKeyCaptureProperty);
		set => SetValue(EnableKeyCaptureProperty, value);
	}

	public static readonly StyledProperty<bool> IsAbsolutePriorityProperty =
		AvaloniaProperty.Register<SOCDModeKeys, bool>(nameof(IsAbsolutePriority));

	public static readonly StyledProperty<string> TipProperty =
		AvaloniaProperty.Register<SOCDModeKeys, string>(nameof(Tip));

	/// <summary>
	/// Holds 1 until UpdateAssignStates sets it to -46 or 8 while a key is still missing.
	/// </summary>
	public static readonly StyledProperty<double> TipHorizontalOffsetProperty =
		AvaloniaProperty.Register<SOCDModeKeys, double>(nameof(TipHorizontalOffset), 1);

	public static readonly StyledProperty<PhysicalKey?> Key1Property =
		AvaloniaProperty.Register<SOCDModeKeys, PhysicalKey?>(nameof(Key1));

	public static readonly StyledProperty<PhysicalKey?> Key2Property =
		AvaloniaProperty.Register<SOCDModeKeys, PhysicalKey?>(nameof(Key2));

	public static readonly StyledProperty<string> Key1TextProperty =
		AvaloniaProperty.Register<SOCDModeKeys, string>(nameof(Key1Text));

	public static readonly StyledProperty<string> Key2TextProperty =
		AvaloniaProperty.Register<SOCDModeKeys, string>(nameof(Key2Text));

	public bool IsAbsolutePriority
	{
		get => GetValue(IsAbsolutePriorityProperty);
		set => SetValue(IsAbsolutePriorityProperty, value);
	}

	public string Tip
	{
		get => GetValue(TipProperty);
		set => SetValue(TipProperty, value);
	}

	public double TipHorizontalOffset
	{
		get => GetValue(TipHorizontalOffsetProperty);
		set => SetValue(TipHorizontalOffsetProperty, value);
	}

	public PhysicalKey? Key1
	{
		get => GetValue(Key1Property);
		set => SetValue(Key1Property, value);
	}

	public PhysicalKey? Key2
	{
		get => GetValue(Key2Property);
		set => SetValue(Key2Property, value);
	}

	public string Key1Text
	{
		get => GetValue(Key1TextProperty);
		set => SetValue(Key1TextProperty, value);
	}

	public string Key2Text
	{
		get => GetValue(Key2TextProperty);
		set => SetValue(Key2TextProperty, value);
	}

	public static readonly StyledProperty<ICommand?> DeleteCommandProperty =
		AvaloniaProperty.Register<SOCDModeKeys, ICommand?>(nameof(DeleteCommand));
	public static readonly StyledProperty<ICommand?> AssignedCommandProperty =
		AvaloniaProperty.Register<SOCDModeKeys, ICommand?>(nameof(AssignedCommand));
	public ICommand? DeleteCommand
	{
		get => GetValue(DeleteCommandProperty);
		set => SetValue(DeleteCommandProperty, value);
	}
	public ICommand? AssignedCommand
	{
		get => GetValue(AssignedCommandProperty);
		set => SetValue(AssignedCommandProperty, value);
	}

	static SOCDModeKeys()
	{
		// These defaults apply only where no style or local value sets the size.
		WidthProperty.OverrideDefaultValue<SOCDModeKeys>(156);
		HeightProperty.OverrideDefaultValue<SOCDModeKeys>(62);
	}

	public SOCDModeKeys()
	{
		InitializeComponent();
		// Both keys start null, so the labels start as the localized placeholders that
		// HandleKey1Updated and HandleKey2Updated restore when a key is cleared.
		Key1Text = Localizer.Get("Calibration_SOCDMode_Key1");
		Key2Text = Localizer.Get("Calibration_SOCDMode_Key2");
	}

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
	{
		base.OnApplyTemplate(e);
		// Sets the pseudo-classes and tip for the initial keys, because no property change fires
		// while both keys stay at their null default.
		UpdateAssignStates();
    }

	private void HandleKey1Updated()
	{
		UpdateAssignStates();

		if (Key1 is null)
			Key1Text = Localizer.Get("Calibration_SOCDMode_Key1");
		else
			Key1Text = Key1?.GetName();
	}

    private void HandleKey2Updated()
    {
        UpdateAssignStates();

        if (Key2 is null)
            Key2Text = Localizer.Get("Calibration_SOCDMode_Key2");
		else
			Key2Text = Key2?.GetName();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
	{
		base.OnPropertyChanged(change);

		if (change.Property == Key1Property)
			HandleKey1Updated();
		else if (change.Property == Key2Property)
			HandleKey2Updated();
		else if (change.Property == IsNewProperty)
			Focusable = IsNew;
		else if (change.Property == IsAbsolutePriorityProperty)
			PseudoClasses.Set(":absolute-priority", IsAbsolutePriority);
        
    }

    private void UpdateAssignStates()
	{
		// Example: with Key1 set and Key2 null, key1-actived, key1-assigned and key2-actived are
		// on, while key2-assigned and assigned are off.
		PseudoClasses.Set(":key1-actived", true);
		PseudoClasses.Set(":key1-assigned", Key1 is not null);
		PseudoClasses.Set(":key2-actived", Key2 is not null || Key1 is not null);
		PseudoClasses.Set(":key2-assigned", Key2 is not null);
		
		PseudoClasses.Set(":assigned", Key1 is not null && Key2 is not null);

        // The tip is cleared first so that with both keys set it stays null, while
        // TipHorizontalOffset keeps its last value.
        Tip = null;

        // A missing Key1 shows Tip1 at offset -46; with Key1 set but Key2 missing, Tip2 shows at
        // offset 8.
        if (Key1 is null)
        {
            Tip = Localizer.Get("Calibration_SOCDMode_Tip1");
            TipHorizontalOffset = -46;
        }
        else if (Key2 is null)
        {
            Tip = Localizer.Get("Calibration_SOCDMode_Tip2");
            TipHorizontalOffset = 8;
        }
    }

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);

		// No capture happens unless EnableKeyCapture is on, whatever IsNew says.
		if (!EnableKeyCapture)
			return;

        if (IsNew == true && Key1 is not null && Key2 is not null)
            return;

		// Keys whose name is null or empty are not captured.
		if (string.IsNullOrEmpty(e.PhysicalKey.GetName()))
			return;

		if (Key1 is null)
		{
			Key1 = e.PhysicalKey;
			return;
		}

		if (Key2 is null)
		{
			// Pressing the key already held in Key1 is ignored, so the pair always holds two
			// different keys.
			if (Key1 == e.PhysicalKey)
				return;

			// Setting Key2 runs OnPropertyChanged, so the labels and pseudo-classes are already
			// updated when AssignedCommand runs.
			Key2 = e.PhysicalKey;

			// The command gets the DataContext as its parameter and runs only if CanExecute
			// returns true; a null command does nothing.
			if (AssignedCommand?.CanExecute(DataContext) ?? false)
				AssignedCommand?.Execute(DataContext);
		}
	}

	private void PART_Trash_Tapped(object sender, TappedEventArgs e)
	{
		// Clearing both keys on a new control returns it to the Tip1 state through
		// OnPropertyChanged. DeleteCommand below runs whether or not IsNew is set.
		if(IsNew)
		{
			Key1 = null;
			Key2 = null;
		}

		if (DeleteCommand?.CanExecute(DataContext) ?? false)
			DeleteCommand?.Execute(DataContext);
	}
}
