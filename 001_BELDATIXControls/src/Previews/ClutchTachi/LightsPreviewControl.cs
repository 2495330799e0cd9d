/*
 * Draws a product image with a coloured, blurred light over each key and, in edit mode, a glow
 * that follows the cursor and a drag box for picking keys. SetupChildren rebuilds every layer
 * whenever the config or size changes. It takes display-space layouts from KeyLayoutCalculator and
 * maps each back to its image-space element with GetOriginLightElement, so colours and active
 * state bind to that element. Pointer handlers store the press and current points that
 * SelectMoving and SelectEnd read, and on release the touched keys are marked and reported through
 * the config.
 */
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Metadata;
using Avalonia.Styling;
using Avalonia.VisualTree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELDATIX.Controls.Previews.Converters;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Controls.Previews.Commons;
using BELDATIX.Controls.Helpers;

namespace BELDATIX.Controls.Previews.ClutchTachi;

public class LightsPreviewControl : Control
{
    public static readonly StyledProperty<LightsPreviewConfig> ConfigProperty =
        AvaloniaProperty.Register<LightsPreviewControl, LightsPreviewConfig>(nameof(Config));

    public LightsPreviewConfig? Config
    {
        get => GetValue(ConfigProperty);
        set => SetValue(ConfigProperty, value);
    }

    private const int BORDER_CORNER_RADIUS = 4;
    private const int BORDER_THICKNESS = 2;

    private Avalonia.Controls.Image _backgroundImage = new Avalonia.Controls.Image();
    /// <summary>
    /// Holds a black mask over the keys' bounding box and the red radial glow that follows the
    /// cursor.
    /// </summary>
    private Canvas _hoverCanvas = new Canvas();
    // 主Canvas 用來顯示render畫面跟灰度底圖
    private Canvas _canvas = new Canvas();

    // 隱藏Canvas 隱形框架框定範圍用
    private Canvas _selectCanvas = new Canvas();
    private Rectangle _selectZone = new Rectangle();
    /// <summary>
    /// Created on the first hover-layer setup and afterwards only resized, so it stays null while
    /// no layout has had keys.
    /// </summary>
    private Rectangle? _hoverZone;

    private Point? _mouseMovePosition;
    private Point? _mousePressedPosition;
    /// <summary>
    /// Bounds at the last SetupChildren call, compared against new bounds to skip rebuilds for an
    /// unchanged rect.
    /// </summary>
    private Rect _oldBounds;

    public LightsPreviewControl()
    {
        // Children added later draw on top, so the hover canvas sits under the main canvas and the
        // selection canvas is topmost.
        VisualChildren.Add(_hoverCanvas);
        VisualChildren.Add(_canvas);
        VisualChildren.Add(_selectCanvas);

        LogicalChildren.Add(_hoverCanvas);
        LogicalChildren.Add(_canvas);
        LogicalChildren.Add(_selectCanvas);

        ((ISetLogicalParent)_hoverCanvas).SetParent(this);
        ((ISetLogicalParent)_canvas).SetParent(this);
        ((ISetLogicalParent)_selectCanvas).SetParent(this);

        _selectCanvas.Background = new SolidColorBrush(0x01000000u);

        // All three start hidden; SetupChildren shows the first two once it has an image and a
        // usable size, and binds the third to edit mode.
        _hoverCanvas.IsVisible = false;
        _canvas.IsVisible = false;
        _selectCanvas.IsVisible = false;
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == ConfigProperty)
        {
            SetupChildren();
        }

        // 監聽大小改變事件
        if (change.Property == BoundsProperty)
        {
            // 只有當范圍改變時才調用 SetupChildren
            if (!change.GetNewValue<Rect>().Equals(_oldBounds))
            {
                // A layout pass that reports the same rect does not rebuild; an unusable size is
                // still recorded by SetupChildren before it returns early.
                SetupChildren();
            }
        }
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);

        if (Config != null && Config.EditedMode)
        {
            _mouseMovePosition = e.GetCurrentPoint(this).Position;
            SelectMoving();
        }
    }

    protected override void OnPointerExited(PointerEventArgs e)
    {
        base.OnPointerExited(e);

        if (Config != null && Config.EditedMode)
        {
            // Dropping both points ends an unfinished drag, so a release after leaving changes no
            // selection.
            _mouseMovePosition = null;
            _mousePressedPosition = null;
        }
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);

        if (Config != null && Config.EditedMode)
        {
            _mousePressedPosition = e.GetCurrentPoint(this).Position;
            SelectStart();
        }
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);

        // Not gated on edit mode here: SelectEnd hides the drag box either way and applies a
        // selection only in edit mode.
        if (Config?.Image != null && Config.KeyLayouts != null)
        {
            // The release point becomes the drag end, so a click with no move between press and
            // release gives a zero-size box at the pressed spot.
            _mouseMovePosition = e.GetCurrentPoint(this).Position;
            SelectEnd();
        }

        _mousePressedPosition = null;
    }

    /// <summary>
    /// Subtracts the image's on-screen offset, scales by image width over displayed width, then
    /// takes a rect a tenth the size at its centre and returns the first layout element that fully
    /// contains it. Example: a 2000-pixel-wide image shown 1000 wide at offset (50, 0) turns a key
    /// at (150, 100) sized 40x40 into (200, 200, 80, 80), which is tested with the 8x8 rect at
    /// (236, 236).
    /// </summary>
    private LightElement? GetOriginLightElement(LightElement renderElement)
    {
        // 依據image原始大小把renderElement的坐標及大小乘上比例取得原始的坐標
        // 獲取圖像真實顯示的區域和位置
        Rect actualImageBounds = KeyLayoutCalculator<LightElement>.GetActualImagePosition(Config.Image, Bounds);

        // 計算圖像顯示的縮放因子
        double scaleFactor = Config.Image.Size.Width / actualImageBounds.Width;

        Rect renderPixie = new Rect(new Point(renderElement.StartPosition.X - actualImageBounds.X,
            renderElement.StartPosition.Y - actualImageBounds.Y), renderElement.Size) * scaleFactor;

        // 把中心位置做為當前位置再做判斷
        Rect centerPixie = renderPixie.CenterRect(new Rect(0, 0, renderPixie.Width / 10, renderPixie.Height / 10));

        foreach (LightElement element in Config.KeyLayouts)
        {
            Rect keyPixie = new Rect(element.StartPosition, element.Size);
            if (keyPixie.Contains(centerPixie))
            {
                return element;
            }
        }

        return null;
    }

    /// <summary>
    /// Precondition: keys must be non-empty, since Min and Max throw on an empty sequence;
    /// SetupChildren checks the count before calling.
    /// </summary>
    private void SetupHoverLayer(ObservableCollection<LightElement> keys, Rect backgroundBounds)
    {
        double scaleFactor = Config.Image.Size.Width / backgroundBounds.Width;

        _hoverCanvas.Children.Clear();

        // 建立radial gradient图案
        if (_hoverZone == null)
        {
            // Red at the centre fading to transparent at the rim of a circle that fills the
            // rectangle gives a soft spot.
            _hoverZone = new Rectangle();
            GradientStops stops =
            [
                new GradientStop(Avalonia.Media.Colors.Red, 0),
                new GradientStop(Avalonia.Media.Colors.Transparent, 1)
            ];
            RadialGradientBrush radialGradientBrush = new RadialGradientBrush
            {
                GradientStops = stops,
                Center = new RelativePoint(new Point(0.5, 0.5), RelativeUnit.Relative),
                GradientOrigin = new RelativePoint(new Point(0.5, 0.5), RelativeUnit.Relative),
                RadiusX = new RelativeScalar(0.5, RelativeUnit.Relative),
                RadiusY = new RelativeScalar(0.5, RelativeUnit.Relative)
            };

            _hoverZone.Fill = radialGradientBrush;
        }
        // Sized in display units so it covers a fixed image-space extent: with a 2000-wide image
        // shown at 1000 the glow is 125 by 125, and corner radii of half the side make it a
        // circle.
        _hoverZone.Width = 250 / scaleFactor;
        _hoverZone.Height = 250 / scaleFactor;
        _hoverZone.RadiusX = _hoverZone.Width / 2;
        _hoverZone.RadiusY = _hoverZone.Height / 2;

        double x1 = keys.Min(o => o.StartPosition.X);
        double x2 = keys.Max(o => o.StartPosition.X + o.Size.Width);
        double y1 = keys.Min(o => o.StartPosition.Y);
        double y2 = keys.Max(o => o.StartPosition.Y + o.Size.Height);

        Rect zonePixie = new Rect(x1, y1, x2 - x1, y2 - y1);
        Geometry clipGeometry = new RectangleGeometry(zonePixie);

        Rectangle masker = new Rectangle();
        masker.Fill = new SolidColorBrush(Avalonia.Media.Colors.Black, 1.0);
        masker.Width = zonePixie.Width;
        masker.Height = zonePixie.Height;
        masker.Margin = new Thickness(zonePixie.X, zonePixie.Y, 0, 0);

        _hoverCanvas.Children.Add(masker);

        // The clip keeps the glow inside the keys' bounding box, and the glow is added after the
        // mask so it draws over it.
        _hoverCanvas.Clip = clipGeometry;
        _hoverCanvas.Children.Add(_hoverZone);
    }

    /// <summary>
    /// Builds the outline that shows a key's selection: its stroke follows the layout element's
    /// IsActive through the brush converter, and it is visible only in edit mode.
    /// </summary>
    private Control CreateLightSelectControl(LightElement key)
    {
        LightElement? originKey = GetOriginLightElement(key);

        Binding strokeBinding = new Binding
        {
            Path = nameof(originKey.IsActive),
            Source = originKey,
            Converter = new ActiveStateToBrushConverter()
        };

        Binding isVisibleBinding = new Binding
        {
            Path = nameof(Config.EditedMode),
            Source = Config
        };

        if (!String.IsNullOrEmpty(originKey.GeometryPath))
        {
            Viewbox svgView = new Viewbox();

            // 用Geometry產生圖形
            Geometry geometry = Geometry.Parse(originKey.GeometryPath);
            Avalonia.Controls.Shapes.Path path = new Avalonia.Controls.Shapes.Path { Data = geometry };
            path.Bind(Shape.StrokeProperty, strokeBinding);

            // The path is scaled so its width matches the key, and the viewbox grows by the stroke
            // on each side and is centred on the key. Example: path bounds 20x10 and key 40x20
            // give factor 2, a 48x28 viewbox, placed 4 left and 4 up of the key.
            double scaleFactor = key.Size.Width / geometry.Bounds.Width;
            double strokeThickness = 2;

            path.StrokeThickness = strokeThickness;
            path.Margin = new Thickness(strokeThickness);

            double viewboxWidth = (geometry.Bounds.Width + strokeThickness * 2) * scaleFactor;
            double viewboxHeight = (geometry.Bounds.Height + strokeThickness * 2) * scaleFactor;

            svgView.Width = viewboxWidth;
            svgView.Height = viewboxHeight;
            svgView.Child = path;

            svgView.Bind(IsVisibleProperty, isVisibleBinding);
            svgView.Margin = new Thickness(key.StartPosition.X - (viewboxWidth - key.Size.Width) / 2, key.StartPosition.Y - (viewboxHeight - key.Size.Height) / 2, 0, 0);

            return svgView;
        }
        else
        {
            // 鍵Cap選框 顯示選擇的區域
            Rectangle selectBox = new Rectangle
            {
                RadiusX = BORDER_CORNER_RADIUS,
                RadiusY = BORDER_CORNER_RADIUS,
                StrokeThickness = BORDER_THICKNESS
            };
            selectBox.Bind(Shape.StrokeProperty, strokeBinding);
            selectBox.Bind(IsVisibleProperty, isVisibleBinding);
            selectBox.Width = key.Size.Width;
            selectBox.Height = key.Size.Height;
            selectBox.Margin = new Thickness(key.StartPosition.X, key.StartPosition.Y, 0, 0);

            return selectBox;
        }
    }

    /// <summary>
    /// Builds a rectangle over the key whose fill and visibility both follow the layout element's
    /// FillColor, so colour changes show without a rebuild; a radius above zero adds a blur.
    /// </summary>
    private Control CreateLightControl(LightElement key, double radius)
    {
        LightElement? originKey = GetOriginLightElement(key);

        // 單色大底板
        Rectangle rect = new Rectangle();
        Binding colorFillBinding =
            new Binding("FillColor")
            {
                Path = nameof(originKey.FillColor),
                Source = originKey,
                Converter = new Avalonia.Markup.Xaml.Converters.ColorToBrushConverter()
            };
        rect.Bind(Shape.FillProperty, colorFillBinding);

        // 顯示範圍，小底板
        rect.Width = key.Size.Width;
        rect.Height = key.Size.Height;
        rect.Margin = new Thickness(key.StartPosition.X, key.StartPosition.Y, 0, 0);

        // 依據是否有顏色
        var visibleBinding = new Binding()
        {
            Path = nameof(originKey.FillColor),
            Source = originKey,
            Converter = new ColorToVisibleConverter()
        };
        rect.Bind(IsVisibleProperty, visibleBinding);

        if (radius > 0)
        {
            BlurEffect blurEffect = new BlurEffect { Radius = radius };
            rect.Effect = blurEffect;
        }

        return rect;
    }

    /// <summary>
    /// Rebuilds the main canvas and hover layer from Config on every config change and every new
    /// size, so each control it creates is replaced on the next call.
    /// </summary>
    private void SetupChildren()
    {
        if (Config == null || Config.Image == null) return;

        _oldBounds = Bounds;

        // IsNormal rejects zero, NaN, infinite and subnormal values, so nothing is built before
        // the first real layout.
        if (!Double.IsNormal(Bounds.Width) || !Double.IsNormal(Bounds.Height)) return;

        // Clearing first matters because the background image and drag box are reused instances,
        // and a control cannot be added while it still has a parent.
        _canvas.Children.Clear();
        Rect imageBounds = KeyLayoutCalculator<LightElement>.GetActualImagePosition(Config.Image, Bounds);
        ObservableCollection<LightElement> keyLayouts = KeyLayoutCalculator<LightElement>.GetActualKeyLayouts(Config.Image, imageBounds, Config.KeyLayouts);
        double scaleFactor = Config.Image.Size.Width / imageBounds.Width;

        // 設置編輯層
        // The general LightsPreviewControl shares this code and also shows cards whose preview has no
        // keys (keys and calibration), which get the image without a hover layer.
        if (keyLayouts.Count > 0)
            SetupHoverLayer(keyLayouts, imageBounds);

        Binding backgroundVisibleBinding = new Binding(nameof(Config.EditedMode))
        {
            Source = Config
        };

        List<Control> selectControls = new List<Control>();
        for (int i = 0; i < keyLayouts.Count; i++)
        {
            // Each key gets a wide glow and a sharper light drawn under the image and an outline
            // drawn over it; with factor 2 the blur radii are 15 and 3.
            LightElement key = keyLayouts[i];

            // 底層灰度大底圖，範圍用顔色決定
            Control backlightLayer = CreateLightControl(key, 30.0 / scaleFactor);
            backlightLayer.Name = $"LightGlow_{i + 1}";
            _canvas.Children.Add(backlightLayer);

            // 渲染層
            Control renderLayer = CreateLightControl(key, 30.0 / scaleFactor / 5);
            renderLayer.Name = $"Light_{i + 1}";
            _canvas.Children.Add(renderLayer);

            // 設置渲染層框定範圍，用透明圖層框起來
            Control selectLayer = CreateLightSelectControl(key);
            selectLayer.Name = $"Select_{i + 1}";
            selectControls.Add(selectLayer);
        }

        // 底層灰度背景圖
        _backgroundImage.Source = Config.Image;
        _backgroundImage.Width = imageBounds.Width;
        _backgroundImage.Height = imageBounds.Height;
        _backgroundImage.Margin = new Thickness(imageBounds.X, imageBounds.Y, 0, 0);
        if (String.IsNullOrEmpty(_backgroundImage.Name))
        {
            _backgroundImage.Name = "Product_Image";
        }

        _canvas.Children.Add(_backgroundImage);

        // 設置框定範圍
        selectControls.ForEach(o => _canvas.Children.Add(o));
        selectControls.Clear();

        // 最後選取層
        _canvas.Children.Add(_selectZone);

        // The drag box went in last, so it draws over every outline; both canvases stay shown from
        // here on.
        _canvas.IsVisible = true;
        _hoverCanvas.IsVisible = true;

        // One edit-mode binding drives both the glow and the selection canvas; _hoverZone is null
        // when no layout has had keys.
        _hoverZone?.Bind(IsVisibleProperty, backgroundVisibleBinding);
        _selectCanvas?.Bind(IsVisibleProperty, backgroundVisibleBinding);
    }

    /// <summary>
    /// Starts a drag with an empty box at the press point, with a translucent fill and a one-pixel
    /// outline taken from the system colour.
    /// </summary>
    private void SelectStart()
    {
        if (!_mousePressedPosition.HasValue) return;

        _selectZone.Width = 0;
        _selectZone.Height = 0;

        var systemColor = ColorHelper.GetSystemColor();
        _selectZone.Fill = new SolidColorBrush(Color.FromArgb(0x26, systemColor.R, systemColor.G, systemColor.B)); ;
        _selectZone.Stroke = new SolidColorBrush(systemColor);
        _selectZone.StrokeThickness = 1;
        _selectZone.Margin = new Thickness(_mousePressedPosition.Value.X, _mousePressedPosition.Value.Y, 0, 0);
    }

    private void SelectMoving()
    {
        if (Config?.EditedMode == true && _mouseMovePosition.HasValue)
        {
            Point currentPosition = _mouseMovePosition.Value;
            _hoverZone.RenderTransform = new TranslateTransform(currentPosition.X - _hoverZone.Width / 2, currentPosition.Y - _hoverZone.Height / 2);
        }

        if (!_mousePressedPosition.HasValue || !_mouseMovePosition.HasValue)
            return;

        if (!_selectZone.IsVisible)
        {
            _selectZone.IsVisible = true;
        }

        // Normalises the box so dragging in any direction works: press (100, 80) and pointer (60,
        // 120) give left 60, top 80 and size 40x40.
        var x = Math.Min(_mousePressedPosition.Value.X, _mouseMovePosition.Value.X);
        var y = Math.Min(_mousePressedPosition.Value.Y, _mouseMovePosition.Value.Y);

        // 相減取絕對值，顯示框選範圍的大小
        var w = Math.Abs(_mouseMovePosition.Value.X - _mousePressedPosition.Value.X);
        var h = Math.Abs(_mouseMovePosition.Value.Y - _mousePressedPosition.Value.Y);

        _selectZone.Margin = new Thickness(x, y, 0, 0);
        _selectZone.Width = w;
        _selectZone.Height = h;
    }

    private void SelectEnd()
    {
        _selectZone.IsVisible = false;
        _selectZone.Width = 0;
        _selectZone.Height = 0;

        // A press and release in edit mode make the keys the box touches the selection (a click
        // selects the key under it); every key's state goes to the config's listeners.
        if (Config?.EditedMode != true || !_mousePressedPosition.HasValue || !_mouseMovePosition.HasValue) return;
        Point start = _mousePressedPosition.Value, end = _mouseMovePosition.Value;
        Rect box = new Rect(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
        Rect imageBounds = KeyLayoutCalculator<LightElement>.GetActualImagePosition(Config.Image, Bounds);
        var states = new ObservableCollection<(object Key, bool IsSelected)>();
        foreach (LightElement key in KeyLayoutCalculator<LightElement>.GetActualKeyLayouts(Config.Image, imageBounds, Config.KeyLayouts))
        {
            if (GetOriginLightElement(key) is not { Context: { } context } originKey) continue;
            // Keys outside the box become inactive, so each release replaces the earlier selection
            // rather than adding to it.
            originKey.IsActive = box.Intersects(new Rect(key.StartPosition, key.Size));
            states.Add((context, originKey.IsActive));
        }
        Config.RaiseSelectionStateChanged(states);
    }
}
