/*
 * Static factories that build the brushes for the CenteredBalanceSlider template. Most of them
 * create a SolidColorBrush and bind its Color to a resource that the anchor looks up by key, so
 * the brush repaints whenever that resource changes, for example on a theme switch. A few use a
 * fixed color and ignore the anchor. The gradient factories combine one bound stop with one fixed
 * stop. Every call returns a new brush, so two template parts never share one instance, even when
 * their factories read the same key.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace BELDATIX.Controls.Sliders
{
	public partial class CenteredBalanceSlider : Slider
	{
		/// <summary>
		/// Nested and private, so only CenteredBalanceSlider's own code can call these factories;
		/// each returns object, and callers get a Brush only by casting.
		/// </summary>
		private static class TemplateBrushes
		{
			/// <summary>
			/// The color is a literal rather than a resource, so this brush keeps the same color
			/// after a theme change; the anchor is accepted but never read.
			/// </summary>
			public static object CreateGrayBrush(IResourceHost anchor)
			{
				return new SolidColorBrush { Color = Color.FromUInt32(4289440683u) };
			}

			public static object CreateBrandWhiteBrush(IResourceHost anchor)
			{
				// Binding to the resource observable keeps the color live: each new value that the
				// observable pushes for this key replaces Color, so no re-creation is needed when
				// resources change.
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorBrandWhite"));
				return result;
			}

			public static object CreateShadesBlack40Brush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack40"));
				return result;
			}

			public static object CreateShadesBlack20Brush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack20"));
				return result;
			}

			/// <summary>
			/// Opacity multiplies whatever alpha the bound color already has, so a fully opaque
			/// resource color renders at 8% strength here.
			/// </summary>
			public static object CreateBrandBlackTintBrush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorBrandBlack"));
				result.Opacity = 0.08;
				return result;
			}

			public static object CreateShadesWhite20Brush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesWhite20"));
				return result;
			}

			/// <summary>
			/// Relative points are fractions of the painted bounds, so x runs from 0.0 to 1.0 along
			/// the vertical midline (y = 0.5), and the gradient stretches left to right over any
			/// width.
			/// </summary>
			public static object CreateHorizontalShadeBrush(IResourceHost anchor)
			{
				LinearGradientBrush result = new LinearGradientBrush
				{
					StartPoint = new RelativePoint(0.0, 0.5, RelativeUnit.Relative),
					EndPoint = new RelativePoint(1.0, 0.5, RelativeUnit.Relative),
					Opacity = 0.3
				};
				// Only this first stop follows a resource; the stop added next keeps a fixed
				// color, so after a theme switch only the left end changes.
				GradientStop firstStop = new GradientStop();
				firstStop.Bind(GradientStop.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack30"));
				firstStop.Offset = 0.0;
				result.GradientStops.Add(firstStop);
				// Offset 1.0 pins the fixed color to the far edge; with stops at 0.0 and 1.0 the
				// blend spans the whole width.
				result.GradientStops.Add(new GradientStop
				{
					Color = Color.FromUInt32(402653183u),
					Offset = 1.0
				});
				// The brush-level Opacity of 0.3 scales both stops, including the fixed one, so
				// each stop is drawn at 30% of its own alpha.
				return result;
			}

			/// <summary>
			/// Start y = 1.0 and end y = 0.0 run the gradient bottom to top, so the bound
			/// ColorShadesBlack30 stop sits at the bottom edge.
			/// </summary>
			public static object CreateVerticalShadeBrush(IResourceHost anchor)
			{
				LinearGradientBrush result = new LinearGradientBrush
				{
					StartPoint = new RelativePoint(0.5, 1.0, RelativeUnit.Relative),
					EndPoint = new RelativePoint(0.5, 0.0, RelativeUnit.Relative),
					Opacity = 0.3
				};
				GradientStop firstStop = new GradientStop();
				firstStop.Bind(GradientStop.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack30"));
				firstStop.Offset = 0.0;
				result.GradientStops.Add(firstStop);
				result.GradientStops.Add(new GradientStop
				{
					Color = Color.FromUInt32(402653183u),
					Offset = 1.0
				});
				return result;
			}

			/// <summary>
			/// Same key as CreateShadesBlack20Brush, but a separate factory returns its own
			/// instance, so setting Opacity on one brush leaves the other unchanged.
			/// </summary>
			public static object CreateShadesBlack20Brush2(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack20"));
				return result;
			}

			public static object CreateLightGrayBrush(IResourceHost anchor)
			{
				return new SolidColorBrush { Color = Color.FromUInt32(4292401367u) };
			}

			public static object CreateBrandWhiteBrush2(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorBrandWhite"));
				return result;
			}

			/// <summary>
			/// Follows the platform accent color through the SystemAccentColor key, then dims it
			/// with Opacity 0.4.
			/// </summary>
			public static object CreateAccentTintBrush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("SystemAccentColor"));
				result.Opacity = 0.4;
				return result;
			}

			public static object CreatePaleGrayBrush(IResourceHost anchor)
			{
				return new SolidColorBrush { Color = Color.FromUInt32(4293980400u) };
			}

			/// <summary>
			/// Same key as CreateShadesBlack40Brush, plus Opacity 0.4, so an opaque resource color
			/// draws at 40%.
			/// </summary>
			public static object CreateShadesBlack40TintBrush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack40"));
				result.Opacity = 0.4;
				return result;
			}

			public static object CreateShadesBlack40Brush2(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack40"));
				return result;
			}

			public static object CreateBrandWhiteBrush3(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorBrandWhite"));
				return result;
			}

			public static object CreateShadesBlack30Brush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack30"));
				return result;
			}

			public static object CreateShadesWhite20Brush2(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesWhite20"));
				return result;
			}

			public static object CreateShadesWhite10Brush(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesWhite10"));
				return result;
			}

			public static object CreateShadesWhite20Brush3(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesWhite20"));
				return result;
			}

			/// <summary>
			/// Builds the same left-to-right gradient as CreateHorizontalShadeBrush, as a distinct
			/// instance.
			/// </summary>
			public static object CreateHorizontalShadeBrush2(IResourceHost anchor)
			{
				LinearGradientBrush result = new LinearGradientBrush
				{
					StartPoint = new RelativePoint(0.0, 0.5, RelativeUnit.Relative),
					EndPoint = new RelativePoint(1.0, 0.5, RelativeUnit.Relative),
					Opacity = 0.3
				};
				GradientStop firstStop = new GradientStop();
				firstStop.Bind(GradientStop.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack30"));
				firstStop.Offset = 0.0;
				result.GradientStops.Add(firstStop);
				result.GradientStops.Add(new GradientStop
				{
					Color = Color.FromUInt32(402653183u),
					Offset = 1.0
				});
				return result;
			}

			/// <summary>
			/// Builds the same bottom-to-top gradient as CreateVerticalShadeBrush, as a distinct
			/// instance.
			/// </summary>
			public static object CreateVerticalShadeBrush2(IResourceHost anchor)
			{
				LinearGradientBrush result = new LinearGradientBrush
				{
					StartPoint = new RelativePoint(0.5, 1.0, RelativeUnit.Relative),
					EndPoint = new RelativePoint(0.5, 0.0, RelativeUnit.Relative),
					Opacity = 0.3
				};
				GradientStop firstStop = new GradientStop();
				firstStop.Bind(GradientStop.ColorProperty, anchor.GetResourceObservable("ColorShadesBlack30"));
				firstStop.Offset = 0.0;
				result.GradientStops.Add(firstStop);
				result.GradientStops.Add(new GradientStop
				{
					Color = Color.FromUInt32(402653183u),
					Offset = 1.0
				});
				return result;
			}

			/// <summary>
			/// Another independent ColorShadesWhite20 brush; like the other numbered variants, it
			/// differs only in being a separate object.
			/// </summary>
			public static object CreateShadesWhite20Brush4(IResourceHost anchor)
			{
				SolidColorBrush result = new SolidColorBrush();
				result.Bind(SolidColorBrush.ColorProperty, anchor.GetResourceObservable("ColorShadesWhite20"));
				return result;
			}
		}
	}
}
