using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Styling;
using System;

namespace BELDATIX.Controls.Previews.ClutchTachi
{
	public class CalibrationButton : TemplatedControl
	{
		public static readonly StyledProperty<Previews.Models.CalibrationElement> KeyProperty =
			AvaloniaProperty.Register<CalibrationButton, Previews.Models.CalibrationElement>(nameof(Key));

		public static readonly StyledProperty<string> TipProperty =
			AvaloniaProperty.Register<CalibrationButton, string>(nameof(Tip));

		public static readonly StyledProperty<string> ActiveCssProperty =
			AvaloniaProperty.Register<CalibrationButton, string>(nameof(ActiveCss));

		public static readonly StyledProperty<string> ActiveCssHoverProperty =
			AvaloniaProperty.Register<CalibrationButton, string>(nameof(ActiveCssHover));

		private Avalonia.Svg.Svg _PART_Icon;

		private TextBlock _PART_Text;

		public Previews.Models.CalibrationElement Key
		{
			get => GetValue(KeyProperty);
			set => SetValue(KeyProperty, value);
		}

		public string Tip
		{
			get => GetValue(TipProperty);
			set => SetValue(TipProperty, value);
		}

		public string ActiveCss
		{
			get => GetValue(ActiveCssProperty);
			set => SetValue(ActiveCssProperty, value);
		}

		public string ActiveCssHover
		{
			get => GetValue(ActiveCssHoverProperty);
			set => SetValue(ActiveCssHoverProperty, value);
		}

		public CalibrationButton()
		{
			InitializeComponent();
			ResourcesChanged += CalibrationButton_ResourcesChanged;
			ActualThemeVariantChanged += CalibrationButton_ActualThemeVariantChanged;
		}

		private void CalibrationButton_ActualThemeVariantChanged(object sender, EventArgs e)
		{
			UpdateActiveCss();
		}

		private void CalibrationButton_ResourcesChanged(object sender, ResourcesChangedEventArgs e)
		{
			UpdateActiveCss();
		}

		protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
		{
			try
			{
				base.OnPropertyChanged(change);
				if (change.Property == KeyProperty)
				{
					Previews.Models.CalibrationElement oldValue = change.GetOldValue<Previews.Models.CalibrationElement>();
					if (oldValue != null)
					{
						oldValue.PropertyChanged -= Key_PropertyChanged;
					}
					if (Key != null)
					{
						Key.PropertyChanged += Key_PropertyChanged;
						CornerRadius = new CornerRadius(Key.CornerRadius);
						base.PseudoClasses.Set(":actived", Key.IsActive);
						base.PseudoClasses.Set(":selected", Key.IsSelected);
						UpdateIconAndText();
					}
					UpdateTip();
					UpdateActiveCss();
				}
			}
			catch (Exception)
			{
			}
		}

		protected override void OnLoaded(Avalonia.Interactivity.RoutedEventArgs e)
		{
			base.OnLoaded(e);
			if (Key != null)
			{
				Key.PropertyChanged -= Key_PropertyChanged;
				Key.PropertyChanged += Key_PropertyChanged;
				CornerRadius = new CornerRadius(Key.CornerRadius);
				base.PseudoClasses.Set(":actived", Key.IsActive);
				base.PseudoClasses.Set(":selected", Key.IsSelected);
				UpdateIconAndText();
			}
			UpdateTip();
		}

		protected override void OnUnloaded(Avalonia.Interactivity.RoutedEventArgs e)
		{
			base.OnUnloaded(e);
			if (Key != null)
			{
				Key.PropertyChanged -= Key_PropertyChanged;
			}
		}

		private void Key_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender != Key)
			{
				return;
			}
			if (e.PropertyName == "IconPath" || e.PropertyName == "DisplayName")
			{
				UpdateIconAndText();
			}
			if (e.PropertyName == "CornerRadius")
			{
				CornerRadius = new CornerRadius(Key.CornerRadius);
			}
			if (e.PropertyName == "IsActive")
			{
				base.PseudoClasses.Set(":actived", Key.IsActive);
				UpdateTip();
			}
			if (e.PropertyName == "IsSelected")
			{
				base.PseudoClasses.Set(":selected", Key.IsSelected);
				UpdateTip();
			}
		}

		protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
		{
			base.OnApplyTemplate(e);
			_PART_Icon = e.NameScope.Find<Avalonia.Svg.Svg>("PART_Icon");
			_PART_Text = e.NameScope.Find<TextBlock>("PART_Text");
			UpdateIconAndText();
			UpdateTip();
			UpdateActiveCss();
		}

		private void UpdateIconAndText()
		{
			if (_PART_Icon != null && _PART_Text != null)
			{
				_PART_Text.Text = Key?.DisplayName;
				_PART_Text.IsVisible = !string.IsNullOrEmpty(Key?.DisplayName);
				_PART_Icon.Path = Key?.IconPath;
				_PART_Icon.IsVisible = !string.IsNullOrEmpty(Key?.IconPath);
			}
		}

		private void UpdateTip()
		{
			if (Key == null)
			{
				Tip = null;
				return;
			}
			Tip = "Tip";
		}

		private void UpdateActiveCss()
		{
			Color systemColor = Controls.Helpers.ColorHelper.GetSystemColor();
			string text = "#353535";
			if (ActualThemeVariant == global::Avalonia.Styling.ThemeVariant.Light)
			{
				text = "#efefef";
			}
			ActiveCss = $" .background {{ fill: {text} }} .outlined {{ stroke: #{systemColor.R:X2}{systemColor.G:X2}{systemColor.B:X2}; }} .filled {{ fill: #{systemColor.R:X2}{systemColor.G:X2}{systemColor.B:X2}; fill-opacity: 0.2 }}";
			text = "#4c4c4c";
			if (ActualThemeVariant == global::Avalonia.Styling.ThemeVariant.Light)
			{
				text = "#dfdddd";
			}
			ActiveCssHover = $" .background {{ fill: {text} }} .outlined {{ stroke: #{systemColor.R:X2}{systemColor.G:X2}{systemColor.B:X2}; }} .filled {{ fill: #{systemColor.R:X2}{systemColor.G:X2}{systemColor.B:X2}; fill-opacity: 0.2 }}";
		}

		[System.CodeDom.Compiler.GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public void InitializeComponent(bool loadXaml = true)
		{
			if (loadXaml)
			{
				global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
			}
		}
	}
}
