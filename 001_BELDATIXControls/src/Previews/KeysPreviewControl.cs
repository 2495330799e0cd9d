/*
 * Draws a device image with key shapes, guide lines and labels laid over it, fitted to the
 * control's bounds, and turns mouse presses on those keys into actions raised on the config. Each
 * render and each press recompute the fitted image rect and the scaled key layouts from Config
 * through KeyLayoutCalculator, so drawing and hit-testing use the same geometry. Assigning Config
 * hooks its change events, loads theme colors and builds the context menu once; later property
 * changes on the config or its keys only trigger a redraw. In color mode a Canvas of HeadsetButton
 * children is laid over the keys, and the menu's color item opens the button of the pressed key.
 * The last pointer position (used for hover drawing) and the key hit by the last press (used by
 * the menu handlers) are shared between these paths.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Svg;
using Avalonia.Threading;
using Avalonia.Collections;
using BELDATIX.Controls.Dialogs;
using BELDATIX.Controls.Helpers;
using BELDATIX.Controls.Image;
using BELDATIX.Controls.Localizable;
using BELDATIX.Controls.Previews.Commons;
using BELDATIX.Controls.Previews.Models;
using ShimSkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace BELDATIX.Controls.Previews
{
    /// <summary>
    /// Has no template: it paints everything in Render and holds a Canvas as visual and logical
    /// child for the color-mode buttons.
    /// </summary>
    public class KeysPreviewControl : Avalonia.Controls.Control
    {
        /// <summary>
        /// Changes are handled by the class handler registered in the static constructor, which
        /// moves event subscriptions to the new config.
        /// </summary>
        public static readonly StyledProperty<KeysPreviewConfig> ConfigProperty =
            AvaloniaProperty.Register<KeysPreviewControl, KeysPreviewConfig>(
                nameof(Config));

        /// <summary>
        /// Corner radius for keys without a GeometryPath, used both for keys drawn under the image
        /// and for keys drawn on top.
        /// </summary>
        private const int BORDER_CORNER_RADIUS = 6;

        /// <summary>
        /// Last pointer position in control coordinates, or null after the pointer leaves; hover
        /// drawing tests each key rect against it.
        /// </summary>
        private Point? _mouseMovePosition;
        /// <summary>
        /// Created lazily by InitContextMenu on the first non-null Config; the press handler reads
        /// its item at index 1 as the disable/enable entry.
        /// </summary>
        private ContextMenuModal _contextMenu;
        /// <summary>
        /// Element from Config.KeyLayouts (not the scaled copy) hit by the last press; the menu
        /// click handlers act on it. Each press made while Config and its image are set first
        /// resets it to null.
        /// </summary>
        private KeyElement _menuTargetKey;

        /// <summary>
        /// Receives one HeadsetButton per scaled key in layout order; GetSelectedControl depends on
        /// child index i matching layout index i.
        /// </summary>
        private readonly Canvas _canvas;

        public KeysPreviewConfig Config
        {
            get => GetValue(ConfigProperty);
            set => SetValue(ConfigProperty, value);
        }
        /// <summary>
        /// Disabled keys get a translucent red fill (alpha 51 of 255, about 20%) over the default
        /// fill and a solid red border; LoadThemeColor does not change these.
        /// </summary>
        private readonly Color _disabledFillColor = Color.FromArgb(51, 255, 0, 0);
        private readonly Color _disabledBorderColor = Color.Parse("#FF0000");

        /// <summary>
        /// Label and icon color for inaccessible keys; not touched by LoadThemeColor.
        /// </summary>
        private Color _inaccessibleFontColor = Color.Parse("#666666");
        /// <summary>
        /// Starting values for the active colors; LoadThemeColor replaces them as soon as a Config
        /// is present.
        /// </summary>
        private Color _activeFillColor = Color.FromArgb(38, 0, 120, 212);
        private Color _activeBorderColor = Color.FromRgb(0, 120, 212);

        /// <summary>
        /// Black placeholders until LoadThemeColor copies the theme's values from
        /// Config.ColorResource.
        /// </summary>
        private Color _defaultColor = Color.FromRgb(0, 0, 0);
        private Color _defaultBorderColor = Color.FromRgb(0, 0, 0);
        private Color _hoverColor = Color.FromRgb(0, 0, 0);
        private Color _hoverBorderColor = Color.FromRgb(0, 0, 0);
        private Color _inaccessibleColor = Color.FromRgb(0, 0, 0);
        private Color _inaccessibleBorderColor = Color.FromRgb(0, 0, 0);
        private Color _textColor = Color.FromRgb(0, 0, 0);
        /// <summary>
        /// Headers for the second menu item, swapped on each right press to match the target key's
        /// current disabled state.
        /// </summary>
        private readonly string DISABLE_KEY = Localizer.Get("Preview_ContextMenu_DisableKey");
        private readonly string ENABLE_KEY = Localizer.Get("Preview_ContextMenu_EnableKey");
        /// <summary>
        /// Border drawn at width 2 around selected keys, on top of whatever background the key
        /// already has.
        /// </summary>
        private Color _activeHighlightBorderColor = Color.FromRgb(102, 178, 255);

        /// <summary>
        /// Merges two resource dictionaries into this control's own resources so lookups such as
        /// the icon CSS keys used by the context menu resolve here; any later resource change
        /// reloads colors and redraws.
        /// </summary>
        public KeysPreviewControl()
        {
            ResourceDictionary AppResources = (ResourceDictionary)AvaloniaXamlLoader.Load(
                new Uri(
                    "avares://BELDATIX.Controls/GlobalResources.axaml"));
            ResourceDictionary Resource = (ResourceDictionary)AvaloniaXamlLoader.Load(
                new Uri("avares://BELDATIX.Controls/Previews/PreviewResource.axaml"));
            base.Resources.MergedDictionaries.Add(AppResources);
            base.Resources.MergedDictionaries.Add(Resource);
            ResourcesChanged += (sender, e) =>
            {
                LoadThemeColor();
                InvalidateVisual();
            };
            // The canvas is registered in both trees so it is rendered over what Render paints and
            // can reach this control's resources.
            _canvas = new Canvas();
            VisualChildren.Add(_canvas);
            LogicalChildren.Add(_canvas);
            ((ISetLogicalParent)_canvas).SetParent(this);
        }
        /// <summary>
        /// A class handler runs for every instance whenever Config changes, before any
        /// instance-level code needs it.
        /// </summary>
        static KeysPreviewControl()
        {
            ConfigProperty.Changed.AddClassHandler<KeysPreviewControl>((x, e) => x.OnConfigChanged(e));
        }
        /// <summary>
        /// Moves PropertyChanged subscriptions from the old config and its keys to the new ones, so
        /// edits on either cause a redraw. Only keys present in KeyLayouts at assignment time are
        /// subscribed.
        /// </summary>
        private void OnConfigChanged(AvaloniaPropertyChangedEventArgs e)
        {
            if (e.OldValue is KeysPreviewConfig oldConfig)
            {
                oldConfig.PropertyChanged -= Config_PropertyChanged;
                if (oldConfig.KeyLayouts != null)
                {
                    foreach (KeyElement layout in oldConfig.KeyLayouts)
                    {
                        layout.PropertyChanged -= Config_PropertyChanged;
                    }
                }
            }
            if (e.NewValue is KeysPreviewConfig newConfig)
            {
                newConfig.PropertyChanged += Config_PropertyChanged;
                if (newConfig.KeyLayouts != null)
                {
                    foreach (KeyElement layout in newConfig.KeyLayouts)
                    {
                        layout.PropertyChanged += Config_PropertyChanged;
                    }
                }
                // Runs only for a non-null config. Since InitContextMenu builds the menu once, the
                // change-color item's visibility follows IsDrawWithColor of the first config
                // assigned.
                LoadThemeColor();
                InitContextMenu();
            }
        }
        /// <summary>
        /// Any property change on the config or one of its keys ends in a redraw. Invoke runs
        /// InvalidateVisual on the UI thread and waits for it, whichever thread raised the event;
        /// an exception from it is discarded.
        /// </summary>
        private void Config_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Dispatcher.UIThread.Invoke(InvalidateVisual);
            }
            catch
            {

            }

        }
        private void InitContextMenu()
        {
            if (_contextMenu == null)
            {
                _contextMenu = new ContextMenuModal();
                // Binds the CSS of SVG icons inside menu items to theme resources through
                // observables, so icon colors follow later resource changes; disabled items use a
                // separate resource.
                var svgMenuItemStyle = new Style(x =>
                    x.OfType<MenuItem>().Descendant().OfType<Avalonia.Svg.Svg>()
                )
                {
                    Setters =
                {
                    new Setter(Avalonia.Svg.Svg.CssProperty, Resources.GetResourceObservable("IconCssThemeDefault").ToBinding())
                }
                };
                var disabledSvgMenuItemStyle = new Style(x =>
                    x.OfType<MenuItem>().Class(":disabled").Descendant().OfType<Avalonia.Svg.Svg>()
                )
                {
                    Setters =
                {
                    new Setter(Avalonia.Svg.Svg.CssProperty, Resources.GetResourceObservable("IconCssThemeDisabled").ToBinding())
                }
                };
                _contextMenu.Styles.Add(svgMenuItemStyle);
                _contextMenu.Styles.Add(disabledSvgMenuItemStyle);
                // Items are added in a fixed order, change color (0), disable/enable (1), reset
                // (2), and OnPointerPressed depends on index 1.
                var forceColorMenuItem = new MenuItem();
                forceColorMenuItem.Header = Localizer.Get("Preview_ContextMenu_ChangeColor");
                forceColorMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-change-color.svg"))
                {
                    Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-change-color.svg"
                };
                // Finds the canvas button whose key matches the pressed key and opens its color
                // modal; nothing happens when no button matches or it is not a HeadsetButton.
                forceColorMenuItem.Click += (s, args) =>
                {
                    if (_menuTargetKey != null)
                    {
                        var targetControl = GetSelectedControl();
                        if (targetControl is HeadsetButton btn)
                        {
                            btn.ShowColorModal();
                        }
                    }
                };
                forceColorMenuItem.IsVisible = Config.IsDrawWithColor;
                _contextMenu.Items.Add(forceColorMenuItem);

                var disableMenuItem = new MenuItem();
                disableMenuItem.Header = DISABLE_KEY;
                disableMenuItem.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-disable.svg"))
                {
                    Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-disable.svg"
                };
                // Raises Enable for a disabled key and Disable otherwise. The IsDisable flag is
                // not changed here; a redraw only comes from the key's own PropertyChanged.
                disableMenuItem.Click += (s, args) =>
                {
                    if (_menuTargetKey != null)
                    {
                        if (_menuTargetKey.IsDisable)
                        {
                            Config.RaiseKeyPressed(KeyPressAction.Enable, _menuTargetKey);
                        }
                        else
                        {
                            Config.RaiseKeyPressed(KeyPressAction.Disable, _menuTargetKey);
                        }
                    }
                };
                _contextMenu.Items.Add(disableMenuItem);
                var resetMenu = new MenuItem();
                resetMenu.Header = Localizer.Get("Preview_ContextMenu_ResetKey");
                resetMenu.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-reset.svg"))
                {
                    Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-reset.svg"
                };
                // Reset is forwarded to the config's listeners for the pressed key; this control
                // changes nothing itself.
                resetMenu.Click += (s, args) =>
                {
                    if (_menuTargetKey != null)
                    {
                        Config.RaiseKeyPressed(KeyPressAction.Reset, _menuTargetKey);
                    }
                };
                _contextMenu.Items.Add(resetMenu);
            }
        }
        /// <summary>
        /// Does nothing without a Config. Active colors depend on the mode: in color mode a
        /// translucent black or white fill (0x99 alpha) with a mostly opaque opposite border (0xCC
        /// alpha); otherwise the system color with alpha 51 for the fill and at full opacity for
        /// the border. All other colors come from ColorResource dictionaries keyed by theme.
        /// </summary>
        private void LoadThemeColor()
        {
            if (Config != null)
            {
                // Falls back to Dark when the application reports no variant; any theme other than
                // Dark takes the light values below.
                ThemeVariant Theme = Application.Current.ActualThemeVariant ?? ThemeVariant.Dark;
                if (Config.IsDrawWithColor)
                {
                    if (Theme == ThemeVariant.Dark)
                    {
                        _activeFillColor = Color.Parse("#99000000");
                        _activeBorderColor = Color.Parse("#CCFFFFFF");
                    }
                    else
                    {
                        _activeFillColor = Color.Parse("#99FFFFFF");
                        _activeBorderColor = Color.Parse("#CC000000");
                    }
                }
                else
                {
                    Color systemColor = ColorHelper.GetSystemColor();
                    _activeFillColor = Color.FromArgb(51, systemColor.R, systemColor.G, systemColor.B);
                    _activeBorderColor = systemColor;
                }

                _defaultColor = Config.ColorResource.DefaultColors[Theme];
                _defaultBorderColor = Config.ColorResource.DefaultBorderColors[Theme];
                _hoverColor = Config.ColorResource.HoverColors[Theme];
                _hoverBorderColor = Config.ColorResource.HoverBorderColors[Theme];
                _inaccessibleColor = Config.ColorResource.InaccessibleColors[Theme];
                _inaccessibleBorderColor = Config.ColorResource.InaccessibleBorderColors[Theme];
                _textColor = Config.ColorResource.TextColor[Theme];
            }
        }
        /// <summary>
        /// A theme change reloads colors and redraws. The property is matched by name, so any
        /// property called ActualThemeVariant triggers it.
        /// </summary>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property.Name is "ActualThemeVariant")
            {
                Color systemColor = ColorHelper.GetSystemColor();

                LoadThemeColor();
                InvalidateVisual();
            }
            // In color mode, a new Config or new bounds try to create the canvas buttons;
            // SetupColorPaletteItems returns early once the canvas has children, so the buttons
            // keep the positions from the first non-zero bounds.
            if (change.Property == ConfigProperty || change.Property == Visual.BoundsProperty)
            {
                if (Config is object && Config.IsDrawWithColor)
                {
                    SetupColorPaletteItems();
                }
            }
        }

        /// <summary>
        /// Drawing order sets the stacking: keys marked IsUnderImage are painted first and the
        /// device image over them, then the guide lines, then the remaining keys on top.
        /// </summary>
        public override void Render(DrawingContext context)
        {
            base.Render(context);

            if (Config is object && Config.Image is object)
            {
                // Fits the image into Bounds, then scales every key into that rect. The press
                // handler relies on index i here matching index i in Config.KeyLayouts.
                Rect actualImageRect = KeyLayoutCalculator<KeyElement>.GetActualImagePosition(Config.Image, Bounds);
                ObservableCollection<KeyElement> actualKeyLayouts =
                    KeyLayoutCalculator<KeyElement>.GetActualKeyLayouts(Config.Image, actualImageRect, Config.KeyLayouts);
                RenderLightKeys(context, actualKeyLayouts);
                RenderDeviceImage(context, Config.Image, actualImageRect);
                RenderGuidePaths(context, actualKeyLayouts);
                RenderKeys(context, actualKeyLayouts, actualImageRect);
            }
        }

        private void RenderGuidePaths(DrawingContext context, ObservableCollection<KeyElement> actualKeyLayouts)
        {
            foreach (var key in actualKeyLayouts)
            {
                if (key.GuidePath != null)
                    DrawGuidePath(context, key);
            }
        }
        /// <summary>
        /// Moves from startPoint toward cornerPoint by the given fraction: start (0,0), corner
        /// (10,0) and radian 0.8 give (8,0).
        /// </summary>
        Point Interpolate(Point startPoint, Point cornerPoint, double radian)
        {
            var x = startPoint.X + (cornerPoint.X - startPoint.X) * radian;
            var y = startPoint.Y + (cornerPoint.Y - startPoint.Y) * radian;

            return new Point(x, y);
        }
        /// <summary>
        /// Draws a line from the start to the end position with a rounded corner: a 3 px
        /// translucent dark stroke first, then a 1 px colored stroke over the same geometry, plus a
        /// dark 4.5 radius dot under a 3.5 radius dot at the end position.
        /// </summary>
        private void DrawGuidePath(DrawingContext context, KeyElement key)
        {
            var guidePath = key.GuidePath;


            var strokePen = new Pen(new SolidColorBrush(0x66000000), 3, null, PenLineCap.Flat);

            var startDotGeometry = new EllipseGeometry
            {
                Center = guidePath.EndPosition,
                RadiusX = 4.5,
                RadiusY = 4.5,
            };
            context.DrawGeometry(brush: new SolidColorBrush(0x66000000), pen: null, startDotGeometry);
            var streamGeometry = new StreamGeometry();
            using (var geometryContext = streamGeometry.Open())
            {
                // With radian 0.8, point1 lies 80% of the way from start to corner and point2 80%
                // of the way from end to corner; the quadratic curve through the corner joins
                // them, rounding off the last 20% of each leg.
                var point1Pos = Interpolate(guidePath.StartPosition, guidePath.CornerPosition, guidePath.Radian);
                var point2Pos = Interpolate(guidePath.EndPosition, guidePath.CornerPosition, guidePath.Radian);

                // The figure is not filled; only the pen strokes it.
                geometryContext.BeginFigure(guidePath.StartPosition, false);
                geometryContext.LineTo(point1Pos, true);
                geometryContext.QuadraticBezierTo(guidePath.CornerPosition, point2Pos, true);
                geometryContext.LineTo(guidePath.EndPosition, true);
            }
            context.DrawGeometry(brush: null, pen: strokePen, geometry: streamGeometry);


            // The key's state overrides the path's own color: red when disabled, the active border
            // color when active.
            var lineColor = guidePath.LineColor;
            if (key.IsDisable)
            {
                lineColor = new SolidColorBrush(0xFFFF0000);
            }
            else if (key.IsActive)
            {
                lineColor = new SolidColorBrush(_activeBorderColor, 1);
            }
            strokePen = new Pen(lineColor, 1, null, PenLineCap.Flat);
            context.DrawGeometry(brush: null, pen: strokePen, geometry: streamGeometry);

            var enddDotGeometry = new EllipseGeometry
            {
                Center = guidePath.EndPosition,
                RadiusX = 3.5,
                RadiusY = 3.5,
            };

            // Disabled and active keys get a light dot outlined in the line color; other keys get
            // a plain dot in the path's EllipseColor.
            if (key.IsDisable || key.IsActive)
            {
                context.DrawGeometry(brush: new SolidColorBrush(0xFFEFEFEF), pen: new Pen(lineColor, 1), enddDotGeometry);
            }
            else
            {
                context.DrawGeometry(brush: guidePath.EllipseColor, pen: null, enddDotGeometry);
            }
        }

        /// <summary>
        /// Every move stores the position and redraws so hover colors follow the pointer.
        /// </summary>
        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);
            _mouseMovePosition = e.GetCurrentPoint(this).Position;
            InvalidateVisual();
        }

        protected override void OnPointerExited(PointerEventArgs e)
        {
            base.OnPointerExited(e);
            _mouseMovePosition = null;
            InvalidateVisual();
        }

        /// <summary>
        /// Hit-tests the scaled keys in layout order, skipping inaccessible ones. The first
        /// accessible key under the pointer becomes the target: a right press (when the menu
        /// exists) opens the menu, a left press raises Select. With another button the loop
        /// continues and a later overlapping key can replace the target.
        /// </summary>
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (Config is object && Config.Image is object)
            {
                _menuTargetKey = null;
                Point mousePosition = e.GetCurrentPoint(this).Position;
                var properties = e.GetCurrentPoint(this).Properties;

                Rect imagePosition = KeyLayoutCalculator<KeyElement>.GetActualImagePosition(Config.Image, Bounds);
                ObservableCollection<KeyElement> actualKeyLayouts = KeyLayoutCalculator<KeyElement>.GetActualKeyLayouts(
                    Config.Image, imagePosition, Config.KeyLayouts);
                int i = 0;
                foreach (KeyElement item in actualKeyLayouts)
                {
                    // Uses the same enlarged rect as drawing, so the clickable area matches the
                    // drawn key.
                    Rect keyPosition = KeyLayoutCalculator<KeyElement>.IncreaseRect(1, item);
                    if (IsPositionOnKey(mousePosition, keyPosition) && item.IsInaccessible == false)
                    {
                        // Takes the config's own element at the same index, so events and the
                        // IsDisable check use the config's objects, not the scaled copies.
                        _menuTargetKey = Config.KeyLayouts[i];
                        if (properties.IsRightButtonPressed && _contextMenu != null)
                        {
                            // The header and icon of the disable/enable item are refreshed from
                            // the target key's current state before the menu opens.
                            if (_contextMenu.Items[1] is MenuItem disableOrEnableMenu)
                            {
                                if (_menuTargetKey.IsDisable)
                                {
                                    disableOrEnableMenu.Header = ENABLE_KEY;
                                    disableOrEnableMenu.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-disable.svg"))
                                    {
                                        Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-enable.svg"
                                    };
                                }
                                else
                                {
                                    disableOrEnableMenu.Header = DISABLE_KEY;
                                    disableOrEnableMenu.Icon = new Avalonia.Svg.Svg(new Uri("avares://BELDATIX.Controls/Assets/Icons/icon-action-disable.svg"))
                                    {
                                        Path = "avares://BELDATIX.Controls/Assets/Icons/icon-action-disable.svg"
                                    };
                                }
                            }
                            _contextMenu.Open(this);
                            return;
                        }
                        else if (properties.IsLeftButtonPressed)
                        {
                            Config.RaiseKeyPressed(KeyPressAction.Select, _menuTargetKey);
                            return;
                        }
                    }
                    i++;
                }

            }
        }

        /// <summary>
        /// Font size is 1% of the fitted image width but at least Config.DefaultFontSize: an 800 px
        /// wide image gives 8, raised to DefaultFontSize if that is larger. Keys under the image
        /// are skipped here because RenderLightKeys already drew them.
        /// </summary>
        private void RenderKeys(DrawingContext context, ObservableCollection<KeyElement> actualKeyLayouts,
            Rect actualImageLayout)
        {
            var size = actualImageLayout.Size.Width * 0.01;
            size = Math.Max(size, Config.DefaultFontSize);
            foreach (var item in actualKeyLayouts)
            {
                if (item.IsUnderImage == false)
                {
                    Rect rect = KeyLayoutCalculator<KeyElement>.IncreaseRect(1, item);
                    if (Config.IsDrawWithColor)
                    {
                        RenderKeyColorBackground(context, rect, item);
                        if (item.IsDisable)
                        {
                            RenderKeyIcon(context, rect, "avares://BELDATIX.Controls/Assets/Icons/icon-action-key-disable.svg",
                                new SolidColorBrush(_textColor));
                            // A disabled key in color mode shows only the disable icon, with no
                            // label and no selection border.
                            continue;
                        }
                    }
                    else
                    {
                        RenderKeyBackground(context, rect, item);
                    }
                    Color foreground = item.IsInaccessible ? _inaccessibleFontColor : _textColor;
                    // An icon takes precedence over the text; a key with neither gets only its
                    // background.
                    if (item.IconPath is null)
                    {
                        if (item.DisplayName is not null)
                            RenderKeyName(context, foreground, rect, item,size);
                    }
                    else
                    {
                        RenderKeyIcon(context, rect, item.IconPath, new SolidColorBrush(foreground));
                    }
                    if (item.IsSelected)
                    {
                        RenderKey(context, null, _activeHighlightBorderColor, rect, item, 2);
                    }
                }
            }
        }
        /// <summary>
        /// Fills each key marked IsUnderImage with its FillColor, as a rounded rect or its own
        /// geometry; the pen color has zero alpha, so only the fill shows.
        /// </summary>
        private static void RenderLightKeys(DrawingContext context, ObservableCollection<KeyElement> actualKeyLayouts)
        {

            foreach (var item in actualKeyLayouts.Where(x => x.IsUnderImage))
            {
                Rect rect = KeyLayoutCalculator<KeyElement>.IncreaseRect(1, item);
                Color color = item.FillColor;
                var pen = new Pen(new SolidColorBrush(0x00000002), 1, null, PenLineCap.Flat);
                if (item.GeometryPath is null)
                {
                    context.DrawRectangle(brush: new SolidColorBrush(item.FillColor), pen: pen, rect, BORDER_CORNER_RADIUS, BORDER_CORNER_RADIUS);
                }
                else
                {
                    StreamGeometry streamGeometry = KeyLayoutCalculator<LightElement>.CreateGeometry(rect, item.GeometryPath);
                    context.DrawGeometry(brush: new SolidColorBrush(item.FillColor), pen: pen, streamGeometry);
                }
            }


        }
        /// <summary>
        /// Picks one state by priority: inaccessible, disabled, active, hovered, default. Disabled
        /// and active keys first get the default fill so their translucent overlay blends over it
        /// rather than over the image; an active key with no DisplayName gets only the active
        /// border.
        /// </summary>
        private void RenderKeyBackground(DrawingContext context, Rect keyRect, KeyElement keyLayout)
        {
            if (keyLayout.IsInaccessible)
            {
                RenderKey(context, fillColor: _inaccessibleColor, borderColor: _inaccessibleBorderColor,
                    keyRect, keyLayout);
            }
            else if (keyLayout.IsDisable)
            {
                RenderKey(context, fillColor: _defaultColor, borderColor: null, keyRect, keyLayout);
                RenderKey(context, fillColor: _disabledFillColor, borderColor: _disabledBorderColor, keyRect, keyLayout);
            }
            else if (keyLayout.IsActive)
            {
                if (string.IsNullOrEmpty(keyLayout.DisplayName) == true)
                {
                    RenderKey(context, fillColor: _defaultColor,borderColor: null, keyRect, keyLayout);
                    RenderKey(context, fillColor: null, borderColor: _activeBorderColor, keyRect, keyLayout);
                }
                else
                {
                    RenderKey(context, fillColor: _defaultColor, borderColor: null, keyRect, keyLayout);
                    RenderKey(context, fillColor: _activeFillColor, borderColor: _activeBorderColor, keyRect, keyLayout);
                }
            }
            else if (IsPositionOnKey(_mouseMovePosition, keyRect))
            {
                RenderKey(context, fillColor: _hoverColor, borderColor: _hoverBorderColor, keyRect, keyLayout);
            }
            else
            {
                RenderKey(context, fillColor: _defaultColor, borderColor: _defaultBorderColor, keyRect, keyLayout);
            }
        }

        /// <summary>
        /// Fills the whole key with its own FillColor, then draws a 2 px ring: hover border if
        /// hovered (hover wins over active here), active border if active, otherwise the hover fill
        /// color. An inner square from IncreaseSquare(0.49) then shows active colors for active or
        /// disabled keys and default colors otherwise.
        /// </summary>
        private void RenderKeyColorBackground(DrawingContext context, Rect fullRect, KeyElement keyLayout)
        {
            RenderKey(context, fillColor: keyLayout.FillColor, borderColor: null, fullRect, keyLayout, 2);

            if (IsPositionOnKey(_mouseMovePosition, fullRect))
            {
                RenderKey(context, fillColor: null, borderColor: _hoverBorderColor, fullRect, keyLayout, 2);
            }
            else if (keyLayout.IsActive)
            {
                RenderKey(context, fillColor: null, borderColor: _activeBorderColor, fullRect, keyLayout, 2);
            }
            else
            {
                RenderKey(context, fillColor: null, borderColor: _hoverColor, fullRect, keyLayout, 2);
            }

            Rect innerRect = KeyLayoutCalculator<KeyElement>.IncreaseSquare(0.49d, keyLayout);
            if (keyLayout.IsActive || keyLayout.IsDisable)
            {
                RenderKey(context, fillColor: _activeFillColor, borderColor: null, innerRect, keyLayout);
                RenderKey(context, fillColor: null, borderColor: _activeBorderColor, innerRect, keyLayout);
            }
            else
            {
                RenderKey(context, fillColor: _defaultColor, borderColor: null, innerRect, keyLayout);
                RenderKey(context, fillColor: null, borderColor: _defaultBorderColor, innerRect, keyLayout);
            }
        }
        private void RenderKeyName(DrawingContext context, Color foreground, Rect rect, KeyElement keyLayout, double fontSize)
        {
            string[] split = keyLayout.DisplayName.Split('\n');
            var typeface = new Typeface("avares://BELDATIX.Controls/Assets/Fonts/RBNo3.1-Book.otf#RBNo3.1");

            // Only shaped keys with height/width strictly between 1.25 and 1.35 are indented: a 40
            // wide, 52 high key has ratio 1.3, so the text area starts 8 px further right and is
            // 32 wide.
            var aspectRatio = rect.Height / rect.Width;
            if (keyLayout.GeometryPath is not null && aspectRatio >1.25 && aspectRatio < 1.35)
            {
                var leftIndent = rect.Width * 0.2;

                // Shift the rect to the right by leftIndent and reduce the width by leftIndent.
                rect = new Rect(rect.X + leftIndent, rect.Y, rect.Width - leftIndent, rect.Height);
            }

            var list = new System.Collections.Generic.List<FormattedText>();
            double totalHeight = 0;
            foreach (string s in split)
            {
                var txt = new FormattedText(
                    s,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    fontSize,
                    new SolidColorBrush(foreground));
                list.Add(txt);
                totalHeight += txt.Height;
            }

            // Calculate the vertical position to center the combined text block
            var y = rect.Y + (rect.Height - totalHeight) / 2;

            // Iterate over the pre-calculated FormattedText objects directly
            foreach (FormattedText formattedText in list)
            {
                // Calculate the horizontal position to center the line
                var x = rect.X + (rect.Width - formattedText.Width) / 2;

                context.DrawText(formattedText, new Point(x, y));

                // Increment the y position for the next line
                y += formattedText.Height;
            }
        }
        /// <summary>
        /// Colors the SVG by CSS: elements with class outlined get the stroke and class filled get
        /// the fill, both set to the brush's RGB in hex (red 255, green 0, blue 0 gives FF0000;
        /// alpha is dropped). Returns without drawing if the picture is missing or empty.
        /// </summary>
        private static void RenderKeyIcon(DrawingContext context, Rect rect, string iconPath, SolidColorBrush brush)
        {
            var uri = new Uri(iconPath);
            string hexValue = $"{brush.Color.R:X2}{brush.Color.G:X2}{brush.Color.B:X2}";
            var css = $".outlined {{stroke: #{hexValue}; }} .filled {{ fill: #{hexValue}; }}";
            var icon = new ThemedSvg(uri)
            {
                Css = css,
                Path = iconPath,
            };
            if (icon.Picture == null)
                return;

            var svgSize = new Size(icon.Picture.CullRect.Width, icon.Picture.CullRect.Height);
            if (svgSize.Width <= 0 || svgSize.Height <= 0)
                return;

            // With scale 1.0 the scale matrix is identity and the icon keeps its own size,
            // centered on the key rect; the clip is that same centered area, not the key rect.
            var fitRect = rect.CenterRect(new Rect(svgSize));
            var defaultScale = 1.0;
            var unscaledSize = svgSize * defaultScale;
            var scaledArea = fitRect.CenterRect(new Rect(unscaledSize)).Intersect(fitRect);
            var originRect = new Rect(svgSize).CenterRect(new Rect(scaledArea.Size / defaultScale));

            var bounds = icon.Picture.CullRect;
            var scale = Matrix.CreateScale(scaledArea.Width / originRect.Width, scaledArea.Height / originRect.Height);
            var translate = Matrix.CreateTranslation(-originRect.X + scaledArea.X - bounds.Top,
                -originRect.Y + scaledArea.Y - bounds.Left);

            // The ShimSkiaSharp picture is recorded into a form the DrawingContext can replay
            // under the pushed clip and transform.
            using (AvaloniaPicture? picture = AvaloniaPicture.Record(icon.Picture))
            {
                using (context.PushClip(scaledArea))
                using (context.PushTransform(scale * translate))
                    picture.Draw(context);
            }
        }
        private static void RenderDeviceImage(DrawingContext context, Avalonia.Media.Imaging.Bitmap image, Rect rect)
        {
            context.DrawImage(image, rect);
        }

        /// <summary>
        /// A null fill or border color means that part is not painted. Keys without a GeometryPath
        /// are rounded rects; otherwise the path geometry is built to fit rect.
        /// </summary>
        private static void RenderKey(DrawingContext context, Color? fillColor, Color? borderColor,
            Rect rect, KeyElement keyLayout, int borderSize = 1)
        {
            SolidColorBrush fillBrush = (fillColor.HasValue) ? new SolidColorBrush(fillColor.Value) : null;
            SolidColorBrush borderBrush = (borderColor.HasValue) ? new SolidColorBrush(borderColor.Value) : null;
            var borderPen = new Pen(borderBrush, borderSize, null, PenLineCap.Flat);
            if (keyLayout.GeometryPath is null)
            {
                context.DrawRectangle(brush: fillBrush, pen: borderPen, rect, BORDER_CORNER_RADIUS, BORDER_CORNER_RADIUS);
            }
            else
            {
                StreamGeometry streamGeometry = KeyLayoutCalculator<KeyElement>.CreateGeometry(rect, keyLayout.GeometryPath);
                context.DrawGeometry(brush: fillBrush, pen: borderPen, streamGeometry);
            }
        }
        /// <summary>
        /// False when there is no pointer position, so nothing shows as hovered after the pointer
        /// leaves.
        /// </summary>
        private static bool IsPositionOnKey(in Point? mouseMovePosition, in Rect rect)
        {
            return mouseMovePosition.HasValue && rect.Contains(mouseMovePosition.Value);
        }
        /// <summary>
        /// Runs only while the canvas is empty and the width is non-zero. Each scaled key gets a
        /// HeadsetButton sized to it and placed by top/left Margin at its scaled start, bound to
        /// the config key found by GetOriginButtonElement, which may be null.
        /// </summary>
        private void SetupColorPaletteItems()
        {
            if (Bounds.Width == 0 || _canvas.Children.Count > 0) return;
            if (Config.Image is object)
            {
                Rect actualImageRect = KeyLayoutCalculator<KeyElement>.GetActualImagePosition(Config.Image, Bounds);
                ObservableCollection<KeyElement> keyLayouts =
                    KeyLayoutCalculator<KeyElement>.GetActualKeyLayouts(Config.Image, actualImageRect, Config.KeyLayouts);

                _canvas.Children.Clear();
                for (var i = 0; i < keyLayouts.Count; i++)
                {
                    KeyElement element = keyLayouts[i];
                    KeyElement targetKey = GetOriginButtonElement(element);
                    var btn = new HeadsetButton()
                    {
                        Key = targetKey,
                        Width = element.Size.Width,
                        Height = element.Size.Height,
                        Margin = new Thickness(element.StartPosition.X, element.StartPosition.Y, 0, 0)
                    };
                    _canvas.Children.Add(btn);
                }
            }
        }
        /// <summary>
        /// Maps a scaled key back to image coordinates: subtract the fitted image offset and
        /// multiply by image width over fitted width, for both axes. Image 1000 wide fitted 500
        /// wide at x 50 gives ratio 2, so a key at x 150, 40 wide becomes x 200, 80 wide. The
        /// center tenth of that rect (x 236, 8 wide) must lie inside a config key's rect; the first
        /// such key is returned, or null.
        /// </summary>
        private KeyElement GetOriginButtonElement(KeyElement renderElement)
        {
            if (Config is object && Config.Image is object)
            {
                Rect originImageRect = KeyLayoutCalculator<KeyElement>.GetActualImagePosition(Config.Image, Bounds);
                var ratio = Config.Image.Size.Width / originImageRect.Width;
                var renderRect = new Rect(new Point(renderElement.StartPosition.X - originImageRect.X, renderElement.StartPosition.Y - originImageRect.Y), renderElement.Size) * ratio;
                renderRect = renderRect.CenterRect(new Rect(0, 0, renderRect.Width / 10, renderRect.Height / 10));
                foreach (var keyElement in Config.KeyLayouts)
                {
                    var rect = new Rect(keyElement.StartPosition, keyElement.Size);
                    if (rect.Contains(renderRect))
                    {
                        return keyElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the scaled keys in order, maps each back to its config key and returns the canvas
        /// child at the index of the first one equal to the pressed key; this only holds while the
        /// canvas children follow layout order.
        /// </summary>
        private Control GetSelectedControl()
        {
            if (Config is object && Config.Image is object)
            {
                if (_menuTargetKey == null) return null;
                Rect actualImageRect = KeyLayoutCalculator<KeyElement>.GetActualImagePosition(Config.Image, Bounds);
                ObservableCollection<KeyElement> keyLayouts =
                    KeyLayoutCalculator<KeyElement>.GetActualKeyLayouts(Config.Image, actualImageRect, Config.KeyLayouts);
                for (int i = 0; i < keyLayouts.Count; i++)
                {
                    KeyElement targetKey = GetOriginButtonElement(keyLayouts[i]);
                    if (targetKey == _menuTargetKey)
                    {
                        return _canvas.Children[i];
                    }
                }
            }
            return null;
        }
    }
}
