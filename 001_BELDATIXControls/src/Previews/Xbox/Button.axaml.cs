/*
 * Previews a single key as a pill-shaped templated button. It copies a KeyElement's flags into
 * pseudo-classes for styling, shows either the key's icon or its display name in template parts,
 * and sets a localized tip. It also builds CSS strings for the background SVG from the system
 * color and the current theme. The control subscribes to the key's PropertyChanged when Key is
 * assigned or the control loads, and unsubscribes on unload or replacement. Theme and resource
 * handlers are attached only while the control is loaded. Icon and text updates do nothing until
 * OnApplyTemplate has located the template parts.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Styling;
using BELDATIX.Controls.Helpers;
using BELDATIX.Controls.Localizable;
using BELDATIX.Controls.Previews.Models;
using System;

namespace BELDATIX.Controls.Previews.Xbox
{
    public partial class Button : TemplatedControl
    {
        /// <summary>
        /// These template parts are located in OnApplyTemplate. They stay null before that, or if
        /// the template has no part with that name.
        /// </summary>
        private Avalonia.Svg.Svg _PART_BackgroundSvg;
        private Avalonia.Svg.Svg _PART_Icon;
        private Avalonia.Controls.TextBlock _PART_Text;

        /// <summary>
        /// This is the key being previewed. Its flags drive the pseudo-classes, and its IconPath
        /// and DisplayName decide between icon and text.
        /// </summary>
        public static readonly StyledProperty<KeyElement> KeyProperty =
           AvaloniaProperty.Register<Button, KeyElement>(nameof(Key));

        public KeyElement Key
        {
            get { return GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        /// <summary>
        /// UpdateTip writes this value. It is null unless the key is both active and selected.
        /// </summary>
        public static readonly StyledProperty<string> TipProperty =
           AvaloniaProperty.Register<Button, string>(nameof(Tip));

        public string Tip
        {
            get { return GetValue(TipProperty); }
            set { SetValue(TipProperty, value); }
        }

        public static readonly StyledProperty<string> IconSourceProperty =
           AvaloniaProperty.Register<Button, string>(nameof(IconSource));

        public string IconSource
        {
            get { return GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }


        /// <summary>
        /// UpdateThemedCss rebuilds this CSS on load and on every theme or resource change. Shapes
        /// with the filled class get a fill opacity of 0.2.
        /// </summary>
        public static readonly StyledProperty<string> BackgroundCssActiveProperty =
           AvaloniaProperty.Register<Button, string>(nameof(BackgroundCssActive));

        public string BackgroundCssActive
        {
            get { return GetValue(BackgroundCssActiveProperty); }
            set { SetValue(BackgroundCssActiveProperty, value); }
        }


        /// <summary>
        /// This CSS matches BackgroundCssActive except that filled shapes get an opacity of 0.0, so
        /// only the tinted outline remains visible.
        /// </summary>
        public static readonly StyledProperty<string> BackgroundCssActiveUnassignedProperty =
           AvaloniaProperty.Register<Button, string>(nameof(BackgroundCssActiveUnassigned));

        public string BackgroundCssActiveUnassigned
        {
            get { return GetValue(BackgroundCssActiveUnassignedProperty); }
            set { SetValue(BackgroundCssActiveUnassignedProperty, value); }
        }


        public Button()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            try
            {
                // Half the height gives fully rounded ends; for example, a height of 40 yields a
                // radius of 20. A zero height is skipped.
                if (change.Property == BoundsProperty)
                {
                    if (Bounds.Height > 0)
                    {
                        CornerRadius = new CornerRadius(Bounds.Height / 2);
                    }
                }

                // The old key is unhooked before the new one is hooked, so events from a replaced
                // key stop reaching this control. Pseudo-classes, icon and tip are refreshed only
                // for a non-null new key, so setting Key to null leaves the previous states as
                // they were.
                if (change.Property == KeyProperty)
                {
                    var oldValue = change.GetOldValue<KeyElement>();
                    if (oldValue != null)
                    {
                        oldValue.PropertyChanged -= Key_PropertyChanged;
                    }
                    if (Key != null)
                    {
                        Key.PropertyChanged += Key_PropertyChanged;
                        PseudoClasses.Set(":keydisabled", Key.IsDisable);
                        PseudoClasses.Set(":inaccessible", Key.IsInaccessible);
                        PseudoClasses.Set(":actived", Key.IsActive);
                        PseudoClasses.Set(":selected", Key.IsSelected);
                        UpdateIconAndText();
                        UpdateTip();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }


        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);
            // These handlers are attached on every load and detached in OnUnloaded, so the control
            // reacts to theme changes only while it is in the visual tree.
            base.ActualThemeVariantChanged += Button_ActualThemeVariantChanged;
            base.ResourcesChanged += Button_ResourcesChanged;
            if (Key != null)
            {
                // Removing the handler before adding it keeps a single subscription when
                // OnPropertyChanged already hooked this key before loading.
                Key.PropertyChanged -= Key_PropertyChanged;
                Key.PropertyChanged += Key_PropertyChanged;
                PseudoClasses.Set(":keydisabled", Key.IsDisable);
                PseudoClasses.Set(":inaccessible", Key.IsInaccessible);
                PseudoClasses.Set(":actived", Key.IsActive);
                PseudoClasses.Set(":selected", Key.IsSelected);
                UpdateIconAndText();
                UpdateTip();
            }
            // This runs whether or not Key is set, because the CSS depends only on the theme and
            // the system color.
            UpdateThemedCss();
        }

        protected override void OnUnloaded(RoutedEventArgs e)
        {
            // Unloading drops the key subscription; it is added again when the control is loaded
            // or when Key is reassigned.
            if (Key != null)
            {
                Key.PropertyChanged -= Key_PropertyChanged;
            }
            base.ActualThemeVariantChanged -= Button_ActualThemeVariantChanged;
            base.ResourcesChanged -= Button_ResourcesChanged;
            base.OnUnloaded(e);
        }

        private void Key_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Events from a key that is no longer assigned are ignored. Each recognized property
            // name then refreshes only the pseudo-class, icon or tip that depends on it.
            if (sender != Key)
                return;

            if (e.PropertyName == nameof(Key.IconPath) || e.PropertyName == nameof(Key.DisplayName))
            {
                UpdateIconAndText();
            }
            if (e.PropertyName == nameof(Key.IsDisable))
            {
                PseudoClasses.Set(":keydisabled", Key.IsDisable);
                UpdateIconAndText();
            }
            if (e.PropertyName == nameof(Key.IsActive))
            {
                PseudoClasses.Set(":actived", Key.IsActive);
                UpdateTip();
            }
            if (e.PropertyName == nameof(Key.IsSelected))
            {
                PseudoClasses.Set(":selected", Key.IsSelected);
                UpdateIconAndText();
                UpdateTip();
            }
            if (e.PropertyName == nameof(Key.IsInaccessible))
            {
                PseudoClasses.Set(":inaccessible", Key.IsInaccessible);
                UpdateIconAndText();
            }
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            _PART_Icon = e.NameScope.Find<Avalonia.Svg.Svg>("PART_Icon");
            _PART_BackgroundSvg = e.NameScope.Find<Avalonia.Svg.Svg>("PART_BackgroundSvg");
            _PART_Text = e.NameScope.Find<Avalonia.Controls.TextBlock>("PART_Text");

            // The key may have been assigned before the template existed. In that case the earlier
            // UpdateIconAndText calls returned early, so the parts are filled here.
            UpdateIconAndText();
        }


        private void UpdateIconAndText()
        {
            // Only PART_Icon is checked before PART_Text is used, so the template is expected to
            // provide both parts together.
            if (_PART_Icon == null)
            {
                return;
            }

            // A selected key always shows its icon. Otherwise, text is shown only when there is a
            // display name and no icon path. Every other case, including a null Key, shows the
            // icon with Key's IconPath, which is null when there is no key.
            if (Key?.IsSelected ?? false)
            {
                _PART_Text.IsVisible = false;
                _PART_Icon.IsVisible = true;
                _PART_Icon.Path = Key.IconPath;
            }
            else if (!String.IsNullOrEmpty(Key?.DisplayName) && String.IsNullOrEmpty(Key?.IconPath))
            {
                _PART_Text.Text = Key.DisplayName;
                _PART_Text.IsVisible = true;
                _PART_Icon.IsVisible = false;
            }
            else
            {
                _PART_Text.IsVisible = false;
                _PART_Icon.IsVisible = true;
                _PART_Icon.Path = Key?.IconPath;
            }
        }


        private void Button_ResourcesChanged(object? sender, ResourcesChangedEventArgs e)
        {
            UpdateThemedCss();
        }

        private void Button_ActualThemeVariantChanged(object? sender, System.EventArgs e)
        {
            UpdateThemedCss();
        }

        private void UpdateThemedCss()
        {
            var sc = ColorHelper.GetSystemColor();
            var bgColor = "#353535";
            if (this.ActualThemeVariant == ThemeVariant.Light)
                bgColor = "#efefef";
            // Each system color channel is written as two uppercase hex digits; for example, R=0,
            // G=120, B=215 gives #0078D7. That color is used for both the outline stroke and the
            // fill. Doubled braces produce literal braces in the interpolated string.
            BackgroundCssActive = $" .bg {{ fill: {bgColor} }} .outlined {{ stroke: #{sc.R:X2}{sc.G:X2}{sc.B:X2}; }} .filled {{ fill: #{sc.R:X2}{sc.G:X2}{sc.B:X2}; fill-opacity: 0.2 }}";
            BackgroundCssActiveUnassigned = $" .bg {{ fill: {bgColor} }} .outlined {{ stroke: #{sc.R:X2}{sc.G:X2}{sc.B:X2}; }} .filled {{ fill: #{sc.R:X2}{sc.G:X2}{sc.B:X2}; fill-opacity: 0.0 }}";
        }

        private void UpdateTip()
        {
            // A null Key counts as neither active nor selected, so it clears the tip.
            if ((Key?.IsActive ?? false) && (Key?.IsSelected ?? false))
                Tip = Localizer.Get("Preview_Button_Tip");
            else
                Tip = null;
        }
    }
}
