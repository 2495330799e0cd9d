/*
 * Avalonia SVG control that tags SVG elements with CSS classes before rendering, so stylesheets
 * can recolor them: elements with a fill attribute get class filled, and those with a stroke get
 * class outlined. Any change to Path, Source, Css, CurrentCss or IsTintEnabled reloads the
 * picture, using the control's own Css joined with CurrentCss as the stylesheet. Loading parses
 * the SVG as XML, adds the classes and records the resulting SKPicture as an AvaloniaPicture.
 * Render then scales that recording into the control's bounds according to Stretch and
 * StretchDirection. With IsTintEnabled off, the unmodified markup is loaded, so there are no added
 * classes for the CSS to match.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Svg.Model;
using Avalonia;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.Svg;
using ShimSkiaSharp;

namespace BELDATIX.Controls.Image;

public class ThemedSvg : Avalonia.Svg.Svg
{
    public static readonly StyledProperty<bool> IsTintEnabledProperty = AvaloniaProperty.Register<ThemedSvg, bool>("IsTintEnabled"
        , true, false, BindingMode.OneWay);
    /// <summary>
    /// Registered as an inheriting attached property, so a Css value set on an ancestor flows down
    /// to descendant elements.
    /// </summary>
    public static readonly AttachedProperty<string> CssProperty =
        AvaloniaProperty.RegisterAttached<ThemedSvg, AvaloniaObject, string>("Css", null, true);
    public bool IsTintEnabled
    {
        get => GetValue(IsTintEnabledProperty);
        set => SetValue(IsTintEnabledProperty, value);
    }

    public string Css
    {
        get => GetValue(CssProperty);
        set => SetValue(CssProperty, value);
    }
    public SKPicture? Picture => _picture;
    public static bool GetIsTintEnabled(AvaloniaObject element) => element.GetValue(ThemedSvg.IsTintEnabledProperty);

    public ThemedSvg(Uri baseUri) : base(baseUri)
    {
        _baseUri = baseUri;
    }

    /// <summary>
    /// This constructor leaves _baseUri null for later path loading.
    /// </summary>
    public ThemedSvg(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
    public override void Render(DrawingContext context)
    {
        // Nothing is drawn until a load has produced a picture, and a picture with an empty cull
        // rectangle is skipped before any scaling.
        if (_picture == null) return;

        var container = new Rect(Bounds.Size);
        var imageBounds = new Size(_picture.CullRect.Width, _picture.CullRect.Height);
        if (imageBounds.Width <= 0 || imageBounds.Height <= 0) return;

        // Example: a 100×50 picture in a 200×200 control with Stretch Uniform gets scale 2, a
        // 200×100 rectangle centered at y 50, and a view covering the full picture.
        var scale = Stretch.CalculateScaling(Bounds.Size, imageBounds, StretchDirection);
        var scaledImageBounds = imageBounds * scale;
        // Intersecting with the container crops an image scaled larger than the control, and view
        // maps that visible area back into picture coordinates.
        var rectangle = container.CenterRect(new Rect(scaledImageBounds)).Intersect(container);
        var view = new Rect(imageBounds).CenterRect(new Rect(rectangle.Size / scale));
        var bounds = _picture.CullRect;
        var drawingScale = Matrix.CreateScale(rectangle.Width / view.Width, rectangle.Height / view.Height);
        var drawingTransform = Matrix.CreateTranslation(-view.X + rectangle.X - bounds.Top, -view.Y + rectangle.Y - bounds.Left);

        using (context.PushClip(rectangle))
        using (context.PushTransform(drawingScale * drawingTransform))
        {
            if (_avaloniaPicture != null)
            {
                _avaloniaPicture.Draw(context);
            }
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == PathProperty)
        {
            var path = (string?)change.GetNewValue<string>();
            var thisCss = Css;
            var attachedCss = GetCurrentCss(this);
            // The control's own Css comes first and CurrentCss second, separated by a space; a
            // null value contributes an empty string.
            var parameters = new SvgParameters(null, ($"{thisCss} {attachedCss}"));
            LoadFromPath(path, parameters);
            InvalidateVisual();
        }
        else if (change.Property == CssProperty)
        {
            var thisCss = (string?)change.GetNewValue<string>();
            var attachedCss = GetCurrentCss(this);
            var parameters = new SvgParameters(null, ($"{thisCss} {attachedCss}"));

            // Path takes precedence over Source when both are set.
            if (Path != null)
                LoadFromPath(Path, parameters);
            else if (Source != null)
                LoadFromSource(Source, parameters);

            InvalidateVisual();
        }
        else if (change.Property == CurrentCssProperty)
        {
            var thisCss = Css;
            var attachedCss = (string?)change.GetNewValue<string>();
            var parameters = new SvgParameters(null, ($"{thisCss} {attachedCss}"));

            if (Path != null)
                LoadFromPath(Path, parameters);
            else if (Source != null)
                LoadFromSource(Source, parameters);

            InvalidateVisual();
        }
        else if (change.Property == SourceProperty)
        {
            var thisCss = Css;
            var attachedCss = GetCurrentCss(this);
            var parameters = new SvgParameters(null, ($"{thisCss} {attachedCss}"));

            var source = (string?)change.GetNewValue<string>();
            LoadFromSource(source, parameters);
            InvalidateVisual();
        }
        else if (change.Property == IsTintEnabledProperty)
        {
            var thisCss = Css;
            var attachedCss = GetCurrentCss(this);
            var parameters = new SvgParameters(null, ($"{thisCss} {attachedCss}"));

            if (Path != null)
                LoadFromPath(Path, parameters);
            else if (Source != null)
                LoadFromSource(Source, parameters);
            InvalidateVisual();
        }
    }

    /// <summary>
    /// Recurses through every descendant element, so children of nested groups are tagged as well.
    /// </summary>
    private void StyleXmlNode(XmlElement node)
    {
        if (node.HasAttribute("fill"))
        {
            ProcessClassAttribute(node, "filled");
        }

        if (node.HasAttribute("stroke"))
        {
            ProcessClassAttribute(node, "outlined");
        }

        foreach (XmlNode childNode in node.ChildNodes)
        {
            if (childNode is XmlElement childElement)
                StyleXmlNode(childElement);
        }
    }

    private MemoryStream ProcessSvg(Stream svgStream)
    {
        var doc = new XmlDocument();
        doc.Load(svgStream);

        // Only children of the root element are walked; the root svg element itself gets no class.
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node is XmlElement element)
                StyleXmlNode(element);
        }

        var ms = new MemoryStream();
        doc.Save(ms);
        // Rewinding lets SvgSource read the saved document from the start.
        ms.Position = 0;
        return ms;
    }

    private void ProcessClassAttribute(XmlElement node, string className)
    {
        if (!node.HasAttribute("class"))
        {
            node.SetAttribute("class", className);
            return;
        }

        var currentClasses = node.GetAttribute("class");
        // Whole class tokens are compared, so an existing class such as filledIcon does not count
        // as filled.
        var classes = currentClasses.Split(' ');
        if (!classes.Contains(className))
        {
            node.SetAttribute("class", currentClasses + " " + className);
        }
    }

    private void LoadFromPath(string? path, SvgParameters? parameters = null)
    {
        try
        {
            // The previous picture is cleared first, so if loading throws, the exception is caught
            // below and the control draws nothing.
            _picture = null;
            _avaloniaPicture?.Dispose();

            if (path != null)
            {
                // Paths starting with a slash become relative URIs resolved against _baseUri;
                // other paths may also be absolute URIs.
                using var stream = AssetLoader.Open(path.StartsWith("/")
                    ? new Uri(path, UriKind.Relative)
                    : new Uri(path, UriKind.RelativeOrAbsolute), _baseUri);
                using var processedSvg = ProcessSvg(stream);

                if (IsTintEnabled)
                {
                    _picture = SvgSource.LoadPicture(processedSvg, parameters);
                }
                else
                {
                    // ProcessSvg has already read the stream, so it is rewound to load the
                    // original markup.
                    stream.Position = 0;
                    _picture = SvgSource.LoadPicture(stream, parameters);
                }
                if (_picture != null)
                {
                    _avaloniaPicture = AvaloniaPicture.Record(_picture);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private void LoadFromSource(string? source, SvgParameters? parameters = null)
    {
        // Unlike LoadFromPath, this method has no try/catch, so exceptions from malformed markup
        // propagate out of OnPropertyChanged.
        _picture = null;
        _avaloniaPicture?.Dispose();

        if (source != null)
        {
            // The string is encoded as UTF-8 so that it passes through the same stream-based
            // processing as LoadFromPath.
            var bytes = Encoding.UTF8.GetBytes(source);
            using var stream = new MemoryStream(bytes);
            using var processedSvg = ProcessSvg(stream);

            if (IsTintEnabled)
            {
                _picture = SvgSource.LoadPicture(processedSvg, parameters);
            }
            else
            {
                stream.Position = 0;
                _picture = SvgSource.LoadPicture(stream, parameters);
            }
            if (_picture != null)
            {
                _avaloniaPicture = AvaloniaPicture.Record(_picture);
            }
           
        }
    }

    private readonly Uri? _baseUri;
    private SKPicture? _picture;
    private AvaloniaPicture? _avaloniaPicture;
}
