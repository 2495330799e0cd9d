/*
 * Builds the on-screen preview layout of one keyboard as a list of positioned key elements, one
 * per physical key, appended row by row into a collection the caller supplies. Each element pairs
 * a pixel rectangle (a top-left Point and a Size) with a key assignment from
 * CommonUtils.CreateKeyAssignment. The few keys whose printed symbol depends on the locale get
 * that text from KeyboardSymbolHelper through the country code. The method holds no state between
 * calls and only appends, so the caller is responsible for clearing the collection before reuse.
 */
using System.Collections.ObjectModel;
using Avalonia;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    #region Default Configuration for Country Specific Keys

    /// <summary>
    /// Appends exactly 81 elements (14, 15, 15, 14, 14 and 9 per row) in row order, left to right,
    /// so anything that reads the collection by position sees that order. Nothing is removed first,
    /// so a second call on the same collection adds a duplicate set. The result must be non-null
    /// because Add is called on it directly. The ref reference is never reassigned. A standard key
    /// is 78 x 78 px on a pitch of 80 to 81 px. Rows sit at y = 45, 154, 235, 315, 395 and 476, so
    /// the first row has an extra gap of 109 - 80 = 29 px below it.
    /// </summary>
    public void Layout88Key(ref ObservableCollection<KeyElement> result, CountryCode countryCode)
    {
        // First row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc)));
        // F1 starts 100 px after Esc (386 - 286) instead of the usual 81, which opens a gap. F5
        // (628 -> 730) and F9 (971 -> 1071) repeat that gap, giving blocks of four F-keys, and F13
        // at 1415 does as well.
        result.Add(CommonUtils.CreateKeyElement(new Point(386, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F1)));
        result.Add(CommonUtils.CreateKeyElement(new Point(467, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F2)));
        result.Add(CommonUtils.CreateKeyElement(new Point(548, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F3)));
        result.Add(CommonUtils.CreateKeyElement(new Point(628, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F4)));
        result.Add(CommonUtils.CreateKeyElement(new Point(730, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F5)));
        result.Add(CommonUtils.CreateKeyElement(new Point(810, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F6)));
        result.Add(CommonUtils.CreateKeyElement(new Point(890, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F7)));
        result.Add(CommonUtils.CreateKeyElement(new Point(971, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F8)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1071, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F9)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1152, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F10)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1233, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F11)));
        // The named iconPath argument adds an icon image for this key while leaving any other
        // optional parameters at their defaults. The same pattern is used for P, the two brace
        // keys, L, Semicolon and Apostrophe.
        result.Add(CommonUtils.CreateKeyElement(new Point(1314, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F12,
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
        // F13's x of 1415 matches the Up key in the fifth row and, within a pixel, Down in the
        // sixth, so these keys form one column.
        result.Add(CommonUtils.CreateKeyElement(new Point(1415, 45), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F13)));

        // Second row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Grave)));
        // Each digit key passes the two flags false, true and its digit as text. Only Backspace,
        // Home, Pageup and Pagedown use false, false, and only Fn uses true, true. Changing a flag
        // here therefore makes that key differ from all the others in its group.
        result.Add(CommonUtils.CreateKeyElement(new Point(367, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "1")));
        result.Add(CommonUtils.CreateKeyElement(new Point(448, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "2")));
        result.Add(CommonUtils.CreateKeyElement(new Point(529, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "3")));
        result.Add(CommonUtils.CreateKeyElement(new Point(610, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, true, "4")));
        result.Add(CommonUtils.CreateKeyElement(new Point(690, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, true, "5")));
        result.Add(CommonUtils.CreateKeyElement(new Point(770, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, true, "6")));
        result.Add(CommonUtils.CreateKeyElement(new Point(851, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, true, "7")));
        result.Add(CommonUtils.CreateKeyElement(new Point(932, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, true, "8")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1012, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, true, "9")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1092, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, true, "0")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1173, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus)));
        // Only five keys consult countryCode: Equal, Leftbrace, Rightbrace, NonUsHash and
        // NonUsBackslash. Each one passes the helper's symbol string as the second argument of
        // CreateKeyAssignment. Every other key is built the same way whatever countryCode is, so
        // any new locale-dependent key has to be routed through the helper in the same way.
        result.Add(CommonUtils.CreateKeyElement(new Point(1253, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode))));
        // The width of 156 is two standard keys (2 x 78), ending at x = 1490. This is in line with
        // the right edge of Enter (1375 + 116 = 1491). The text "DEL" is passed alongside the
        // Backspace key code, and the code itself stays Backspace whatever text is given. Home
        // with "END", Pageup with "INS" and Pagedown with "PRNT" follow the same pattern.
        result.Add(CommonUtils.CreateKeyElement(new Point(1334, 154), new Size(156, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace, false, false, "DEL")));
        // The rightmost column sits near x = 1514, past the main block, in the second, third and
        // fourth rows. In the fourth row it is at 1515.
        result.Add(CommonUtils.CreateKeyElement(new Point(1514, 154), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Home, false, false, "END")));

        // Third row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 235), new Size(117, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab)));
        result.Add(CommonUtils.CreateKeyElement(new Point(408, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q)));
        result.Add(CommonUtils.CreateKeyElement(new Point(488, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W)));
        result.Add(CommonUtils.CreateKeyElement(new Point(569, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E)));
        result.Add(CommonUtils.CreateKeyElement(new Point(649, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R)));
        result.Add(CommonUtils.CreateKeyElement(new Point(729, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T)));
        result.Add(CommonUtils.CreateKeyElement(new Point(809, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y)));
        result.Add(CommonUtils.CreateKeyElement(new Point(890, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U)));
        result.Add(CommonUtils.CreateKeyElement(new Point(971, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1052, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1132, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P,
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-auto-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1213, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode),
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1294, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode),
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));
        // Enter is 157 px tall and spans two rows: 235 + 157 = 392, about the bottom of the fourth
        // row (315 + 78 = 393). For that reason the fourth row adds no Enter element of its own.
        result.Add(CommonUtils.CreateKeyElement(new Point(1375, 235), new Size(116, 157),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1514, 235), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup, false, false, "INS")));

        // Fourth row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 315), new Size(136, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock)));
        result.Add(CommonUtils.CreateKeyElement(new Point(428, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A)));
        result.Add(CommonUtils.CreateKeyElement(new Point(508, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S)));
        result.Add(CommonUtils.CreateKeyElement(new Point(588, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D)));
        result.Add(CommonUtils.CreateKeyElement(new Point(669, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F)));
        result.Add(CommonUtils.CreateKeyElement(new Point(750, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G)));
        result.Add(CommonUtils.CreateKeyElement(new Point(830, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H)));
        result.Add(CommonUtils.CreateKeyElement(new Point(911, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J)));
        result.Add(CommonUtils.CreateKeyElement(new Point(991, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1072, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L,
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1152, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon,
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1233, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe,
                iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));
        // NonUsHash takes the last letter-area slot of the fourth row. Its symbol text comes from
        // the country helper, like Equal's.
        result.Add(CommonUtils.CreateKeyElement(new Point(1314, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsHash, countryCode))));
        result.Add(CommonUtils.CreateKeyElement(new Point(1515, 315), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown, false, false, "PRNT")));

        // Fifth row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 395), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift)));
        result.Add(CommonUtils.CreateKeyElement(new Point(386, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsBackslash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsBackslash, countryCode))));
        result.Add(CommonUtils.CreateKeyElement(new Point(468, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z)));
        result.Add(CommonUtils.CreateKeyElement(new Point(548, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X)));
        result.Add(CommonUtils.CreateKeyElement(new Point(629, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C)));
        result.Add(CommonUtils.CreateKeyElement(new Point(710, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V)));
        result.Add(CommonUtils.CreateKeyElement(new Point(790, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B)));
        result.Add(CommonUtils.CreateKeyElement(new Point(870, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N)));
        result.Add(CommonUtils.CreateKeyElement(new Point(951, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1031, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1112, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1193, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash)));
        // This call passes the icon path positionally, as the fifth argument after an explicit
        // empty text and the flags false, true, rather than by name like the other icon keys.
        // Reordering CreateKeyAssignment's parameters would therefore affect this call
        // differently. The key's 136 px width ends at 1409, just left of Up at 1415.
        result.Add(CommonUtils.CreateKeyElement(new Point(1273, 395), new Size(136, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "",
                "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"
            )));
        result.Add(CommonUtils.CreateKeyElement(new Point(1415, 395), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up)));

        // Sixth row
        result.Add(CommonUtils.CreateKeyElement(new Point(286, 476), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl)));
        result.Add(CommonUtils.CreateKeyElement(new Point(387, 476), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta)));
        result.Add(CommonUtils.CreateKeyElement(new Point(488, 476), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt)));
        // Space spans 500 px, from 589 to 1089, and Right Alt starts 4 px later at 1093.
        result.Add(CommonUtils.CreateKeyElement(new Point(589, 476), new Size(500, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1093, 476), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightalt)));
        // Fn is the only key built with the first flag true.
        result.Add(CommonUtils.CreateKeyElement(new Point(1193, 476), new Size(97, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));
        // The arrow cluster is Left at 1334, Down at 1414 (under Up at 1415) and Right at 1494. It
        // begins 44 px after Fn ends at 1290.
        result.Add(CommonUtils.CreateKeyElement(new Point(1334, 476), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1414, 476), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down)));
        // Right is the last element added, making the total 81.
        result.Add(CommonUtils.CreateKeyElement(new Point(1494, 476), new Size(78, 78),
            CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right)));
    }
    #endregion
}
