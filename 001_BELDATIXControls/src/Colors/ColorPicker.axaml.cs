/*
 * Keeps one colour in three synchronised forms: a ColorItem, an HSL value and a six-digit RGB hex
 * string. Each setter stores its own value and recomputes the other two. The three _updatingFrom
 * flags form a reentrancy guard: while one setter is raising changes, the other two setters return
 * at once, so values echoed back through bindings do not start a loop. Colours set through Color
 * or HslColor are forced to full opacity, and hex input always yields alpha 255. The PickColor
 * command awaits an eyedropper and assigns its result through Color.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Controls.Buttons;
using BELDATIX.Controls.Sliders;
using BELDATIX.Controls.Text;
using System.Globalization;
using System.Threading.Tasks;

namespace BELDATIX.Controls.Colors;

public partial class ColorPicker : UserControl
{
    public static readonly DirectProperty<ColorPicker, ColorItem> ColorProperty =
        AvaloniaProperty.RegisterDirect<ColorPicker, ColorItem>(
            "Color",
            o => o.Color,
            (o, v) => o.Color = v);

    public static readonly DirectProperty<ColorPicker, HslColor> HslColorProperty =
        AvaloniaProperty.RegisterDirect<ColorPicker, HslColor>(
            "HslColor",
            o => o.HslColor,
            (o, v) => o.HslColor = v);

    public static readonly DirectProperty<ColorPicker, string> HexColorProperty =
        AvaloniaProperty.RegisterDirect<ColorPicker, string>(
            "HexColor",
            o => o.HexColor,
            (o, v) => o.HexColor = v);

    private bool _updatingFromColor;
    private bool _updatingFromHsl;
    private bool _updatingFromHex;
    private ColorItem _color;
    private HslColor _hslColor;
    private string _hexColor;

    public ColorPicker()
    {
        InitializeComponent();
    }

    public ColorItem Color
    {
        get { return _color; }
        set
        {
            // Writes that arrive while the HSL or hex setter is raising changes are dropped, and a
            // null value is ignored without raising anything.
            if (_updatingFromHsl || _updatingFromHex)
                return;

            if (value == null)
                return;

            var color = value.SolidColor;

            //Validate color
            if (color.A < 255)
            {
                // Only alpha is replaced; for example, A=0x80 becomes 0xFF and R, G and B are
                // kept. Assigning SolidColor back changes the caller's ColorItem too.
                color = new Color(0xFF, color.R, color.G, color.B);
                value.SolidColor = color;
            }

            _updatingFromColor = true;
            SetAndRaise(ColorProperty, ref _color, value);
            SetAndRaise(HslColorProperty, ref _hslColor, color.ToHsl());
            // Each channel is written as two uppercase hex digits, with no '#' and no alpha, so
            // R=255, G=128, B=0 gives "FF8000".
            SetAndRaise(
                HexColorProperty,
                ref _hexColor,
                $"{color.R:X2}{color.G:X2}{color.B:X2}");
            _updatingFromColor = false;
        }
    }

    public HslColor HslColor
    {
        get { return _hslColor; }
        set
        {
            if (_updatingFromColor || _updatingFromHex)
                return;

            _updatingFromHsl = true;

            var color = value;
            // Any alpha below 1 is raised to 1, keeping hue, saturation and lightness.
            if (value.A < 1)
            {
                color = new HslColor(1, value.H, value.S, value.L);
            }

            SetAndRaise(HslColorProperty, ref _hslColor, color);

            var rgb = color.ToRgb();
            var item = new ColorItem(rgb);
            SetAndRaise(ColorProperty, ref _color, item);
            SetAndRaise(
                HexColorProperty,
                ref _hexColor,
                $"{rgb.R:X2}{rgb.G:X2}{rgb.B:X2}");
            _updatingFromHsl = false;
        }
    }

    public string HexColor
    {
        get { return _hexColor; }
        set
        {
            if (_updatingFromColor || _updatingFromHsl)
                return;

            _updatingFromHex = true;

            // The raw text is stored and raised even when it is not valid. Color and HslColor
            // change only for a six-character string that parses, so "FF80" stays as typed and
            // leaves both unchanged.
            SetAndRaise(HexColorProperty, ref _hexColor, value);

            if (value?.Length == 6)
            {
                byte r=0, g=0, b=0;

                if (!byte.TryParse(value.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r)
                    || !byte.TryParse(value.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g)
                    || !byte.TryParse(value.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                {
                    // The flag must be cleared before this early return, or the Color and HslColor
                    // setters would ignore every later write.
                    _updatingFromHex = false;
                    return;
                }

                var color = new Color(255, r, g, b);
                SetAndRaise(HslColorProperty, ref _hslColor, color.ToHsl());
                var item = new ColorItem(color);
                SetAndRaise(ColorProperty, ref _color, item);
            }

            _updatingFromHex = false;
        }
    }

    [RelayCommand]
    private async Task PickColor(object obj)
    {
        // This is null unless the control's visual root is a PopupRoot, and it is passed to the
        // eyedropper as is.
        var root = this.VisualRoot as PopupRoot;

        EyeDropper pip = new();
        // The DataContext is captured before the await and restored afterwards, but only if it has
        // become null in the meantime.
        var captureDataContext = DataContext;
        var color = await pip.PickColorAsync(root);
        if (color != null)
        {
            if(DataContext == null && captureDataContext != null)
            {
                DataContext = captureDataContext;
            }
            this.Color = new ColorItem(color.Value);
        }
    }
}
