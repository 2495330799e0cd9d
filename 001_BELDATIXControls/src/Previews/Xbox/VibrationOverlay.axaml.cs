using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Media;
using BELDATIX.Controls.Previews.Converters;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Controls.Previews.Xbox;

/// <summary>
/// Represents an overlay that visualizes the vibration strength of a calibration element.
/// </summary>
public partial class VibrationOverlay : TemplatedControl
{
	/// <summary>
	/// Defines the <see cref="Element"/> property.
	/// </summary>
	public static readonly StyledProperty<VibrationCalibrationElement?> ElementProperty = AvaloniaProperty.Register<VibrationOverlay, VibrationCalibrationElement?>(nameof(Element));

	/// <summary>
	/// Gets or sets the calibration element associated with this control.
	/// </summary>
	public VibrationCalibrationElement? Element
	{
		get => GetValue(ElementProperty);
		set => SetValue(ElementProperty, value);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VibrationOverlay"/> class.
	/// </summary>
	public VibrationOverlay()
	{
		// Gives the designer previewer a sample element so the rings and badge render; without one
		// the root grid's visibility binding falls back to false and the preview is empty.
		if (Design.IsDesignMode)
		{
            Element = new VibrationCalibrationElement
			{
				VibrationStrength = 25,
			};
		}
		// Runs after the design-time element is set; at runtime Element stays null until assigned,
		// and the overlay stays hidden until then.
		InitializeComponent();
	}
}
