/*
 * Builds in code the brushes and control themes for this Slider subclass. The accent, shade and
 * neutral brushes take their colours from theme resources through resource observables, so they
 * follow those resources as they resolve or change, while the gray brush stays fixed. Both track
 * button themes come from one template factory and differ only in the focus target's margin. The
 * thumb theme sets a template and adds a :disabled style that restyles the named borders inside
 * that template from dynamic resources.
 */
using System.Linq;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.VisualTree;
using Avalonia.Controls.Mixins;
using Color = Avalonia.Media.Color;
using Brushes = Avalonia.Media.Brushes;

namespace BELDATIX.Controls.Sliders;

public partial class SpatialVUSlider : Slider
{
	#region XAML

	/// <summary>
	/// Alpha byte 00 makes this fully transparent, so the track button borders paint nothing yet
	/// still have a non-null background.
	/// </summary>
	private static readonly IBrush TransparentWhiteBrush = new ImmutableSolidColorBrush(0x00FFFFFFu);

	private object CreateAccentBrush()
	{
		var brush = new SolidColorBrush();
		// Looking the resource up from this control, rather than once, keeps the colour in step
		// with the resource as the control's tree or theme changes; the 0.4 opacity applies on top
		// of it.
		brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable("SystemAccentColor"));
		brush.Opacity = 0.4;
		return brush;
	}

	private static object CreateGrayBrush()
	{
		return new SolidColorBrush { Color = Color.FromUInt32(0xFF787878u) };
	}

	private object CreateShadeBrush()
	{
		var brush = new SolidColorBrush();
		brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable("ColorShadesBlack40"));
		brush.Opacity = 0.4;
		return brush;
	}

	private object CreateNeutralBrush()
	{
		var brush = new SolidColorBrush();
		brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable("ColorNeutral600"));
		return brush;
	}

	private static ControlTheme CreateHorizontalTrackButtonTheme()
	{
		// Margins of -10 grow the focus target 10 beyond the button's top and bottom, so a 4-high
		// button gets a 24-high target.
		return CreateTrackButtonTheme(new Thickness(0d, -10d, 0d, -10d));
	}

	private static ControlTheme CreateVerticalTrackButtonTheme()
	{
		return CreateTrackButtonTheme(new Thickness(0d, 0d, 0d, 0d));
	}

	private static ControlTheme CreateTrackButtonTheme(Thickness focusTargetMargin)
	{
		var theme = new ControlTheme(typeof(RepeatButton));
		theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
			new FuncControlTemplate<RepeatButton>((_, scope) =>
			{
				var focusTarget = new Border { Name = "FocusTarget" }.RegisterInNameScope(scope);
				// Template priority lets local values on the part outrank these defaults.
				focusTarget.SetValue(Layoutable.MarginProperty, focusTargetMargin, BindingPriority.Template);
				focusTarget.SetValue(Border.BackgroundProperty, TransparentWhiteBrush, BindingPriority.Template);

				var trackBackground = new Border { Name = "TrackBackground" }.RegisterInNameScope(scope);
				trackBackground.SetValue(Border.BackgroundProperty, TransparentWhiteBrush, BindingPriority.Template);

				// TrackBackground is added second, so it draws above FocusTarget in the same cell.
				return new Grid { Children = { focusTarget, trackBackground } };
			})));
		return theme;
	}

	private ControlTheme CreateThumbTheme()
	{
		var theme = new ControlTheme(typeof(Thumb));
		theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, CreateThumbTemplate()));

		// Nesting ties the selector to the thumb the theme is applied to, and the setters below
		// apply only while that thumb is disabled.
		var disabled = new Style(x => x.Nesting().Class(":disabled"));

		// Template() reaches into the thumb's own template to match the Border named
		// PART_OuterBorder.
		var outerBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_OuterBorder"));
		outerBorder.Setters.Add(new Setter(Border.BackgroundProperty,
			new DynamicResourceExtension("SliderThumbOuterBorderBackgroundDisabledBrush")));
		outerBorder.Setters.Add(new Setter(Border.BorderBrushProperty,
			new DynamicResourceExtension("SliderThumbOuterBorderBorderDisabledBrush")));
		disabled.Children.Add(outerBorder);

		var innerBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_InnerBorder"));
		innerBorder.Setters.Add(new Setter(Border.BorderBrushProperty,
			new DynamicResourceExtension("SliderThumbInnerBorderBordeDisabledrBrush")));
		innerBorder.Setters.Add(new Setter(Border.BackgroundProperty,
			new DynamicResourceExtension("SliderThumbInnerBorderBackgroundDisabledBrush")));
		disabled.Children.Add(innerBorder);

		var core = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Core"));
		core.Setters.Add(new Setter(Border.BorderBrushProperty,
			new DynamicResourceExtension("SliderThumbCoreBorderDisabledBrush")));
		disabled.Children.Add(core);

		theme.Children.Add(disabled);
		return theme;
	}
	#endregion
}
