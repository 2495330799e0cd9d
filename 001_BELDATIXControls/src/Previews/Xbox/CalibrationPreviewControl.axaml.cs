/*
 * Lays an image-based calibration preview over a Canvas: the configured image is fitted into the
 * control's bounds, and each key layout becomes an overlay control placed at its rendered
 * position. Changes to Config, CustomView, ImageScaleFactor or Bounds all route through
 * OnPropertyChanged into SetupChildren, which rebuilds the canvas children from scratch. The
 * overlays are found by mapping each rendered key back to image coordinates. An optional custom
 * view is resolved from a view model, scaled to the image and centred behind it. The Config is
 * shared state: its Image change event updates only the background source.
 */
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Media;
using BELDATIX.Controls.Previews.Commons;
using BELDATIX.Controls.Previews.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BELDATIX.Controls.Previews.Xbox
{
    public class CalibrationPreviewControl : Control
    {
        /// <summary>
        /// Bounds last used by SetupChildren, so a Bounds notification with an unchanged rectangle
        /// does not trigger another rebuild.
        /// </summary>
        private Rect _oldBounds;

        public static readonly StyledProperty<CalibrationPreviewConfig?> ConfigProperty =
            AvaloniaProperty.Register<CalibrationPreviewControl, CalibrationPreviewConfig?>(nameof(Config));

        public static readonly StyledProperty<object?> CustomViewProperty =
            AvaloniaProperty.Register<CalibrationPreviewControl, object?>(nameof(CustomView));

        public static readonly StyledProperty<double?> ImageScaleFactorProperty =
            AvaloniaProperty.Register<CalibrationPreviewControl, double?>(nameof(ImageScaleFactor));

        public CalibrationPreviewConfig? Config
        {
            get => GetValue(ConfigProperty);
            set => SetValue(ConfigProperty, value);
        }

        public object? CustomView
        {
            get => GetValue(CustomViewProperty);
            set => SetValue(CustomViewProperty, value);
        }

        public double? ImageScaleFactor
        {
            get => GetValue(ImageScaleFactorProperty);
            set => SetValue(ImageScaleFactorProperty, value);
        }

        /// <summary>
        /// Reused across rebuilds; SetupChildren only changes its source, size and margin before
        /// re-adding it to the canvas.
        /// </summary>
        private readonly Avalonia.Controls.Image _backgroundImage = new();
        private readonly Canvas _canvas = new();
        /// <summary>
        /// Kept as the canvas's first child across rebuilds, so it draws beneath the background
        /// image and the overlays, which are added after it.
        /// </summary>
        private readonly Viewbox _customViewContainer = new();

        public CalibrationPreviewControl()
        {
            // 添加视觉子元素和逻辑子元素
            VisualChildren.Add(_canvas);
            LogicalChildren.Add(_canvas);

            // 设置初始自定义视图容器
            _canvas.Children.Add(_customViewContainer);
            ((ISetLogicalParent)_canvas).SetParent(this);
            // The canvas stays hidden until SetupChildren has a Config with an image and usable
            // bounds, so nothing half-built is shown.
            _canvas.IsVisible = false;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            try
            {
                // Any exception raised below is caught by the empty handler at the end, so a
                // layout that fails to resolve leaves the canvas as it was.
                base.OnPropertyChanged(change);

                if (change.Property == CustomViewProperty)
                {
                    // 处理自定义视图
                    if (CustomView is Control control)
                    {
                        _customViewContainer.Child = control;
                    }
                    else if (CustomView != null)
                    {
                        // A non-control value is treated as a view model: its full type name has
                        // every "ViewModel" replaced by "View", e.g. A.ViewModels.FooViewModel
                        // becomes A.Views.FooView. That type is looked up in the view model's own
                        // assembly.
                        Assembly executingAssembly = CustomView.GetType().Assembly;
                        string customViewName = CustomView.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
                        Type? userControlType = executingAssembly.GetType(customViewName);
                        if (userControlType != null)
                        {
                            // Requires a public parameterless constructor; the view model becomes
                            // the new view's DataContext.
                            Control userControl = (Control)Activator.CreateInstance(userControlType)!;
                            userControl.DataContext = CustomView;
                            _customViewContainer.Child = userControl;
                        }
                        else
                        {
                            _customViewContainer.Child = null;
                        }
                    }
                    else
                    {
                        _customViewContainer.Child = null;
                    }
                }
                if (change.Property == ConfigProperty || change.Property == CustomViewProperty || change.Property == ImageScaleFactorProperty)
                {
                    // 重新设置子控件
                    SetupChildren();

                    // Moves the handler from the old Config to the new one, so only the current
                    // Config can update the background image.
                    if (change.Property == ConfigProperty)
                    {
                        var oldValue = change.GetOldValue<CalibrationPreviewConfig?>();
                        if (oldValue != null)
                        {
                            oldValue.PropertyChanged -= Config_PropertyChanged;
                        }

                        var newValue = change.GetNewValue<CalibrationPreviewConfig?>();
                        if (newValue != null)
                        {
                            newValue.PropertyChanged += Config_PropertyChanged;
                        }
                    }
                }
                else if (change.Property == BoundsProperty)
                {
                    var newValue = change.GetNewValue<Rect>();
                    // Avalonia raises Bounds changes often; rebuilding only on a real size or
                    // position change avoids needless work.
                    if (!newValue.Equals(_oldBounds))
                    {
                        SetupChildren();
                    }
                }
            }
            catch (Exception) { }
        }

        private void Config_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Image is observed, and it swaps the source without re-layout; other property
            // changes have no effect until the next rebuild.
            if (e.PropertyName == nameof(CalibrationPreviewConfig.Image))
            {
                if (_backgroundImage != null && Config != null)
                {
                    _backgroundImage.Source = Config.Image;
                }
            }
        }

        /// <summary>
        /// Maps a rendered key back to the Config.KeyLayouts entry it came from, so the overlay can
        /// be built from the original element's type and size.
        /// </summary>
        private CalibrationElement GetOriginCalibrationElement(CalibrationElement renderElement)
        {
            // 将渲染坐标换算回原始图像坐标
            var actualImagePosition = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config!.Image, Bounds);
            // Ratio of image width to rendered width, e.g. a 1000-wide image drawn 500 wide gives
            // 2, turning rendered offsets back into image pixels.
            double scale = Config.Image!.Size.Width / actualImagePosition.Width;
            Rect originRect = new Rect(
                new Point(renderElement.StartPosition.X - actualImagePosition.X, renderElement.StartPosition.Y - actualImagePosition.Y),
                renderElement.Size) * scale;
            // Shrinks the rect to a probe one tenth its size around the same centre, so
            // containment still succeeds when scaling rounds the edges slightly off.
            originRect = originRect.CenterRect(new Rect(0, 0, originRect.Width / 10, originRect.Height / 10));

            foreach (var element in Config.KeyLayouts)
            {
                Rect elementRect = new Rect(element.StartPosition, element.Size);
                // The first layout that fully contains the probe wins, so with overlapping layouts
                // the order of KeyLayouts decides.
                if (elementRect.Contains(originRect))
                {
                    return element;
                }
            }

            throw new Exception("CalibrationElement not found.");
        }

        /// <summary>
        /// Builds the overlay at the original element's size and wraps it in a Viewbox sized to the
        /// rendered key. The Viewbox scales it down uniformly, and its margin places it on the
        /// canvas.
        /// </summary>
        private Control CreateButtonControl(CalibrationElement key, string name)
        {
            var originCalibration = GetOriginCalibrationElement(key);
            Control? overlay = null;

            if (originCalibration is TriggerCalibrationElement triggerElement)
            {
                overlay = new TriggerOverlay
                {
                    Width = originCalibration.Size.Width,
                    Height = originCalibration.Size.Height,
                    Element = triggerElement
                };
            }

            if (originCalibration is ThumbstickCalibrationElement thumbstickElement)
            {
                overlay = new ThumbstickOverlay
                {
                    Width = originCalibration.Size.Width,
                    Height = originCalibration.Size.Height,
                    Element = thumbstickElement
                };
            }

            if (originCalibration is VibrationCalibrationElement vibrationElement)
            {
                overlay = new VibrationOverlay
                {
                    Width = originCalibration.Size.Width,
                    Height = originCalibration.Size.Height,
                    Element = vibrationElement
                };
            }

            if (overlay == null)
            {
                // Reached when the element is none of the trigger, thumbstick or vibration types;
                // the exception propagates to OnPropertyChanged.
                throw new InvalidDataException();
            }

            overlay.Name = name;
            // Name and automation id are the same value, so UI tests can find each overlay by its
            // 1-based Button_N name.
            AutomationProperties.SetAutomationId(overlay, name);

            Viewbox ctrlContainer = new()
            {
                ClipToBounds = false,
                Child = overlay,
                Width = key.Size.Width,
                Height = key.Size.Height,
                Margin = new Thickness(key.StartPosition.X, key.StartPosition.Y, 0, 0)
            };

            return ctrlContainer;
        }

        private void CleanupChildren()
        {
            // 清理子元素
            _canvas.Children.Clear();
            _canvas.Children.Add(_customViewContainer);
        }

        private void SetupChildren()
        {
            // Without an image there is nothing to fit, so the previous children and visibility
            // are kept.
            if (Config == null || Config.Image == null)
            {
                return;
            }

            // 保存当前边界
            _oldBounds = Bounds;

            // Zero, NaN or infinite sizes occur before the first layout pass; the stored
            // _oldBounds lets the later real Bounds change trigger a rebuild.
            if (!double.IsNormal(Bounds.Width) || !double.IsNormal(Bounds.Height))
            {
                return;
            }

            CleanupChildren();

            // 获取实际图像位置和按键布局
            var actualImagePosition = KeyLayoutCalculator<CalibrationElement>.GetActualImagePosition(Config.Image, Bounds);
            var actualKeyLayouts = KeyLayoutCalculator<CalibrationElement>.GetActualKeyLayouts(Config.Image, actualImagePosition, Config.KeyLayouts);

            // 创建按钮控件
            List<Control> ctrls = [];
            for (int i = 0; i < actualKeyLayouts.Count; i++)
            {
                var layout = actualKeyLayouts[i];
                // Names follow the order of the computed layouts, starting at 1.
                var ctrl = CreateButtonControl(layout, name: $"Button_{i + 1}");
                ctrls.Add(ctrl);
            }

            // 配置背景图像
            _backgroundImage.Source = Config.Image;
            _backgroundImage.Width = actualImagePosition.Width;
            _backgroundImage.Height = actualImagePosition.Height;
            _backgroundImage.Margin = new Thickness(actualImagePosition.X, actualImagePosition.Y, 0, 0);
            
            // 确保 Image 有一个名称，以便自动化测试可以识别它
            if (string.IsNullOrEmpty(_backgroundImage.Name))
            {
                _backgroundImage.Name = "Product_Image";
            }

            // 添加背景图像和按钮控件
            _canvas.Children.Add(_backgroundImage);
            ctrls.ForEach(o => _canvas.Children.Add(o));

            // 清理临时列表
            ctrls.Clear();

            // 设置自定义视图
            if (CustomView != null && _customViewContainer.Child != null)
            {
                // 计算缩放比例
                double imageScaledHeight = actualImagePosition.Height * (ImageScaleFactor ?? 1.0);
                // Relates the scaled image height to its pixel height. With ImageScaleFactor
                // unset, a 1000-pixel image drawn 500 high gives 0.5.
                double? scaleRatio = imageScaledHeight / Config.Image?.PixelSize.Height;

                // 应用缩放和定位
                double customViewWidth = _customViewContainer.Child.Width;
                double customViewHeight = _customViewContainer.Child.Height;

                // Width and Height are NaN unless the custom view sets them explicitly, and only
                // explicitly sized views are scaled and positioned.
                if (!double.IsNaN(customViewWidth) && !double.IsNaN(customViewHeight) &&
                    customViewWidth > 0 && customViewHeight > 0)
                {
                    // 设置自定义视图大小和位置
                    _customViewContainer.Width = customViewWidth * scaleRatio!.Value;
                    _customViewContainer.Height = customViewHeight * scaleRatio!.Value;

                    // 设置边距使其居中
                    _customViewContainer.Margin = new Thickness(
                        (actualImagePosition.X - (customViewWidth * scaleRatio!.Value - actualImagePosition.Width) / 2),
                        (actualImagePosition.Y - (customViewHeight * scaleRatio!.Value - actualImagePosition.Height) / 2),
                        0, 0);
                }
            }

            _canvas.IsVisible = true;
        }
    }
}
