/*
 * Supplies the fixed layout data that the preview screens need for one keyboard model. It chooses
 * a background bitmap, places each lit zone and each remappable key on that bitmap, and lists the
 * lighting effects and key action types on offer. Each public method builds its result from
 * literals on every call and reads no instance state, so the methods can be called in any order
 * and callers may change what they receive. Country codes fall into three shapes through Is87Keys
 * and Is91Keys, and both layout builders branch on those same two predicates. Lighting elements
 * pair a rectangle with an LED code and a (column, row) grid cell, while key elements pair a
 * rectangle with an assignment built through CommonUtils.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media.Imaging;
using Common;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Keyboards;

internal partial class AlloyRise75WirelessConfiguration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    #region Public Properties

    /// <summary>
    /// Expression-bodied and constant. Every instance reports false, whatever the country code or
    /// device state, so a consumer reading it gets the same answer each time.
    /// </summary>
    public bool EnableBlurKeys => false;

    #endregion

    #region Public Methods

    #region ILightConfiguration

    /// <summary>
    /// Picks the lighting background by exact enum match, and the chosen image has to line up with
    /// the rectangles that GetLightKeyLayout returns for the same code. Every arm, the discard
    /// included, builds a Uri, so the choice rests only on which arm matches. For example,
    /// KEY_88_DE selects LIGHT_88_DE.png. A code not listed here takes the discard arm and gets the
    /// 87-key US image.
    /// </summary>
    public Bitmap? GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        // Asset suffixes do not always repeat the enum name: KEY_87_AE loads the _AR file and
        // KEY_88_SWISS loads the _SW file. When renaming or adding an asset, check this table arm
        // by arm rather than assuming a pattern.
        var url = countryCode switch
        {
            CountryCode.KEY_87_KR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_KR.png"),
            CountryCode.KEY_87_RU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_RU.png"),
            CountryCode.KEY_87_TH => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_TH.png"),
            CountryCode.KEY_87_TW => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_TW.png"),
            CountryCode.KEY_87_US => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_US.png"),
            CountryCode.KEY_87_AE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_AR.png"),
            CountryCode.KEY_88_DE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_DE.png"),
            CountryCode.KEY_88_ES => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_ES.png"),
            CountryCode.KEY_88_FR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_FR.png"),
            CountryCode.KEY_88_LA => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_LA.png"),
            CountryCode.KEY_88_NO => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_NO.png"),
            CountryCode.KEY_88_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_SW.png"),
            CountryCode.KEY_88_UK => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_UK.png"),
            CountryCode.KEY_88_TU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_88_TU.png"),
            CountryCode.KEY_89_BR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_89_BR.png"),
            CountryCode.KEY_91_JP => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_91_JP.png"),
            _ => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/LIGHT_87_US.png"),
        };
        // Whatever GetBitmap returns for the chosen asset is passed straight back, so callers must
        // handle the nullable Bitmap themselves.
        return url?.GetBitmap();
    }

    /// <summary>
    /// Builds the lit-zone map in a fixed order: function row, number row, the three letter rows,
    /// the bottom row, then seven side segments on the left and seven on the right. Each
    /// LightElement holds an image-space rectangle, with StartPosition as its top-left corner and
    /// Size as its extent. It also holds a LightKeyCode that pairs an LED code with a grid cell, X
    /// being the column and Y the row. Columns run from 0 to 17 and rows from 0 to 6, and columns 0
    /// and 17 hold only side segments.
    /// </summary>
    public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
    {
        // A new collection is made on each call, so edits one caller makes to its copy never show
        // up in a later request.
        var lightData = new ObservableCollection<LightElement>();

        // Column 2 of row 0 stays empty and F1 jumps to column 3, matching its wider gap on the
        // image. ESC sits at x 294 and F1 at x 395, a 101-pixel step against the usual 80 or 81
        // between neighbours.
        lightData.Add(new LightElement { StartPosition = new Point(294, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)) }); // (1, 0) - KEY_ESC
        lightData.Add(new LightElement { StartPosition = new Point(395, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F1, new Point(3, 0)) }); // (3, 0) - KEY_F1
        lightData.Add(new LightElement { StartPosition = new Point(476, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F2, new Point(4, 0)) }); // (4, 0) - KEY_F2
        lightData.Add(new LightElement { StartPosition = new Point(556, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F3, new Point(5, 0)) }); // (5, 0) - KEY_F3
        lightData.Add(new LightElement { StartPosition = new Point(637, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F4, new Point(6, 0)) }); // (6, 0) - KEY_F4
        // The function keys come in groups of four, and each group starts after a wider step (F4
        // at 637, F5 at 738, a step of 101). Columns still count up by one, so grid index and x
        // position are not proportional along this row.
        lightData.Add(new LightElement { StartPosition = new Point(738, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F5, new Point(7, 0)) }); // (7, 0) - KEY_F5
        lightData.Add(new LightElement { StartPosition = new Point(819, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F6, new Point(8, 0)) }); // (8, 0) - KEY_F6
        lightData.Add(new LightElement { StartPosition = new Point(899, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F7, new Point(9, 0)) }); // (9, 0) - KEY_F7
        lightData.Add(new LightElement { StartPosition = new Point(979, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F8, new Point(10, 0)) }); // (10, 0) - KEY_F8
        lightData.Add(new LightElement { StartPosition = new Point(1079, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F9, new Point(11, 0)) }); // (11, 0) - KEY_F9
        lightData.Add(new LightElement { StartPosition = new Point(1159, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F10, new Point(12, 0)) }); // (12, 0) - KEY_F10
        lightData.Add(new LightElement { StartPosition = new Point(1239, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F11, new Point(13, 0)) }); // (13, 0) - KEY_F11
        lightData.Add(new LightElement { StartPosition = new Point(1320, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F12, new Point(14, 0)) }); // (14, 0) - KEY_F12
        // F13 takes column 15 of row 0, the column that Backspace, the Backslash-or-Enter cell and
        // Up use further down. No row-0 element exists at column 16.
        lightData.Add(new LightElement { StartPosition = new Point(1422, 52), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.F13, new Point(15, 0)) }); // (15, 0) - KEY_F13

        //row 1
        lightData.Add(new LightElement { StartPosition = new Point(294, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)) }); // (1, 1) - KEY_GRAVE
        // Number-row rectangles are 59x60 and step 80 or 81 pixels, Digit1 at 375 and Digit2 at
        // 455. Each digit's column is its position plus one, so Digit1 is at column 2, Digit9 at
        // column 10 and Digit0 at column 11.
        lightData.Add(new LightElement { StartPosition = new Point(375, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)) }); // (2, 1) - KEY_1
        lightData.Add(new LightElement { StartPosition = new Point(455, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)) }); // (3, 1) - KEY_2
        lightData.Add(new LightElement { StartPosition = new Point(536, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)) }); // (4, 1) - KEY_3
        lightData.Add(new LightElement { StartPosition = new Point(616, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)) }); // (5, 1) - KEY_4
        lightData.Add(new LightElement { StartPosition = new Point(697, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)) }); // (6, 1) - KEY_5
        lightData.Add(new LightElement { StartPosition = new Point(778, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)) }); // (7, 1) - KEY_6
        lightData.Add(new LightElement { StartPosition = new Point(859, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)) }); // (8, 1) - KEY_7
        lightData.Add(new LightElement { StartPosition = new Point(939, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)) }); // (9, 1) - KEY_8
        lightData.Add(new LightElement { StartPosition = new Point(1020, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)) }); // (10, 1) - KEY_9
        lightData.Add(new LightElement { StartPosition = new Point(1100, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)) }); // (11, 1) - KEY_0
        lightData.Add(new LightElement { StartPosition = new Point(1180, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)) }); // (12, 1) - KEY_MINUS
        lightData.Add(new LightElement { StartPosition = new Point(1261, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)) }); // (13, 1) - KEY_EQUAL
        // Only the Japanese code splits the right end of the number row. It adds the K14 element
        // at column 14 and shrinks Backspace to a single 59-pixel cell at 1342. Every other code
        // gets one 131-pixel Backspace starting two pixels earlier, at 1340. Backspace stays at
        // (15, 1) either way, so anything that addresses that cell works the same on every layout.
        if (Is91Keys(countryCode))
        {
            lightData.Add(new LightElement { StartPosition = new Point(1342, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.K14, new Point(14, 1)) }); // (14, 1) - KEY_YEN
            lightData.Add(new LightElement { StartPosition = new Point(1422, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(15, 1)) }); // (15, 1) - KEY_BACKSPACE
        }
        else
        {
            lightData.Add(new LightElement { StartPosition = new Point(1340, 160), Size = new Size(131, 60), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(15, 1)) }); // (15, 1) - KEY_BACKSPACE
        }
        // Column 16 holds the right-hand navigation column: Home, PageUp and PageDn in rows 1 to 3
        // at a fixed x of 1522, and Right in row 5 at x 1504.
        lightData.Add(new LightElement { StartPosition = new Point(1522, 160), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Home, new Point(16, 1)) }); // (16, 1) - KEY_HOME

        //row 2
        lightData.Add(new LightElement { StartPosition = new Point(294, 239), Size = new Size(92, 60), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)) }); // (1, 2) - KEY_TAB
        // Tab is 92 wide at column 1 and column 2 is skipped, so this row starts at column 3 with
        // Q. Caps Lock and Left Shift skip the same column on the rows below, except in the ISO
        // branch, where K45 fills column 2.
        lightData.Add(new LightElement { StartPosition = new Point(415, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Q, new Point(3, 2)) }); // (3, 2) - KEY_Q
        lightData.Add(new LightElement { StartPosition = new Point(495, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.W, new Point(4, 2)) }); // (4, 2) - KEY_W
        lightData.Add(new LightElement { StartPosition = new Point(576, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.E, new Point(5, 2)) }); // (5, 2) - KEY_E
        lightData.Add(new LightElement { StartPosition = new Point(656, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.R, new Point(6, 2)) }); // (6, 2) - KEY_R
        lightData.Add(new LightElement { StartPosition = new Point(737, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.T, new Point(7, 2)) }); // (7, 2) - KEY_T
        lightData.Add(new LightElement { StartPosition = new Point(817, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Y, new Point(8, 2)) }); // (8, 2) - KEY_Y
        lightData.Add(new LightElement { StartPosition = new Point(898, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.U, new Point(9, 2)) }); // (9, 2) - KEY_U
        lightData.Add(new LightElement { StartPosition = new Point(978, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.I, new Point(10, 2)) }); // (10, 2) - KEY_I
        lightData.Add(new LightElement { StartPosition = new Point(1059, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.O, new Point(11, 2)) }); // (11, 2) - KEY_O
        lightData.Add(new LightElement { StartPosition = new Point(1139, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.P, new Point(12, 2)) }); // (12, 2) - KEY_P
        lightData.Add(new LightElement { StartPosition = new Point(1220, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(13, 2)) }); // (13, 2) - KEY_LEFTBRACE
        lightData.Add(new LightElement { StartPosition = new Point(1300, 239), Size = new Size(66, 60), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(14, 2)) }); // (14, 2) - KEY_RIGHTBRACE
        // The 87-key codes get a rectangular Backslash at (15, 2), and every other code gets the
        // Enter element in that same grid cell. The 87-key Enter lives at (15, 3), so the Enter
        // LED's grid cell depends on the layout. Anything keyed on a cell rather than on
        // LedKeyCode must allow for that.
        if (Is87Keys(countryCode))
        {
            lightData.Add(new LightElement { StartPosition = new Point(1381, 239), Size = new Size(96, 60), Context = new LightKeyCode(LedKeyCode.Backslash, new Point(15, 2)) }); // (15, 2) - KEY_BACKSLASH
        }
        else
        {
            // This Enter is 92x146, tall enough to run from y 239 to 385 and cover both letter
            // rows. GeometryPath outlines a shape within that box that is wide at the top and
            // narrower below. No row-3 element is added at column 15 for these codes, because this
            // element already covers that row. Outside the side segments, only this element and
            // the Japanese space bar set FillColorSizeRate.
            lightData.Add(new LightElement { StartPosition = new Point(1381, 239), Size = new Size(92, 146), Context = new LightKeyCode(LedKeyCode.Enter, new Point(15, 2)), GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v23A1.5 1.5 0 0 0 2 26.5h2A4.5 4.5 0 0 1 8.5 31v29a1.5 1.5 0 0 0 1.5 1.5h29a1.5 1.5 0 0 0 1.5-1.5V2z", FillColorSizeRate = 1.8 }); // (15, 2) - KEY_ENTER
        }
        lightData.Add(new LightElement { StartPosition = new Point(1522, 239), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.PageUp, new Point(16, 2)) }); // (16, 2) - KEY_PAGEUP

        //row 3
        lightData.Add(new LightElement { StartPosition = new Point(294, 318), Size = new Size(112, 62), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)) }); // (1, 3) - KEY_CAPSLOCK
        // Rectangles on this row and the next are 62 tall, two more than the 60 used on the rows
        // above and on most of the bottom row. Row tops sit at y 52, 160, 239, 318, 399 and 481.
        lightData.Add(new LightElement { StartPosition = new Point(435, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.A, new Point(3, 3)) }); // (3, 3) - KEY_A
        lightData.Add(new LightElement { StartPosition = new Point(516, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.S, new Point(4, 3)) }); // (4, 3) - KEY_S
        lightData.Add(new LightElement { StartPosition = new Point(597, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.D, new Point(5, 3)) }); // (5, 3) - KEY_D
        lightData.Add(new LightElement { StartPosition = new Point(676, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.F, new Point(6, 3)) }); // (6, 3) - KEY_F
        lightData.Add(new LightElement { StartPosition = new Point(757, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.G, new Point(7, 3)) }); // (7, 3) - KEY_G
        lightData.Add(new LightElement { StartPosition = new Point(837, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.H, new Point(8, 3)) }); // (8, 3) - KEY_H
        lightData.Add(new LightElement { StartPosition = new Point(917, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.J, new Point(9, 3)) }); // (9, 3) - KEY_J
        lightData.Add(new LightElement { StartPosition = new Point(998, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.K, new Point(10, 3)) }); // (10, 3) - KEY_K
        lightData.Add(new LightElement { StartPosition = new Point(1079, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.L, new Point(11, 3)) }); // (11, 3) - KEY_L
        lightData.Add(new LightElement { StartPosition = new Point(1160, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(12, 3)) }); // (12, 3) - KEY_SEMICOLON
        lightData.Add(new LightElement { StartPosition = new Point(1240, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(13, 3)) }); // (13, 3) - KEY_APOSTROPHE
        // The 87-key codes end this row with a 158-wide Enter at (15, 3). Other codes put the K42
        // element at column 14 and leave column 15 to the tall Enter added on the row above. So
        // column 14 of row 3 is empty for 87-key codes, and column 15 is empty for the rest.
        if (Is87Keys(countryCode))
        {
            lightData.Add(new LightElement { StartPosition = new Point(1320, 318), Size = new Size(158, 62), Context = new LightKeyCode(LedKeyCode.Enter, new Point(15, 3)) }); // (15, 3) - KEY_ENTER
        }
        else
        {
            lightData.Add(new LightElement { StartPosition = new Point(1320, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.K42, new Point(14, 3)) }); // (14, 3) - KEY_NONUS_HASH
        }
        lightData.Add(new LightElement { StartPosition = new Point(1522, 318), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(16, 3)) }); // (16, 3) - KEY_PAGEDOWN

        //row 4
        if (Is91Keys(countryCode))
        {
            // The Japanese lower letter row uses a 136-wide Left Shift, and its letters start at x
            // 457, 21 pixels left of the 87-key row. It fits the K56 element at column 13 by
            // narrowing Right Shift to a single 59-pixel cell at column 14.
            lightData.Add(new LightElement { StartPosition = new Point(294, 399), Size = new Size(136, 62), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)) }); // (1, 4) - KEY_LEFTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(457, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)) }); // (3, 4) - KEY_Z
            lightData.Add(new LightElement { StartPosition = new Point(537, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)) }); // (4, 4) - KEY_X
            lightData.Add(new LightElement { StartPosition = new Point(618, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)) }); // (5, 4) - KEY_C
            lightData.Add(new LightElement { StartPosition = new Point(698, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)) }); // (6, 4) - KEY_V
            lightData.Add(new LightElement { StartPosition = new Point(778, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)) }); // (7, 4) - KEY_B
            lightData.Add(new LightElement { StartPosition = new Point(858, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)) }); // (8, 4) - KEY_N
            lightData.Add(new LightElement { StartPosition = new Point(940, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)) }); // (9, 4) - KEY_M
            lightData.Add(new LightElement { StartPosition = new Point(1020, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)) }); // (10, 4) - KEY_COMMA
            lightData.Add(new LightElement { StartPosition = new Point(1101, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)) }); // (11, 4) - KEY_DOT
            lightData.Add(new LightElement { StartPosition = new Point(1181, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)) }); // (12, 4) - KEY_SLASH
            lightData.Add(new LightElement { StartPosition = new Point(1262, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.K56, new Point(13, 4)) }); // (13, 4) - KEY_RO
            lightData.Add(new LightElement { StartPosition = new Point(1343, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)) }); // (14, 4) - KEY_RIGHTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(1421, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)) }); // (15, 4) - KEY_UP
        }
        else if (Is87Keys(countryCode))
        {
            // The 87-key row has a 151-wide Left Shift at column 1, Z through Slash at columns 3
            // to 12, and a 115-wide Right Shift at column 14. Column 13 is left unused.
            lightData.Add(new LightElement { StartPosition = new Point(294, 399), Size = new Size(151, 62), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)) }); // (1, 4) - KEY_LEFTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(478, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)) }); // (3, 4) - KEY_Z
            lightData.Add(new LightElement { StartPosition = new Point(558, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)) }); // (4, 4) - KEY_X
            lightData.Add(new LightElement { StartPosition = new Point(639, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)) }); // (5, 4) - KEY_C
            lightData.Add(new LightElement { StartPosition = new Point(719, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)) }); // (6, 4) - KEY_V
            lightData.Add(new LightElement { StartPosition = new Point(799, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)) }); // (7, 4) - KEY_B
            lightData.Add(new LightElement { StartPosition = new Point(879, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)) }); // (8, 4) - KEY_N
            lightData.Add(new LightElement { StartPosition = new Point(961, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)) }); // (9, 4) - KEY_M
            lightData.Add(new LightElement { StartPosition = new Point(1041, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)) }); // (10, 4) - KEY_COMMA
            lightData.Add(new LightElement { StartPosition = new Point(1122, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)) }); // (11, 4) - KEY_DOT
            lightData.Add(new LightElement { StartPosition = new Point(1202, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)) }); // (12, 4) - KEY_SLASH
            lightData.Add(new LightElement { StartPosition = new Point(1283, 399), Size = new Size(115, 62), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)) }); // (14, 4) - KEY_RIGHTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(1423, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)) }); // (15, 4) - KEY_UP
        }
        else
        {
            // Every code matched by neither predicate lands here: all KEY_88_ codes, KEY_89_BR and
            // any code not listed in either helper. Left Shift shrinks to 74 and starts at x 297,
            // three pixels right of the other branches. K45 fills column 2 between it and Z.
            lightData.Add(new LightElement { StartPosition = new Point(297, 399), Size = new Size(74, 62), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)) }); // (1, 4) - KEY_LEFTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(394, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.K45, new Point(2, 4)) }); // (2, 4) - KEY_102ND
            lightData.Add(new LightElement { StartPosition = new Point(475, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)) }); // (3, 4) - KEY_Z
            lightData.Add(new LightElement { StartPosition = new Point(556, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)) }); // (4, 4) - KEY_X
            lightData.Add(new LightElement { StartPosition = new Point(636, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)) }); // (5, 4) - KEY_C
            lightData.Add(new LightElement { StartPosition = new Point(717, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)) }); // (6, 4) - KEY_V
            lightData.Add(new LightElement { StartPosition = new Point(796, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)) }); // (7, 4) - KEY_B
            lightData.Add(new LightElement { StartPosition = new Point(878, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)) }); // (8, 4) - KEY_N
            lightData.Add(new LightElement { StartPosition = new Point(958, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)) }); // (9, 4) - KEY_M
            lightData.Add(new LightElement { StartPosition = new Point(1039, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)) }); // (10, 4) - KEY_COMMA
            lightData.Add(new LightElement { StartPosition = new Point(1119, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)) }); // (11, 4) - KEY_DOT
            lightData.Add(new LightElement { StartPosition = new Point(1198, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)) }); // (12, 4) - KEY_SLASH
            // Right Shift keeps column 14 in all three branches, and only its width changes: 59
            // for the Japanese code, 115 for 87-key codes and 110 here.
            lightData.Add(new LightElement { StartPosition = new Point(1286, 399), Size = new Size(110, 62), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)) }); // (14, 4) - KEY_RIGHTSHIFT
            lightData.Add(new LightElement { StartPosition = new Point(1423, 399), Size = new Size(59, 62), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)) }); // (15, 4) - KEY_UP
        }

        //row 5
        if (Is91Keys(countryCode))
        {
            // The Japanese bottom row replaces the three-part space bar with one SpaceCenter
            // rectangle and adds K131, K132 and K133 around it. It has no RightAlt element, so
            // column 11 of row 5 stays empty for this code.
            lightData.Add(new LightElement { StartPosition = new Point(297, 481), Size = new Size(72, 60), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)) }); // (1, 5) - KEY_LEFTCTRL
            lightData.Add(new LightElement { StartPosition = new Point(396, 481), Size = new Size(72, 60), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)) }); // (2, 5) - KEY_LEFTMETA
            // Column 3 of row 5 is skipped in both branches: Left Alt sits at column 4 even though
            // it directly follows the LeftWin element.
            lightData.Add(new LightElement { StartPosition = new Point(496, 481), Size = new Size(72, 60), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 5)) }); // (4, 5) - KEY_LEFTALT
            lightData.Add(new LightElement { StartPosition = new Point(594, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.K131, new Point(5, 5)) }); // (5, 5) - KEY_MUHENKAN
            // This rectangle is 251 wide and 62 tall, two pixels taller than its neighbours, and
            // carries FillColorSizeRate 1.4. It is the only SpaceCenter entry that sets a rate.
            lightData.Add(new LightElement { StartPosition = new Point(710, 481), Size = new Size(251, 62), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 5)), FillColorSizeRate = 1.4 }); // (7, 5) - KEY_SPACE
            // Henkan takes column 9 of the bottom row, between the space bar and Katakana/Hiragana.
            lightData.Add(new LightElement { StartPosition = new Point(1019, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.K132, new Point(9, 5)) }); // (9, 5) - KEY_HENKAN
            lightData.Add(new LightElement { StartPosition = new Point(1100, 481), Size = new Size(76, 60), Context = new LightKeyCode(LedKeyCode.K133, new Point(10, 5)) }); // (10, 5) - KEY_KATAKANAHIRAGANA
            // Fn stays at (12, 5) in both branches, so effects that address it by grid cell do not
            // depend on the layout.
            lightData.Add(new LightElement { StartPosition = new Point(1201, 481), Size = new Size(74, 60), Context = new LightKeyCode(LedKeyCode.Fn, new Point(12, 5)) }); // (12, 5) - KEY_FN
            lightData.Add(new LightElement { StartPosition = new Point(1343, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 5)) }); // (14, 5) - KEY_LEFT
            lightData.Add(new LightElement { StartPosition = new Point(1423, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 5)) }); // (15, 5) - KEY_DOWN
            lightData.Add(new LightElement { StartPosition = new Point(1504, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 5)) }); // (16, 5) - KEY_RIGHT
        }
        else
        {
            // Other codes light the space bar as three 151-wide segments at columns 5, 7 and 10,
            // at x 597, 758 and 919, 161 pixels apart. Each segment has its own LedKeyCode. Column
            // 10 belongs to SpaceRight here but to K133 in the Japanese branch.
            lightData.Add(new LightElement { StartPosition = new Point(297, 481), Size = new Size(74, 60), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)) }); // (1, 5) - KEY_LEFTCTRL
            lightData.Add(new LightElement { StartPosition = new Point(396, 481), Size = new Size(74, 60), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)) }); // (2, 5) - KEY_LEFTMETA
            lightData.Add(new LightElement { StartPosition = new Point(496, 481), Size = new Size(74, 60), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 5)) }); // (4, 5) - KEY_LEFTALT
            lightData.Add(new LightElement { StartPosition = new Point(597, 481), Size = new Size(151, 60), Context = new LightKeyCode(LedKeyCode.SpaceLeft, new Point(5, 5)) }); // (5, 5) - KEY_SPACE_LEFT
            lightData.Add(new LightElement { StartPosition = new Point(758, 481), Size = new Size(151, 60), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 5)) }); // (7, 5) - KEY_SPACE
            lightData.Add(new LightElement { StartPosition = new Point(919, 481), Size = new Size(151, 60), Context = new LightKeyCode(LedKeyCode.SpaceRight, new Point(10, 5)) }); // (10, 5) - KEY_SPACE_RIGHT
            lightData.Add(new LightElement { StartPosition = new Point(1100, 481), Size = new Size(76, 60), Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(11, 5)) }); // (11, 5) - KEY_RIGHTALT
            lightData.Add(new LightElement { StartPosition = new Point(1199, 481), Size = new Size(76, 60), Context = new LightKeyCode(LedKeyCode.Fn, new Point(12, 5)) }); // (12, 5) - KEY_FN
            lightData.Add(new LightElement { StartPosition = new Point(1343, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 5)) }); // (14, 5) - KEY_LEFT
            lightData.Add(new LightElement { StartPosition = new Point(1423, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 5)) }); // (15, 5) - KEY_DOWN
            lightData.Add(new LightElement { StartPosition = new Point(1504, 481), Size = new Size(59, 60), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 5)) }); // (16, 5) - KEY_RIGHT
        }

        // The side segments come after all keys: seven on the left at column 0 and seven on the
        // right at column 17, rows 0 to 6, each 50 pixels below the last from y 10. Row 6 is used
        // only by these segments. The bottom pair is 60 wide, and the left one moves to x 30 so
        // its right edge stays at 90 like the others.
        lightData.Add(new LightElement { StartPosition = new Point(60, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide1, new Point(0, 0)), FillColorSizeRate = 1.0}); // (0, 0) - KEY_BACKLIGHT_LOGO_L
        lightData.Add(new LightElement { StartPosition = new Point(60, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide2, new Point(0, 1)), FillColorSizeRate = 1.1}); // (0, 1) - KEY_BACKLIGHT_LOGO_L_1
        lightData.Add(new LightElement { StartPosition = new Point(60, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide3, new Point(0, 2)), FillColorSizeRate = 1.1}); // (0, 2) - KEY_BACKLIGHT_LOGO_L_2
        lightData.Add(new LightElement { StartPosition = new Point(60, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide4, new Point(0, 3)), FillColorSizeRate = 1.1}); // (0, 3) - KEY_BACKLIGHT_LOGO_L_3
        lightData.Add(new LightElement { StartPosition = new Point(60, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide5, new Point(0, 4)), FillColorSizeRate = 1.1}); // (0, 4) - KEY_BACKLIGHT_LOGO_L_4
        // Rates on the side segments are 1.0 at top and bottom, 1.1 in between and 2.0 on the
        // row-5 pair, the same on both sides. They are stored on the element as given.
        lightData.Add(new LightElement { StartPosition = new Point(60, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide6, new Point(0, 5)), FillColorSizeRate = 2.0}); // (0, 5) - KEY_BACKLIGHT_LOGO_L_5
        lightData.Add(new LightElement { StartPosition = new Point(30, 310), Size = new Size(60, 50), Context = new LightKeyCode(LedKeyCode.LeftSide7, new Point(0, 6)), FillColorSizeRate = 1.0}); // (0, 6) - KEY_BACKLIGHT_LOGO_L_6
        // The right-hand segments use x 1788. The top four on this side are 52 tall instead of 50
        // but keep the same 50-pixel vertical step.
        lightData.Add(new LightElement { StartPosition = new Point(1788, 10), Size = new Size(30, 52), Context = new LightKeyCode(LedKeyCode.RightSide1, new Point(17, 0)), FillColorSizeRate = 1.0}); // (17, 0) - KEY_BACKLIGHT_LOGO_L_7
        lightData.Add(new LightElement { StartPosition = new Point(1788, 60), Size = new Size(30, 52), Context = new LightKeyCode(LedKeyCode.RightSide2, new Point(17, 1)), FillColorSizeRate = 1.1}); // (17, 1) - KEY_BACKLIGHT_LOGO_L_8
        lightData.Add(new LightElement { StartPosition = new Point(1788, 110), Size = new Size(30, 52), Context = new LightKeyCode(LedKeyCode.RightSide3, new Point(17, 2)), FillColorSizeRate = 1.1}); // (17, 2) - KEY_BACKLIGHT_LOGO_L_9
        lightData.Add(new LightElement { StartPosition = new Point(1788, 160), Size = new Size(30, 52), Context = new LightKeyCode(LedKeyCode.RightSide4, new Point(17, 3)), FillColorSizeRate = 1.1}); // (17, 3) - KEY_BACKLIGHT_LOGO_L_10
        lightData.Add(new LightElement { StartPosition = new Point(1788, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide5, new Point(17, 4)), FillColorSizeRate = 1.1}); // (17, 4) - KEY_BACKLIGHT_LOGO_L_11
        lightData.Add(new LightElement { StartPosition = new Point(1788, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide6, new Point(17, 5)), FillColorSizeRate = 2.0}); // (17, 5) - KEY_BACKLIGHT_LOGO_L_12
        lightData.Add(new LightElement { StartPosition = new Point(1788, 310), Size = new Size(60, 50), Context = new LightKeyCode(LedKeyCode.RightSide7, new Point(17, 6)), FillColorSizeRate = 1.0}); // (17, 6) - KEY_BACKLIGHT_LOGO_L_13

        // Elements come back in insertion order, row by row as written, not sorted by grid cell.
        // Counting the branches gives 96 elements for an 87-key code, 97 for an ISO code and 98
        // for KEY_91_JP.
        return lightData;
    }

    /// <summary>
    /// Returns the nine lighting effects offered for this model in the order listed. A new
    /// collection is built on each call, so a caller may add or remove entries without affecting
    /// later calls.
    /// </summary>
    public ObservableCollection<EffectType> GetSupportSWEffects()
    {
        return new ObservableCollection<EffectType> 
        { 
            EffectType.Solid,
            EffectType.Off,
            EffectType.Breathing,
            EffectType.Neon,
            EffectType.Wave,
            EffectType.Ripple,
            EffectType.Rain,
            EffectType.Reactive,
            EffectType.Brightness
        };
    }

    #endregion

    #region IKeyConfiguration

    /// <summary>
    /// Unlike the lighting image, the key-mapping background is one asset whatever the country code
    /// or SKU color. Layout differences come entirely from the rectangles GetKeyLayout produces.
    /// The Uri is always built here, so GetBitmap is called directly and its nullable result is
    /// returned as is.
    /// </summary>
    public Bitmap? GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
    {
        var url = new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/KEY_87_88_91.png");
        return url.GetBitmap();
    }

    /// <summary>
    /// Builds the remap layout with the same three-way split as GetLightKeyLayout, but with 77x77
    /// rectangles on an 80-pixel pitch (F1 at 388, F2 at 468) in the key image's coordinates. Each
    /// element comes from CommonUtils.CreateKeyElement, given a top-left point, a size, an
    /// assignment from CommonUtils.CreateKeyAssignment and a final flag. Keys such as Equal, the
    /// brackets and NonUsHash also pass KeyboardSymbolHelper.GetKeyCodeSymbolName(code,
    /// countryCode). That call and the branch choice are the only ways countryCode reaches an
    /// element. No grid cells or side segments appear here.
    /// </summary>
    public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
    {
        var keys = new ObservableCollection<KeyElement>();

        // Row 1
        keys.Add(CommonUtils.CreateKeyElement(new Point(287, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Esc, false, false, "", null), true));             // ESC
        // The function row leaves gaps of 24 to 26 pixels before F1 and between groups of four,
        // against 3 pixels between neighbours. For example, F4 ends at 628 + 77 = 705 and F5
        // starts at 731.
        keys.Add(CommonUtils.CreateKeyElement(new Point(388, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F1, false, false, "", null), true));             // F1
        keys.Add(CommonUtils.CreateKeyElement(new Point(468, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F2, false, false, "", null), true));             // F2
        keys.Add(CommonUtils.CreateKeyElement(new Point(548, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F3, false, false, "", null), true));             // F3
        keys.Add(CommonUtils.CreateKeyElement(new Point(628, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F4, false, false, "", null), true));             // F4
        keys.Add(CommonUtils.CreateKeyElement(new Point(731, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F5, false, false, "", null), true));             // F5
        keys.Add(CommonUtils.CreateKeyElement(new Point(811, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F6, false, false, "", null), true));             // F6
        keys.Add(CommonUtils.CreateKeyElement(new Point(891, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F7, false, false, "", null), true));             // F7
        keys.Add(CommonUtils.CreateKeyElement(new Point(971, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F8, false, false, "", null), true));             // F8
        keys.Add(CommonUtils.CreateKeyElement(new Point(1073, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F9, false, false, "", null), true));            // F9
        keys.Add(CommonUtils.CreateKeyElement(new Point(1153, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F10, false, false, "", null), true));           // F10
        keys.Add(CommonUtils.CreateKeyElement(new Point(1233, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F11, false, false, "", null), true));           // F11
        // From F12 on, some assignments pass an SVG asset path as the last argument instead of
        // null: F12, F13, P, both brackets, L, semicolon, apostrophe, Slash and Right Shift. These
        // icons load from the BELDATIX assembly's Assets folder, while the background images come
        // from BELDATIX.Assets.
        keys.Add(CommonUtils.CreateKeyElement(new Point(1313, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F12, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg"), true));           // F12
        keys.Add(CommonUtils.CreateKeyElement(new Point(1415, 47), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F13, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-dac-bluetooth-page.svg"), true));          // F13

        // Row 2
        if (Is91Keys(countryCode))
        {
            // In the Japanese branch, positions step 80, 80, 81 over and over, and the key ending
            // each 81 step is drawn 78 wide. The other branch steps a flat 80 with 77-wide keys.
            // So the two branches drift up to four pixels apart by the Equal key (1253 against
            // 1249).
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Grave, false, false, "", null), true));             // `
            // Digit assignments pass true as the third argument and the digit itself as the text.
            // Both branches build them the same way apart from position and width.
            keys.Add(CommonUtils.CreateKeyElement(new Point(369, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E1, false, true, "1", null), true));      // 1
            keys.Add(CommonUtils.CreateKeyElement(new Point(449, 154), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E2, false, true, "2", null), true));      // 2
            keys.Add(CommonUtils.CreateKeyElement(new Point(530, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E3, false, true, "3", null), true));      // 3
            keys.Add(CommonUtils.CreateKeyElement(new Point(610, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E4, false, true, "4", null), true));      // 4
            keys.Add(CommonUtils.CreateKeyElement(new Point(690, 154), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E5, false, true, "5", null), true));      // 5
            keys.Add(CommonUtils.CreateKeyElement(new Point(771, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E6, false, true, "6", null), true));      // 6
            keys.Add(CommonUtils.CreateKeyElement(new Point(851, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E7, false, true, "7", null), true));      // 7
            keys.Add(CommonUtils.CreateKeyElement(new Point(931, 154), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E8, false, true, "8", null), true));      // 8
            keys.Add(CommonUtils.CreateKeyElement(new Point(1012, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E9, false, true, "9", null), true));     // 9
            keys.Add(CommonUtils.CreateKeyElement(new Point(1092, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E0, false, true, "0", null), true));     // 0
            keys.Add(CommonUtils.CreateKeyElement(new Point(1172, 154), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Minus, false, false, "", null), true));        // -
            keys.Add(CommonUtils.CreateKeyElement(new Point(1253, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Equal, countryCode), false, false, "", null), true)); // =
            // Yen appears only in the Japanese layout and, like Equal, takes an extra value from
            // KeyboardSymbolHelper for the current country code.
            keys.Add(CommonUtils.CreateKeyElement(new Point(1333, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Yen, countryCode), false, false, "", null), true));           // Yen
            // The Japanese Backspace is a single 78-wide cell. It is one of two elements in this
            // method whose last CreateKeyElement argument is false; the other is the Japanese
            // Right Shift.
            keys.Add(CommonUtils.CreateKeyElement(new Point(1413, 154), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backspace, false, false, "DEL", null), false));       // DEL
        }
        else
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Grave, false, false, "", null), true));             // `
            keys.Add(CommonUtils.CreateKeyElement(new Point(369, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E1, false, true, "1", null), true));      // 1
            keys.Add(CommonUtils.CreateKeyElement(new Point(449, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E2, false, true, "2", null), true));      // 2
            keys.Add(CommonUtils.CreateKeyElement(new Point(529, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E3, false, true, "3", null), true));      // 3
            keys.Add(CommonUtils.CreateKeyElement(new Point(609, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E4, false, true, "4", null), true));      // 4
            keys.Add(CommonUtils.CreateKeyElement(new Point(689, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E5, false, true, "5", null), true));      // 5
            keys.Add(CommonUtils.CreateKeyElement(new Point(769, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E6, false, true, "6", null), true));      // 6
            keys.Add(CommonUtils.CreateKeyElement(new Point(849, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E7, false, true, "7", null), true));      // 7
            keys.Add(CommonUtils.CreateKeyElement(new Point(929, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E8, false, true, "8", null), true));      // 8
            keys.Add(CommonUtils.CreateKeyElement(new Point(1009, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E9, false, true, "9", null), true));     // 9
            keys.Add(CommonUtils.CreateKeyElement(new Point(1089, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E0, false, true, "0", null), true));     // 0
            keys.Add(CommonUtils.CreateKeyElement(new Point(1169, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Minus, false, false, "", null), true));        // -
            keys.Add(CommonUtils.CreateKeyElement(new Point(1249, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Equal, countryCode), false, false, "", null), true)); // =
            // Without Yen, Backspace becomes one 160-wide key from 1329 that ends at 1489, close
            // to the Japanese Backspace's right edge at 1491.
            keys.Add(CommonUtils.CreateKeyElement(new Point(1329, 154), new Size(160, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backspace, false, false, "DEL", null), true));       // DEL
        }

        // Home's assignment carries the text END, and the Page Up and Page Down assignments below
        // carry INS and PRNT. These strings are passed to CreateKeyAssignment exactly as written.
        keys.Add(CommonUtils.CreateKeyElement(new Point(1516, 154), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Home, false, false, "END", null), true));        // Home

        // Row 3
        keys.Add(CommonUtils.CreateKeyElement(new Point(289, 235), new Size(114, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Tab, false, false, "", null), true));       // Tab
        // The top letter row steps a uniform 80 pixels with no width changes, from Q at 407 to P
        // at 407 + 9 × 80 = 1127.
        keys.Add(CommonUtils.CreateKeyElement(new Point(407, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Q, false, false, "", null), true));             // Q
        keys.Add(CommonUtils.CreateKeyElement(new Point(487, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.W, false, false, "", null), true));             // W
        keys.Add(CommonUtils.CreateKeyElement(new Point(567, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E, false, false, "", null), true));             // E
        keys.Add(CommonUtils.CreateKeyElement(new Point(647, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.R, false, false, "", null), true));             // R
        keys.Add(CommonUtils.CreateKeyElement(new Point(727, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.T, false, false, "", null), true));             // T
        keys.Add(CommonUtils.CreateKeyElement(new Point(807, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Y, false, false, "", null), true));             // Y
        keys.Add(CommonUtils.CreateKeyElement(new Point(887, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.U, false, false, "", null), true));             // U
        keys.Add(CommonUtils.CreateKeyElement(new Point(967, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.I, false, false, "", null), true));             // I
        keys.Add(CommonUtils.CreateKeyElement(new Point(1047, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.O, false, false, "", null), true));           // O
        keys.Add(CommonUtils.CreateKeyElement(new Point(1127, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.P, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-auto-fn-layer.svg"), true));           // P
        // Like Equal, the brackets take a KeyboardSymbolHelper value, and they also take an icon
        // path. They are the only keys in this method that carry both.
        keys.Add(CommonUtils.CreateKeyElement(new Point(1207, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Leftbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg"), true)); // [
        keys.Add(CommonUtils.CreateKeyElement(new Point(1287, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Rightbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg"), true));   // ]

        // This follows the lighting split. The 87-key codes get a 122-wide Backslash here and a
        // 182-wide Enter on the next row. Other codes get a 122x157 Enter that spans both rows,
        // plus NonUsHash on the row below.
        if (Is87Keys(countryCode))
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(1367, 235), new Size(122, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backslash, false, false, "", null), true));          // Backslash
        }
        else
        {
            // The tall Enter spans y 235 to 392, just short of the shift row at 396.
            // CreateKeyElement has no parameter for a path, so the path is set on the returned
            // element before the Add. That way any CollectionChanged handler already sees the
            // outline.
            var enter = CommonUtils.CreateKeyElement(new Point(1367, 235), new Size(122, 157), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Enter, false, false, "", null), true); // Enter
            // This outline is separate from the lighting Enter's path, and the rectangles differ
            // too: 122x157 here against 92x146 there. A change to one shape does not carry over to
            // the other.
            enter.GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v31A1.5 1.5 0 0 0 2 34.5h1A4.2 4.2 0 0 1 7.5 39v29a1.5 1.5 0 0 0 1.5 1.5h30a1.5 1.5 0 0 0 1.5-1.5V2z";
            keys.Add(enter);
        }

        keys.Add(CommonUtils.CreateKeyElement(new Point(1516, 235), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Pageup, false, false, "INS", null), true));        // Page up


        // Row 4
        keys.Add(CommonUtils.CreateKeyElement(new Point(289, 316), new Size(134, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Capslock, false, false, "", null), true));        // Caps Lock
        // Middle letter keys step 80 from A at 427. That is 20 right of Q, the same as Caps Lock's
        // extra width over Tab (134 against 114).
        keys.Add(CommonUtils.CreateKeyElement(new Point(427, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.A, false, false, "", null), true));            // A
        keys.Add(CommonUtils.CreateKeyElement(new Point(507, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.S, false, false, "", null), true));            // S
        keys.Add(CommonUtils.CreateKeyElement(new Point(587, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.D, false, false, "", null), true));            // D
        keys.Add(CommonUtils.CreateKeyElement(new Point(667, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F, false, false, "", null), true));            // F
        keys.Add(CommonUtils.CreateKeyElement(new Point(747, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.G, false, false, "", null), true));            // G
        keys.Add(CommonUtils.CreateKeyElement(new Point(827, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.H, false, false, "", null), true));            // H
        keys.Add(CommonUtils.CreateKeyElement(new Point(907, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.J, false, false, "", null), true));            // J
        keys.Add(CommonUtils.CreateKeyElement(new Point(987, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.K, false, false, "", null), true));            // K
        // L, semicolon and apostrophe each pass a media icon path, while their key codes stay L,
        // Semicolon and Apostrophe.
        keys.Add(CommonUtils.CreateKeyElement(new Point(1067, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.L, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg"), true));           // L
        keys.Add(CommonUtils.CreateKeyElement(new Point(1147, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Semicolon, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg"), true));       // ;
        keys.Add(CommonUtils.CreateKeyElement(new Point(1227, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Apostrophe, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg"), true));               // '

        // The 87-key Enter is a plain 182-wide rectangle from 1307. For other codes this slot
        // holds the 78-wide NonUsHash key, whose extra value comes from KeyboardSymbolHelper.
        if (Is87Keys(countryCode))
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(1307, 316), new Size(182, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Enter, false, false, "", null), true));    // Enter
        }
        else
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(1307, 316), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.NonUsHash, countryCode), false, false, "", null), true));                    // #
        }

        keys.Add(CommonUtils.CreateKeyElement(new Point(1516, 316), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Pagedown, false, false, "PRNT", null), true));       // Page down

        // Row 5
        if (Is91Keys(countryCode))
        {
            // The Japanese shift row has a 161-wide Left Shift, Z at 454, the Ro key after Slash
            // and a single-width Right Shift. That Right Shift passes false as CreateKeyElement's
            // last argument.
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 396), new Size(161, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftshift, false, false, "", null), true));      // Left Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(454, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Z, false, false, "", null), true));           // Z
            keys.Add(CommonUtils.CreateKeyElement(new Point(534, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.X, false, false, "", null), true));           // X
            keys.Add(CommonUtils.CreateKeyElement(new Point(614, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.C, false, false, "", null), true));           // C
            keys.Add(CommonUtils.CreateKeyElement(new Point(694, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.V, false, false, "", null), true));           // V
            keys.Add(CommonUtils.CreateKeyElement(new Point(774, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.B, false, false, "", null), true));           // B
            keys.Add(CommonUtils.CreateKeyElement(new Point(854, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.N, false, false, "", null), true));           // N
            keys.Add(CommonUtils.CreateKeyElement(new Point(934, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.M, false, false, "", null), true));           // M
            keys.Add(CommonUtils.CreateKeyElement(new Point(1014, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Comma, false, false, "", null), true));      // ,
            keys.Add(CommonUtils.CreateKeyElement(new Point(1094, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Dot, false, false, "", null), true));        // .
            keys.Add(CommonUtils.CreateKeyElement(new Point(1174, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-battery-fn-layer.svg"), true));                         // /
            keys.Add(CommonUtils.CreateKeyElement(new Point(1254, 396), new Size(78, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Ro, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Ro, countryCode), false, false, "", null), true));              // Ro
            keys.Add(CommonUtils.CreateKeyElement(new Point(1335, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), false));                      // Right Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(1416, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Up, false, false, "", null), true));                // Up
        }
        else if (Is87Keys(countryCode))
        {
            // The 87-key Left Shift is 176 wide, which pushes Z to 468. Right Shift widens to 144
            // and ends at 1412, four pixels before Up at 1416.
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 396), new Size(176, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftshift, false, false, "", null), true));      // Left Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(468, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Z, false, false, "", null), true));           // Z
            keys.Add(CommonUtils.CreateKeyElement(new Point(548, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.X, false, false, "", null), true));           // X
            keys.Add(CommonUtils.CreateKeyElement(new Point(628, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.C, false, false, "", null), true));           // C
            keys.Add(CommonUtils.CreateKeyElement(new Point(708, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.V, false, false, "", null), true));           // V
            keys.Add(CommonUtils.CreateKeyElement(new Point(788, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.B, false, false, "", null), true));           // B
            keys.Add(CommonUtils.CreateKeyElement(new Point(868, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.N, false, false, "", null), true));           // N
            keys.Add(CommonUtils.CreateKeyElement(new Point(948, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.M, false, false, "", null), true));           // M
            keys.Add(CommonUtils.CreateKeyElement(new Point(1028, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Comma, false, false, "", null), true));      // ,
            keys.Add(CommonUtils.CreateKeyElement(new Point(1108, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Dot, false, false, "", null), true));        // .
            keys.Add(CommonUtils.CreateKeyElement(new Point(1188, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-battery-fn-layer.svg"), true));                         // /
            keys.Add(CommonUtils.CreateKeyElement(new Point(1268, 396), new Size(144, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), true));                        // Right Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(1416, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Up, false, false, "", null), true));                // Up
        }
        else
        {
            // The ISO branch covers all KEY_88_ codes, KEY_89_BR and anything outside both
            // predicates. It uses a 96-wide Left Shift followed by the NonUsBackslash key at 389,
            // which takes a KeyboardSymbolHelper value. Right Shift is 143 wide from 1269.
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 396), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftshift, false, false, "", null), true));       // Left Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(389, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.NonUsBackslash, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.NonUsBackslash, countryCode), false, false, "", null), true));  // ISO backslash
            keys.Add(CommonUtils.CreateKeyElement(new Point(469, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Z, false, false, "", null), true));            // Z
            keys.Add(CommonUtils.CreateKeyElement(new Point(549, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.X, false, false, "", null), true));            // X
            keys.Add(CommonUtils.CreateKeyElement(new Point(629, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.C, false, false, "", null), true));            // C
            keys.Add(CommonUtils.CreateKeyElement(new Point(709, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.V, false, false, "", null), true));            // V
            keys.Add(CommonUtils.CreateKeyElement(new Point(789, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.B, false, false, "", null), true));            // B
            keys.Add(CommonUtils.CreateKeyElement(new Point(869, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.N, false, false, "", null), true));            // N
            keys.Add(CommonUtils.CreateKeyElement(new Point(949, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.M, false, false, "", null), true));            // M
            keys.Add(CommonUtils.CreateKeyElement(new Point(1029, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Comma, false, false, "", null), true));       // ,
            keys.Add(CommonUtils.CreateKeyElement(new Point(1109, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Dot, false, false, "", null), true));         // .
            keys.Add(CommonUtils.CreateKeyElement(new Point(1189, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-battery-fn-layer.svg"), true));                            // /
            keys.Add(CommonUtils.CreateKeyElement(new Point(1269, 396), new Size(143, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), true));                        // Right Shift
            keys.Add(CommonUtils.CreateKeyElement(new Point(1416, 396), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Up, false, false, "", null), true));                // Up
        }

        // On the bottom row, Left Ctrl, Win and Left Alt are 96 wide at the same x in both
        // branches. The branches differ only from x 589 onward.
        if (Is91Keys(countryCode))
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftctrl, false, false, "", null), true));           // Left Ctrl
            keys.Add(CommonUtils.CreateKeyElement(new Point(389, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftmeta, false, false, "", null), true));        // Win
            keys.Add(CommonUtils.CreateKeyElement(new Point(489, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftalt, false, false, "", null), true));       // Left Alt
            keys.Add(CommonUtils.CreateKeyElement(new Point(589, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Noconvert, false, false, "", null), true));         // Muhenkan
            // On the Japanese layout Space shrinks to 340 wide, running from 670 to 1010 between
            // the Noconvert and Convert keys. The Katakanahiragana key after them takes a
            // KeyboardSymbolHelper value.
            keys.Add(CommonUtils.CreateKeyElement(new Point(670, 476), new Size(340, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Space, false, true, "SPACE", null), true));                                                                                    // Space
            keys.Add(CommonUtils.CreateKeyElement(new Point(1014, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Convert, false, false, "", null), true));          // Henkan
            keys.Add(CommonUtils.CreateKeyElement(new Point(1094, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Katakanahiragana, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Katakanahiragana, countryCode), false, false, "", null), true));                   // Katakana/Hiragana
            // Fn is the only assignment in this method whose second argument is true. Fn and Space
            // are the bottom-row keys that pass text, FN and SPACE.
            keys.Add(CommonUtils.CreateKeyElement(new Point(1193, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Fn, true, true, "FN", null), true));                                       // Fn
            keys.Add(CommonUtils.CreateKeyElement(new Point(1335, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Left, false, false, "", null), true));              // Left
            keys.Add(CommonUtils.CreateKeyElement(new Point(1416, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Down, false, false, "", null), true));              // Down
            keys.Add(CommonUtils.CreateKeyElement(new Point(1497, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Right, false, false, "", null), true));            // Right
        }
        else
        {
            keys.Add(CommonUtils.CreateKeyElement(new Point(289, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftctrl, false, false, "", null), true));          // Left Ctrl
            keys.Add(CommonUtils.CreateKeyElement(new Point(389, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftmeta, false, false, "", null), true));       // Win
            keys.Add(CommonUtils.CreateKeyElement(new Point(489, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftalt, false, false, "", null), true));      // Left Alt
            // Elsewhere, one 505-wide Space covers what the lighting map splits into three lit
            // segments. So a single remappable key corresponds to SpaceLeft, SpaceCenter and
            // SpaceRight together.
            keys.Add(CommonUtils.CreateKeyElement(new Point(589, 476), new Size(505, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Space, false, true, "SPACE", null), true));                                                                                  // Space
            keys.Add(CommonUtils.CreateKeyElement(new Point(1098, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightalt, false, false, "", null), true));        // Right Alt
            keys.Add(CommonUtils.CreateKeyElement(new Point(1198, 476), new Size(96, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Fn, true, true, "FN", null), true));                                    // Fn
            keys.Add(CommonUtils.CreateKeyElement(new Point(1335, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Left, false, false, "", null), true));             // Left
            keys.Add(CommonUtils.CreateKeyElement(new Point(1416, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Down, false, false, "", null), true));             // Down
            keys.Add(CommonUtils.CreateKeyElement(new Point(1497, 476), new Size(77, 77), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Right, false, false, "", null), true));           // Right
        }

        // Elements come back in the order added. Counting the branches gives 80 for an 87-key
        // code, 81 for an ISO code and 84 for KEY_91_JP.
        return keys;
    }

    /// <summary>
    /// Returns five action types in the order listed, as a new collection on each call.
    /// </summary>
    public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
    {
        return new ObservableCollection<KeyActionType>
        {
            KeyActionType.KeysAndButtons,
            KeyActionType.Macro,
            KeyActionType.Media,
            KeyActionType.WindowsHotkey,
            KeyActionType.PageSwitch
        };
    }

    #endregion

    #region IGeneralConfiguration

    /// <summary>
    /// Hands the demo asset and the requested height to CommonUtils.DecodeBitmapFromAsset. The
    /// image does not depend on country code or SKU color.
    /// </summary>
    public Bitmap? GetVirtualDemoImage(int height)
    {
        return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise75Wireless/RGB.png"), height);
    }

    #endregion

    #endregion

    #region Private methods

    /// <summary>
    /// Exactly six codes count as 87-key, the same six KEY_87_ values listed in
    /// GetLightLayoutImage. Where a builder tests both predicates, Is91Keys comes first, but the
    /// two sets share no code, so the order of the checks does not change any result.
    /// </summary>
    private static bool Is87Keys(CountryCode countryCode)
    {
        return countryCode is CountryCode.KEY_87_US or CountryCode.KEY_87_RU or CountryCode.KEY_87_KR or CountryCode.KEY_87_TW or CountryCode.KEY_87_TH or CountryCode.KEY_87_AE;
    }

    /// <summary>
    /// Matches only KEY_91_JP. KEY_89_BR matches neither predicate, so it shares the ISO branches
    /// with the KEY_88_ codes. A new code must be added to one of these helpers to leave the ISO
    /// branch.
    /// </summary>
    private static bool Is91Keys(CountryCode countryCode)
    {
        return countryCode == CountryCode.KEY_91_JP;
    }

    #endregion
}
