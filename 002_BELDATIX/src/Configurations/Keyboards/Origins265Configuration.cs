/*
 * Describes one 65% keyboard model to the rest of the program: which pictures to draw it with,
 * where each lit key and each remappable key sits on those pictures, and which lighting effects
 * and key action types it offers. Every layout method takes a CountryCode and sends it through
 * Is67Keys and Is71Keys into one of three physical arrangements. These are the six 67-key codes,
 * the single 71-key Japanese code, and a 68-key arrangement that also takes any code in neither
 * set. Both layout builders work row by row from the top, and each row picks its branch on its
 * own, so only rows that differ between arrangements are split. The class holds no state, and
 * every collection-returning method builds a new collection on each call.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Common.Lights;
using BELDATIX.Common.Keys;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using Common;
using System;
using System.Collections.ObjectModel;

namespace BELDATIX.Configurations.Keyboards;

/// <summary>
/// Implements the lighting, key-mapping and general configuration interfaces on one object with no
/// fields. Its answers depend only on the arguments passed in, so any instance is interchangeable
/// with another and the methods can be called in any order.
/// </summary>
class Origins265Configuration : ILightConfiguration, IKeyConfiguration
    ,IGeneralConfiguration
{
    #region ILightConfiguration

    /// <summary>
    /// A constant for this model; it does not look at the country code, so every layout reports the
    /// same value.
    /// </summary>
    public bool EnableBlurKeys => false;
    /// <summary>
    /// Reports that the model has an Fn layer. The Fn key placed in the bottom row of both layouts
    /// is consistent with this, and so are the fn-layer icon paths passed for several keys in
    /// GetKeyLayout.
    /// </summary>
    public bool IsSupportedFnLayer => true;

    /// <summary>
    /// Picks the background picture for the lighting view from the country code. Each listed code
    /// maps to its own PNG in the Origins2_65 asset folder, and the file name carries the key count
    /// and a region tag. For example, KEY_68_SWISS resolves to LIGHT_68_SW.png and KEY_67_AE to
    /// LIGHT_67_AR.png. The light rectangles from GetLightKeyLayout are positioned in the pixel
    /// space of these pictures.
    /// </summary>
    public Bitmap? GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        // Every arm, including the discard arm, produces a new Uri, so uri holds a value at the
        // return. Without the discard arm, a code missing from the list would throw a
        // SwitchExpressionException instead of falling back to the 67-key US picture.
        Uri? uri = countryCode switch
        {
            CountryCode.KEY_67_US => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_US.png"),
            CountryCode.KEY_67_RU => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_RU.png"),
            CountryCode.KEY_67_KR => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_KR.png"),
            CountryCode.KEY_67_TW => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_TW.png"),
            CountryCode.KEY_67_TH => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_TH.png"),
            CountryCode.KEY_67_AE => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_AR.png"),
            CountryCode.KEY_68_UK => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_UK.png"),
            CountryCode.KEY_68_DE => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_DE.png"),
            CountryCode.KEY_68_NO => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_NO.png"),
            CountryCode.KEY_68_FR => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_FR.png"),
            CountryCode.KEY_68_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_SW.png"),
            CountryCode.KEY_68_TU => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_TU.png"),
            CountryCode.KEY_68_ES => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_ES.png"),
            CountryCode.KEY_68_PT => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_68_PT.png"),
            CountryCode.KEY_71_JP => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_71_JP.png"),
            _ => new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/LIGHT_67_US.png"),
        };
        // Turning the avares address into a Bitmap is left to the GetBitmap extension on Uri,
        // which GetKeyLayoutImage also uses. This method does not catch anything that helper might
        // raise for a missing asset.
        return uri?.GetBitmap();
    }

    /// <summary>
    /// Builds the list of lit keys that the lighting view draws over the picture from
    /// GetLightLayoutImage. Each LightElement has a pixel rectangle (StartPosition plus Size) and a
    /// LightKeyCode, which pairs an LED code with a grid cell written as Point(column, row).
    /// Columns run from 1 to 16 and rows from 0 to 4. Elements are appended top to bottom and left
    /// to right, so the collection is in reading order. The 67-key codes give 69 elements, the
    /// 68-key path 70 and the Japanese code 71, because the non-Japanese bottom row splits the
    /// space bar into three LEDs.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
    {
        // A new collection per call, so a caller can bind to it or change it without touching
        // another caller's list.
        ObservableCollection<LightElement> lightElements = [];
        // Top row: only the Japanese code has a separate K14 key between Plus and Backspace, so
        // that row needs its own branch. Unit keys here are 40 by 42 on a pitch of about 57.5
        // pixels (37, 94, 152, 210, 267 ...), all with a top edge of 31.5.
        if (Is71Keys(countryCode))
        {
            // ESC takes column 1 of row 0. Columns start at 1 on the left of every row, and each
            // column number is meant to name one physical position across rows.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(94, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(152, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(210, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(267, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(325, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(382, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(440, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(497, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 0)), FillColorSizeRate = 1.65});
            // Digit9 through Delete continue the same rhythm. For example, 555 + 57.5 = 612.5,
            // rounded to 612 for Digit0, and the next key starts at 670.
            lightElements.Add(new LightElement() { StartPosition = new Point(555, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(612, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(670, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(728, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 0)), FillColorSizeRate = 1.65});
            // K14 takes column 14 at x 786 and pushes Backspace to column 15 at 844. Together they
            // cover 786 to 884, the same span that the single wide Backspace covers in the other
            // branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(786, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K14, new Point(14, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(844, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(15, 0)), FillColorSizeRate = 1.65});
            // Delete stays at column 16, x 901, in both branches, so the right-hand navigation
            // column lines up whichever layout is chosen.
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Delete, new Point(16, 0)), FillColorSizeRate = 1.65});
        }
        else
        {
            // Taken by the 67-key codes, the 68-key codes and any code outside both sets. It
            // matches the Japanese branch up to Plus.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(94, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(152, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(210, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(267, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(325, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(382, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(440, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(497, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(555, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(612, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(670, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 0)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(728, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 0)), FillColorSizeRate = 1.65});
            // Backspace is 97 wide, from 786 to 883, covering the two slots the Japanese layout
            // gives to K14 and Backspace. It keeps column 14 and leaves column 15 of row 0 with no
            // element, so Delete can stay at column 16.
            lightElements.Add(new LightElement() { StartPosition = new Point(786, 31.5), Size = new Size(97, 42), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(14, 0)), FillColorSizeRate = 1.65});
            // Because column 15 is skipped, this branch ends row 0 with 15 elements against 16 in
            // the Japanese branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 31.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Delete, new Point(16, 0)), FillColorSizeRate = 1.65});
        }
        // The second row splits on the 67-key set instead of the Japanese code. The 67-key codes
        // end the row with a wide Backslash. The 68-key codes and the Japanese code both take the
        // else branch and get a tall Enter.
        if (Is67Keys(countryCode))
        {
            // Tab is 68 wide and takes column 1. Column 2 is skipped and Q starts at column 3;
            // rows 1 and 2 both leave column 2 empty after their wide first key.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 90.5), Size = new Size(68, 42), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 1)), FillColorSizeRate = 1.65});
            // Letters here sit about 14 pixels right of the digits above them (Q at 123 versus
            // Digit1 at 94 plus its 29-pixel offset from Tab), on the same 57.5 pitch.
            lightElements.Add(new LightElement() { StartPosition = new Point(123, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Q, new Point(3, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(181, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.W, new Point(4, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(239, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.E, new Point(5, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(296, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.R, new Point(6, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(354, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.T, new Point(7, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(411, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Y, new Point(8, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(469, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.U, new Point(9, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(526, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.I, new Point(10, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(584, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.O, new Point(11, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(641, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.P, new Point(12, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(699, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(13, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(757, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(14, 1)), FillColorSizeRate = 1.65});
            // Backslash is 69 wide at column 15, from 814 to 883, so it ends at the same right
            // edge as the wide Backspace in row 0.
            lightElements.Add(new LightElement() { StartPosition = new Point(814, 90.5), Size = new Size(69, 42), Context = new LightKeyCode(LedKeyCode.Backslash, new Point(15, 1)), FillColorSizeRate = 1.65});
            // Home at column 16 keeps the navigation column at x 901.
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Home, new Point(16, 1)), FillColorSizeRate = 1.65});
        }
        else
        {
            // The keys from Tab to BracketClose are identical to the 67-key branch; only the key
            // at column 15 differs.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 90.5), Size = new Size(68, 42), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(123, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Q, new Point(3, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(181, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.W, new Point(4, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(239, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.E, new Point(5, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(296, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.R, new Point(6, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(354, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.T, new Point(7, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(411, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Y, new Point(8, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(469, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.U, new Point(9, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(526, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.I, new Point(10, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(584, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.O, new Point(11, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(641, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.P, new Point(12, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(699, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(13, 1)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(757, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(14, 1)), FillColorSizeRate = 1.65});
            // Enter is 69 by 100, from the top of row 1 at 90.5 down to 190.5. That passes the
            // bottom of row 2's keys at 147.5 + 42 = 189.5, so one element covers both rows.
            // GeometryPath gives it an outline in place of a plain rectangle, and it is the only
            // element in this method with a FillColorSizeRate of 1.8 instead of 1.65. Its grid
            // cell is column 15 of row 1, and row 2 has no element at column 15 beneath it.
            lightElements.Add(new LightElement() { StartPosition = new Point(814, 90.5), Size = new Size(69, 100), Context = new LightKeyCode(LedKeyCode.Enter, new Point(15, 1)), GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v23A1.5 1.5 0 0 0 2 26.5h2A4.5 4.5 0 0 1 8.5 31v29a1.5 1.5 0 0 0 1.5 1.5h29a1.5 1.5 0 0 0 1.5-1.5V2z", FillColorSizeRate = 1.8});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 90.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Home, new Point(16, 1)), FillColorSizeRate = 1.65});
        }
        // The third row splits the same way as the second. The 67-key codes get a wide Enter here,
        // and the other codes get a single K42 key at column 14, next to the tall Enter added in
        // row 1.
        if (Is67Keys(countryCode))
        {
            // Caps is 83 wide, from 37 to 120, at column 1. Column 2 is again skipped, and A
            // starts at 138 in column 3.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 147.5), Size = new Size(83, 42), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(138, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.A, new Point(3, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(195, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.S, new Point(4, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(253, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.D, new Point(5, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(310, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.F, new Point(6, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(368, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.G, new Point(7, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(425, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.H, new Point(8, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(483, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.J, new Point(9, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(540, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K, new Point(10, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(598, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.L, new Point(11, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(655, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(12, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(713, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(13, 2)), FillColorSizeRate = 1.65});
            // This Enter is 112 wide, from 771 to 883, at column 14. There is no element at column
            // 15, so the row ends at the same right edge as rows 0 and 1 and has 14 elements.
            lightElements.Add(new LightElement() { StartPosition = new Point(771, 147.5), Size = new Size(112, 42), Context = new LightKeyCode(LedKeyCode.Enter, new Point(14, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.PageUp, new Point(16, 2)), FillColorSizeRate = 1.65});
        }
        else
        {
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 147.5), Size = new Size(83, 42), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(138, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.A, new Point(3, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(195, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.S, new Point(4, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(253, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.D, new Point(5, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(310, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.F, new Point(6, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(368, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.G, new Point(7, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(425, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.H, new Point(8, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(483, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.J, new Point(9, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(540, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K, new Point(10, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(598, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.L, new Point(11, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(655, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(12, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(713, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(13, 2)), FillColorSizeRate = 1.65});
            // K42 is a 40-wide key at column 14, from 771 to 811. The tall Enter from row 1 covers
            // column 15, so this branch also ends row 2 with 14 elements and PageUp at column 16.
            lightElements.Add(new LightElement() { StartPosition = new Point(771, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K42, new Point(14, 2)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 147.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.PageUp, new Point(16, 2)), FillColorSizeRate = 1.65});
        }
        // The fourth row has three shapes. The Japanese code adds K56 before a short Right Shift.
        // The 67-key codes have wide shifts on both sides. The remaining codes shorten Left Shift
        // to fit K45 in column 2. No code passes both tests, so the order of the checks only
        // decides which test runs first.
        if (Is71Keys(countryCode))
        {
            // Left Shift is 98 wide, from 37 to 135, and Z starts at 152. That places every letter
            // in this row 15 pixels left of the 67-key branch, where Z is at 167.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 205), Size = new Size(98, 42), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(152, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(209, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(267, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(325, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(383, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(440, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(498, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 3)), FillColorSizeRate = 1.65});
            // Comma is at 554, 56 pixels after M at 498, one of several places where the pitch
            // rounds differently from the exact 57.5 step.
            lightElements.Add(new LightElement() { StartPosition = new Point(554, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(612, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(669, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 3)), FillColorSizeRate = 1.65});
            // K56 takes column 13, so Right Shift drops to 40 wide at column 14. This is the only
            // branch where Right Shift is not at column 13.
            lightElements.Add(new LightElement() { StartPosition = new Point(728, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K56, new Point(13, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(785, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 3)), FillColorSizeRate = 1.65});
            // Up is at column 15, x 843, in all three branches of this row, which places it
            // directly above Down in the bottom row.
            lightElements.Add(new LightElement() { StartPosition = new Point(843, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(16, 3)), FillColorSizeRate = 1.65});
        }
        else if (Is67Keys(countryCode))
        {
            // Left Shift spans 112, from 37 to 149, covering what the 68-key layout splits into
            // Left Shift plus K45. Column 2 therefore stays empty.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 205), Size = new Size(112, 42), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(167, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(224, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(282, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(339, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(397, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(454, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(512, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(569, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(627, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(684, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 3)), FillColorSizeRate = 1.65});
            // Right Shift is 83 wide, from 742 to 825, at column 13. Column 14 has no element, so
            // this branch has 14 elements in row 3.
            lightElements.Add(new LightElement() { StartPosition = new Point(742, 205), Size = new Size(83, 42), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(13, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(843, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(16, 3)), FillColorSizeRate = 1.65});
        }
        else
        {
            // Left Shift shrinks to 54 so that K45 fits in column 2 at 109. From Z onward,
            // positions follow the 67-key branch, except that V through M sit one pixel further
            // right (340 against 339 for V).
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 205), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(109, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K45, new Point(2, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(167, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(224, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(282, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(340, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(398, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(455, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(513, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(569, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(627, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(684, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 3)), FillColorSizeRate = 1.65});
            // Right Shift matches the 67-key branch exactly, 83 wide at column 13, so the 68-key
            // path has 15 elements in row 3 only because of K45.
            lightElements.Add(new LightElement() { StartPosition = new Point(742, 205), Size = new Size(83, 42), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(13, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(843, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 3)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 205), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(16, 3)), FillColorSizeRate = 1.65});
        }
        // The bottom row differs only for the Japanese code, which has K131, K132 and K133 around
        // a single space LED. Every other code lights the space bar as three separate LEDs.
        if (Is71Keys(countryCode))
        {
            // Ctrl and Win are 54 wide at columns 1 and 2 in both branches. Alt takes column 4, so
            // column 3 has no element in this row.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(109, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(180, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 4)), FillColorSizeRate = 1.65});
            // K131 sits at column 5, the same cell that SpaceLeft uses in the other branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(253, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K131, new Point(5, 4)), FillColorSizeRate = 1.65});
            // SpaceCenter alone spans 227 pixels, from 311 to 538, at column 7. Columns 6, 8 and 9
            // have no element in this row.
            lightElements.Add(new LightElement() { StartPosition = new Point(311, 262.5), Size = new Size(227, 42), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 4)), FillColorSizeRate = 1.65});
            // K132 and K133 take columns 10 and 11, the cells that SpaceRight and RightAlt use in
            // the other branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(555, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.K132, new Point(10, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(612, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.K133, new Point(11, 4)), FillColorSizeRate = 1.65});
            // Fn is at column 12 and Left at column 14, so column 13 has no element in either
            // branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(683, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.Fn, new Point(12, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(785, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(843, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 4)), FillColorSizeRate = 1.65});
        }
        else
        {
            // The modifiers match the Japanese branch except that Alt starts one pixel further
            // right, at 181.
            lightElements.Add(new LightElement() { StartPosition = new Point(37, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(109, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(181, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 4)), FillColorSizeRate = 1.65});
            // The three space LEDs are 103 wide each, at 253, 372 and 491, with 16-pixel gaps
            // between them (253 + 103 = 356, 372 − 356 = 16). They take columns 5, 7 and 10,
            // lining up with the cells K131, SpaceCenter and K132 use in the Japanese branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(253, 262.5), Size = new Size(103, 42), Context = new LightKeyCode(LedKeyCode.SpaceLeft, new Point(5, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(372, 262.5), Size = new Size(103, 42), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(491, 262.5), Size = new Size(103, 42), Context = new LightKeyCode(LedKeyCode.SpaceRight, new Point(10, 4)), FillColorSizeRate = 1.65});
            // RightAlt takes column 11, the cell that K133 uses in the Japanese branch.
            lightElements.Add(new LightElement() { StartPosition = new Point(613, 262.5), Size = new Size(54, 42), Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(11, 4)), FillColorSizeRate = 1.65});
            // Fn is 55 wide here against 54 in the Japanese branch; both occupy column 12.
            lightElements.Add(new LightElement() { StartPosition = new Point(684, 262.5), Size = new Size(55, 42), Context = new LightKeyCode(LedKeyCode.Fn, new Point(12, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(785, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(843, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 4)), FillColorSizeRate = 1.65});
            lightElements.Add(new LightElement() { StartPosition = new Point(901, 262.5), Size = new Size(40, 42), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 4)), FillColorSizeRate = 1.65});
        }
        // Each branch combination gives every element its own grid cell within its row. Any added
        // element needs a column that is free in that row.
        return lightElements;
    }

    /// <summary>
    /// Lists the nine lighting effects this model offers, in the order shown. No country code is
    /// taken, so every layout gets the same list, built as a new collection on each call.
    /// </summary>
    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        return
        [
            EffectType.Off,
            EffectType.Solid,
            EffectType.Breathing,
            EffectType.Breathing7,
            EffectType.Neon,
            EffectType.Wave,
            EffectType.Ripple,
            EffectType.Reactive,
            EffectType.Ripple_With_Key,
        ];
    }
    #endregion

    #region IKeyConfiguration

    /// <summary>
    /// Uses one picture, KEY_ALL.png, for every country code and colour. The per-layout differences
    /// in the key view come only from the rectangles that GetKeyLayout places over it.
    /// </summary>
    public Bitmap? GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        var uri = new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/KEY_ALL.png");
        // Conversion to a Bitmap goes through the same GetBitmap helper that GetLightLayoutImage
        // uses.
        return uri?.GetBitmap();
    }

    /// <summary>
    /// Builds the remappable keys for the key-assignment view with the same five-row, three-family
    /// structure as GetLightKeyLayout, but with its own coordinates. Keys are 55 by 55 on a
    /// 58-pixel pitch, rows sit at y 28.5, 86.5, 144.5, 202.5 and 260.5, and there are no grid
    /// cells. Each element comes from CommonUtils.CreateKeyElement with a position pair, a size
    /// pair and an assignment from CommonUtils.CreateKeyAssignment. The Japanese code yields 71
    /// elements, the 67-key codes 67 and the 68-key path 68, one per physical key.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
    {
        // A new collection per call, as in the light layout.
        ObservableCollection<KeyElement> keyElements = [];
        // Top row: only the Japanese code has a Yen key. It costs Equal two pixels of width and
        // splits the Backspace span into two keys.
        if (Is71Keys(countryCode))
        {
            // Esc passes only its key code. The number keys that follow add a text from F1 to F12
            // as the last argument to CreateKeyAssignment, and Equal also passes the symbol name
            // looked up for the current country code.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc)));
            // E1 to E3 pass true as the second flag, while E4 onward pass false. What the flags
            // control is decided inside CreateKeyAssignment, so keep each key's values when
            // copying an entry.
            keyElements.Add(CommonUtils.CreateKeyElement(new(85f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "F1")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(143f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "F2")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(201f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "F3")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(259f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, false, "F4")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(317f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, false, "F5")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(375f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, false, "F6")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(433f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, false, "F7")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(491f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, false, "F8")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(549f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, false, "F9")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(607f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, false, "F10")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(665f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus, false, false, "F11")));
            // Equal's legend comes from KeyboardSymbolHelper.GetKeyCodeSymbolName with the country
            // code, so the same entry serves any code routed here. It is 53 wide here, from 723 to
            // 776, to leave room for Yen.
            keyElements.Add(CommonUtils.CreateKeyElement(new(723f, 28.5f), new(53f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode), false, false, "F12")));
            // Yen, from 780 to 833, exists only in this branch, and its legend also comes from the
            // per-country lookup.
            keyElements.Add(CommonUtils.CreateKeyElement(new(780, 28.5f), new(53, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Yen, countryCode))));
            // Backspace at 837 is a single 55-wide key ending at 892, the same right edge as the
            // 111-wide Backspace in the other branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace)));
            // Delete passes an empty text and an fn-layer icon path. Delete, Home, Pageup,
            // Pagedown and Right all sit at x 895 in every branch, forming the right-hand column.
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Delete, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
        }
        else
        {
            // Taken by the 67-key codes, the 68-key codes and any code outside both sets. It
            // matches the Japanese branch up to Minus.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(85f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "F1")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(143f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "F2")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(201f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "F3")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(259f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, false, "F4")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(317f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, false, "F5")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(375f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, false, "F6")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(433f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, false, "F7")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(491f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, false, "F8")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(549f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, false, "F9")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(607f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, false, "F10")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(665f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus, false, false, "F11")));
            // Equal is a full 55 wide here because no Yen key follows it.
            keyElements.Add(CommonUtils.CreateKeyElement(new(723f, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode), false, false, "F12")));
            // Backspace is 111 wide, from 781 to 892, filling the stretch that Yen and the short
            // Backspace share in the Japanese branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(781, 28.5f), new(111, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 28.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Delete, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
        }
        
        // Second row: the 67-key codes end with a wide Backslash, while the 68-key and Japanese
        // codes take the else branch and get a tall Enter. This mirrors the split in
        // GetLightKeyLayout.
        if (Is67Keys(countryCode))
        {
            // Tab is 79 wide, from 27 to 106, so Q starts at 109 and the letters continue on the
            // 58-pixel pitch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27f, 86.5f), new(79, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(109f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(167f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(225f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(283f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(341f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(399f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(457f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(515f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(573f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(631f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P)));
            // The bracket keys carry both a per-country legend and an fn-layer brightness icon
            // path, passed after an empty text string.
            keyElements.Add(CommonUtils.CreateKeyElement(new(689f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(747f, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));
            // Backslash spans 805 to 892, 87 wide, ending at the same right edge as Backspace.
            keyElements.Add(CommonUtils.CreateKeyElement(new(805, 86.5f), new(87, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backslash)));
            // Home passes the text END. Pageup and Pagedown in the rows below pass INS and PRNT in
            // the same argument position.
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Home, false, false, "END")));
        }
        else
        {
            // The keys from Tab to Rightbrace are identical to the 67-key branch; only the right
            // end of the row differs.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 86.5f), new(79, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(109, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(167, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(225, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(283, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(341, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(399, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(457, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(515, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(573, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(631, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(689, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(747, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));
            // Enter is held in a local variable so that GeometryPath can be assigned after
            // CreateKeyElement returns and before the element is added. Its box is 87 by 113, from
            // y 86.5 to 199.5, which is exactly the bottom edge of row 2's keys (144.5 + 55). One
            // element therefore covers both rows at the right end.
            var enterKey = CommonUtils.CreateKeyElement(new(805, 86.5f), new(87, 113),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter));
            // The path outlines the key inside its 87 by 113 box, so the element carries a
            // non-rectangular shape instead of only its box.
            enterKey.GeometryPath = "M10.2715 1.02002H79.0723C80.7603 1.02002 81.9964 1.02043 82.9717 1.1001C83.9413 1.17932 84.6094 1.33455 85.1689 1.61963C86.2037 2.14691 87.045 2.98818 87.5723 4.02295C87.8573 4.58245 88.0126 5.25062 88.0918 6.22021C88.1715 7.19553 88.1719 8.43157 88.1719 10.1196V104.907C88.1719 106.597 88.1716 107.835 88.0918 108.812C88.0124 109.783 87.8568 110.451 87.5713 111.011C87.0431 112.047 86.2002 112.888 85.1641 113.415C84.6039 113.699 83.9354 113.854 82.9648 113.932C81.9882 114.011 80.75 114.01 79.0596 114.007L29.2598 113.939C27.5734 113.937 26.3384 113.934 25.3643 113.853C24.3959 113.773 23.7287 113.617 23.1699 113.332C22.1368 112.804 21.2969 111.963 20.7705 110.929C20.4859 110.37 20.331 109.702 20.252 108.734C20.1724 107.76 20.1719 106.525 20.1719 104.838V65.9058C20.1719 64.2958 20.1724 63.0594 20.0947 62.0708C20.0166 61.0766 19.8567 60.2904 19.5146 59.5884C18.8738 58.2733 17.8084 57.2129 16.4902 56.5786C15.7865 56.24 14.9994 56.0844 14.0049 56.0112C13.0158 55.9385 11.7789 55.9446 10.1689 55.9526C8.54324 55.9607 7.35281 55.9662 6.41211 55.897C5.47677 55.8282 4.83062 55.6878 4.28711 55.4263C3.17166 54.8895 2.26979 53.9922 1.72754 52.8794C1.46337 52.3373 1.31956 51.6921 1.24609 50.7573C1.1722 49.8169 1.17188 48.6256 1.17188 46.9995V10.1196C1.17188 8.43157 1.17229 7.19553 1.25195 6.22021C1.33117 5.25062 1.4864 4.58245 1.77148 4.02295C2.29877 2.98818 3.14004 2.14691 4.1748 1.61963C4.73431 1.33455 5.40248 1.17932 6.37207 1.1001C7.34738 1.02043 8.58343 1.02002 10.2715 1.02002Z";
            keyElements.Add(enterKey);
            // Home follows directly, with the same position and END text as in the 67-key branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 86.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Home, false, false, "END")));
        }

        // The third row splits on the 67-key set, matching row 2 of the light layout. The other
        // codes get NonUsHash next to the tall Enter instead of a wide Enter.
        if (Is67Keys(countryCode))
        {
            // Caps Lock is 98 wide, from 27 to 125, so A begins at 128. All other keys in this row
            // run on the 58-pixel pitch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27f, 144.5f), new(98, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(128f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(186f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(244f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(302f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(360f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(418f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(476f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(534f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K)));
            // L, Semicolon and Apostrophe carry media fn-layer icon paths, identical in both
            // branches of this row.
            keyElements.Add(CommonUtils.CreateKeyElement(new(592f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(650f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(708f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));
            // Enter is 126 wide, from 766 to 892, taking the place that NonUsHash and the lower
            // part of the tall Enter fill in the other branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(766, 144.5f), new(126, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup, false, false, "INS")));
        }
        else
        {
            keyElements.Add(CommonUtils.CreateKeyElement(new(27f, 144.5f), new(98, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(128f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(186f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(244f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(302f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(360f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(418f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(476f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(534f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(592f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(650f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(708f, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));
            // NonUsHash fills 766 to 821, with its legend looked up per country code. The tall
            // Enter added in the previous row reaches down beside it, so this branch adds no Enter
            // in this row.
            keyElements.Add(CommonUtils.CreateKeyElement(new(766, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsHash, countryCode), false,
                    false, "")));
            // Pageup with the INS text ends both branches at x 895.
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 144.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup, false, false, "INS")));
        }

        // The fourth row has the same three-way split as the light layout: a Japanese shape with
        // Ro, a 67-key shape with wide shifts, and a 68-key shape with NonUsBackslash.
        if (Is71Keys(countryCode))
        {
            // Left Shift is 110 wide, and Z starts at 140. Each letter sits 12 pixels left of the
            // 67-key branch, for example N at 430 against 442.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 202.5f), new(110, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(140, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(198, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(256, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(314, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(372, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(430, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(488, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M)));
            // Comma, Dot and Slash carry volume fn-layer icon paths in all three branches.
            keyElements.Add(CommonUtils.CreateKeyElement(new(546, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(604, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(662, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));
            // Ro, with a per-country legend, takes the slot between Slash and Right Shift and
            // exists only in this branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(720, 202.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Ro, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Ro, countryCode))));
            // Right Shift is 56 wide, from 778 to 834, and passes false as the trailing
            // CreateKeyElement argument, as the 67-key branch does. The 68-key branch passes true
            // for the same key.
            keyElements.Add(CommonUtils.CreateKeyElement(new(778, 202.5f), new(56, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), false));
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 202.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up)));
            // Up and Pagedown keep the same positions in all three branches, at 837 and 895.
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
        }
        else if (Is67Keys(countryCode))
        {
            // Left Shift is 122 wide, from 27 to 149, taking the space that the 68-key branch
            // gives to a shorter Left Shift plus NonUsBackslash.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 202.5f), new(122, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(152, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(210, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(268, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(326, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(384, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(442, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(500, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(558, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(616, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(674, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));
            // Right Shift spans 732 to 834, 102 wide, covering the space that Ro and the short
            // Right Shift share in the Japanese branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(732, 202.5f), new(102, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), false));
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 202.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
        }
        else
        {
            // Left Shift shrinks to 70 so that NonUsBackslash, with a per-country legend, fits
            // from 100 to 155.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 202.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(100, 202.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsBackslash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsBackslash, countryCode))));
            keyElements.Add(CommonUtils.CreateKeyElement(new(158, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(216, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(274, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(332, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(390, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(448, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(506, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(564, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg")));
            // From Dot onward the x values gain half a pixel (622.5, 680.5, 738.5). Right Shift is
            // then 95.5 wide so that it still ends at 834 like the other branches.
            keyElements.Add(CommonUtils.CreateKeyElement(new(622.5f, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "",
                    "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(680.5f, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false,
                    "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(738.5f, 202.5f), new(95.5, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), true));
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 202.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 202.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));
        }

        // Bottom row: the Japanese code has Noconvert, Convert and Katakanahiragana around a
        // shorter space bar. Every other code has a right Alt and a 353-wide space bar.
        if (Is71Keys(countryCode))
        {
            // Ctrl, Meta and Alt are 70 wide here on a 73-pixel step, at 27, 100 and 173.
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 260.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(100, 260.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(173, 260.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt)));
            // Noconvert and Convert sit on either side of the 241-wide space bar, which runs from
            // 304 to 545.
            keyElements.Add(CommonUtils.CreateKeyElement(new(246, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Noconvert)));
            // Space passes the text SPACE with the second flag true, in both branches.
            keyElements.Add(CommonUtils.CreateKeyElement(new(304, 260.5f), new(241, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(548, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Convert)));
            // Katakanahiragana takes the place of right Alt and gets its legend from the
            // per-country lookup.
            keyElements.Add(CommonUtils.CreateKeyElement(new(606, 260.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Katakanahiragana, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Katakanahiragana, countryCode))));
            // Fn passes true for both flags together with the text FN, and sits at 679 in both
            // branches.
            keyElements.Add(CommonUtils.CreateKeyElement(new(679, 260.5f), new(70, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));
            // The arrow cluster sits at 778, 837 and 895 in both branches, so Down is directly
            // under Up from the row above.
            keyElements.Add(CommonUtils.CreateKeyElement(new(778, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 260.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right)));
        }
        else
        {
            // The modifiers are 71 wide here instead of 70, which moves Meta one pixel and Alt two
            // pixels right of the Japanese branch (101 and 175).
            keyElements.Add(CommonUtils.CreateKeyElement(new(27, 260.5f), new(71, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(101, 260.5f), new(71, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(175, 260.5f), new(71, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt)));
            // Space spans 249 to 602, 353 wide, roughly the whole stretch the Japanese branch
            // splits into Noconvert, Space and Convert.
            keyElements.Add(CommonUtils.CreateKeyElement(new(249, 260.5f), new(353, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE")));
            // Rightalt at 605 leaves room for Fn at 679, keeping the same Fn position as the
            // Japanese branch.
            keyElements.Add(CommonUtils.CreateKeyElement(new(605, 260.5f), new(71, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightalt)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(679, 260.5f), new(71, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));
            keyElements.Add(CommonUtils.CreateKeyElement(new(778, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(837, 260.5f), new(55, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down)));
            keyElements.Add(CommonUtils.CreateKeyElement(new(895, 260.5f), new(55f, 55f),
                CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right)));
        }

        // Returns the keys in reading order: row by row from the top, left to right within each
        // row.
        return keyElements;
    }

    /// <summary>
    /// Lists the five key action types this model offers, as a new collection on each call. No
    /// country code is taken, so every layout gets the same list.
    /// </summary>
    public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
    {
        return
        [
            KeyActionType.KeysAndButtons,
            KeyActionType.TimerKeyStroke,
            KeyActionType.Media,
            KeyActionType.SnapTap,
            KeyActionType.AutoDriving,
        ];
    }
    #endregion

    #region Utils

    /// <summary>
    /// Returns true for exactly the six 67-key codes; the layout builders use it to pick the 67-key
    /// rows. A code for which both this and Is71Keys return false gets the 68-key rows, including a
    /// code that no switch in this class lists. GetLightLayoutImage, by contrast, falls back to the
    /// 67-key US picture for such a code.
    /// </summary>
    private static bool Is67Keys(CountryCode countryCode)
    {
        return countryCode is CountryCode.KEY_67_US
            or CountryCode.KEY_67_RU
            or CountryCode.KEY_67_KR
            or CountryCode.KEY_67_TW
            or CountryCode.KEY_67_TH
            or CountryCode.KEY_67_AE;
    }

    /// <summary>
    /// Returns true only for KEY_71_JP. In rows 1 and 2 this code takes the non-67 branch, so it
    /// shares the tall Enter and the key beside it with the 68-key layouts.
    /// </summary>
    private static bool Is71Keys(CountryCode countryCode)
    {
        return countryCode == CountryCode.KEY_71_JP;
    }

    #endregion
    /// <summary>
    /// Loads the RGB.png picture for this model through CommonUtils.DecodeBitmapFromAsset and
    /// passes on the requested height; how the height is applied is up to that helper. Unlike the
    /// other image methods, it takes no country code, so every layout gets the same picture.
    /// </summary>
    public Bitmap? GetVirtualDemoImage(int height)
    {
        return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_65/RGB.png"),height);
    }
    
}
