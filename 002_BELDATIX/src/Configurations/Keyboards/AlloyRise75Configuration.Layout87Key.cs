/*
 * Fills a collection with positioned key elements and lists the key action types this
 * configuration accepts. Layout87Key appends one element per key in the caller's collection, row
 * by row from top to bottom and left to right. Each element is built from a pixel position, a
 * pixel size and a key assignment made by CommonUtils. The country code only changes the symbol
 * names of three keys. The two methods share no state, and neither reads or writes instance
 * fields.
 */
using Avalonia;
using CommunicationHub;
using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using System.Collections.ObjectModel;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration :
    ILightConfiguration,
    IKeyConfiguration,
    IGeneralConfiguration
{
    #region IKeyConfiguration Implementation

    /// <summary>
    /// Appends 80 elements in six rows and never clears or replaces the collection, so calling it
    /// twice on the same collection duplicates every key. The ref modifier is not needed for the
    /// appends, since the method only calls Add and never assigns result. Because the collection is
    /// an ObservableCollection, each Add raises its own change notification, and the order of the
    /// calls sets each key's index.
    /// </summary>
    public void Layout87Key(ref ObservableCollection<KeyElement> result, CountryCode countryCode)
    {
        #region Line 1
        // Regular keys are 78 by 78 and sit about 80 to 81 pixels apart, which leaves a 2 to 3
        // pixel gutter. In this row the groups are set apart by wider steps: Esc at 286 to F1 at
        // 386 is 100, and F4 at 628 to F5 at 730 is 102.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(386,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F1, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(467,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F2, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(548,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F3, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(628,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F4, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(730,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F5, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(810,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F6, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(890,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F7, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(971,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F8, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1071,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F9, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1152,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F10, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1233,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F11, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1314,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F12, false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1415,45), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Mute, false, false)));
        #endregion

        #region Line 2
        // The second row starts at y 154, 109 below the first row, while later rows step by about
        // 80 (154, 235, 315, 395, 476). That leaves a visible gap under the function row.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Grave, false, false)));
        // The digit keys E1 to E0 pass true as the second flag and give an explicit text label
        // from "1" to "0". Keys without a label argument pass only the two flags.
        result.Add(CommonUtils.CreateKeyElement(new Point(367,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "1")));
        result.Add(CommonUtils.CreateKeyElement(new Point(448,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "2")));
        result.Add(CommonUtils.CreateKeyElement(new Point(529,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "3")));
        result.Add(CommonUtils.CreateKeyElement(new Point(610,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4, false, true, "4")));
        result.Add(CommonUtils.CreateKeyElement(new Point(690,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5, false, true, "5")));
        result.Add(CommonUtils.CreateKeyElement(new Point(770,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6, false, true, "6")));
        result.Add(CommonUtils.CreateKeyElement(new Point(851,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7, false, true, "7")));
        result.Add(CommonUtils.CreateKeyElement(new Point(932,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8, false, true, "8")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1012,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9, false, true, "9")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1092,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0, false, true, "0")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1173,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus, false, false)));
        // Equal, Leftbrace and Rightbrace are the only keys that use countryCode. They call the
        // overload that takes a symbol name as its second argument, which comes from
        // KeyboardSymbolHelper for that key and country, so these three keycaps can change with
        // the layout region while every other key stays fixed.
        result.Add(CommonUtils.CreateKeyElement(new Point(1253,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode), false, false)));
        // Backspace is two units wide (156) and ends at 1490. End then starts a separate
        // right-hand column at 1514, 24 pixels further on. Insert, Sysrq and the Right arrow
        // continue that column in the rows below.
        result.Add(CommonUtils.CreateKeyElement(new Point(1334,154), new Size(156, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace, false, false, "DEL")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1514,154), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.End, false, false, "END")));
        #endregion

        #region Line 3
        // Wider modifier keys make up each row's length so that the main block ends near x 1492.
        // For example, Tab at 286 with width 117 ends at 403 and Q starts at 408, while Backslash
        // at 1375 plus 117 ends at 1492.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,235), new Size(117, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(408,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(488, 235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(569, 235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(649, 235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(729,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(809, 235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(890,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(971,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1052,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O, false, false)));
        // P and the two braces below carry icons alongside their normal legends. The brace keys
        // also take their symbol name from countryCode, so they combine a localized name with an
        // icon path.
        result.Add(CommonUtils.CreateKeyElement(new Point(1132,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P, false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-auto-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1213,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1294,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1375,235), new Size(117, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backslash, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1514,235), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Insert, false, false, "INS")));
        #endregion

        #region Line 4
        // Capslock is 136 wide: 286 plus 136 is 422, and A follows at 428.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,315), new Size(136, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(428,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(508,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(588,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(669,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(750,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(830,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(911,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(991,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1072,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1152,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1233,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg")));
        // Enter is 178 wide, so 1314 plus 178 ends at 1492, in line with Backslash above. Sysrq
        // starts at 1515, one pixel right of the 1514 used by End and Insert.
        result.Add(CommonUtils.CreateKeyElement(new Point(1314,315), new Size(178, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1515,315), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Sysrq, false, false, "PRNT")));
        #endregion

        #region Line 5
        // Leftshift matches Enter's width of 178 and ends at 464 before Z at 468. This row has 13
        // keys and no element in the right-hand column at 1514.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,395), new Size(178, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(468,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(548,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(629,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(710,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(790,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(870,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(951,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1031,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1112,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1193,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false)));
        // Rightshift is shortened to 136 (1273 to 1409) so that Up can sit at 1415. Up is placed
        // above Down at 1414 in the next row. Rightshift is the only key in this row that passes
        // true as the second flag and carries an icon.
        result.Add(CommonUtils.CreateKeyElement(new Point(1273,395), new Size(136, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1415,395), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up, false, false)));
        #endregion

        #region Line 6
        // The bottom-row modifiers are 97 wide and 101 apart: Leftctrl at 286, Leftmeta at 387 and
        // Leftalt at 488.
        result.Add(CommonUtils.CreateKeyElement(new Point(286,476), new Size(97, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(387,476), new Size(97, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(488,476), new Size(97, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt, false, false)));
        // Space runs from 589 to 1089, about six regular key pitches, and Rightalt starts at 1092
        // after it.
        result.Add(CommonUtils.CreateKeyElement(new Point(589,476), new Size(500, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE")));
        result.Add(CommonUtils.CreateKeyElement(new Point(1092,476), new Size(97, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightalt, false, false)));
        // Fn is the only key in the layout that passes true for both flags. It also gets the label
        // "FN". Together with the icons on F12 and the letter and punctuation keys, it marks the
        // keys that belong to the function layer.
        result.Add(CommonUtils.CreateKeyElement(new Point(1193,476), new Size(97, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN")));
        // The arrow row starts at 1334, leaving a 44-pixel gap after Fn, which ends at 1290. Left,
        // Down and Right are spaced 80 apart. Right at 1494 ends at 1572, inside the 1514 column
        // rather than lined up with its left edge.
        result.Add(CommonUtils.CreateKeyElement(new Point(1334,476), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1414,476), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down, false, false)));
        result.Add(CommonUtils.CreateKeyElement(new Point(1494,476), new Size(78, 78), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right, false, false)));
        #endregion
    }

    #endregion IKeyConfiguration Implementation

    #region IKeyConfiguration Implementation

    /// <summary>
    /// Builds a new collection from a collection expression on every call, so callers can change
    /// the result without affecting later calls. The five types are listed in the order the
    /// collection will show them. The enum is fully qualified because its namespace,
    /// BELDATIX.Common.Keys, is not among the file's using directives.
    /// </summary>
    public ObservableCollection<BELDATIX.Common.Keys.KeyActionType> GetSupportedKeyActionTypes() => [
        BELDATIX.Common.Keys.KeyActionType.KeysAndButtons,
        BELDATIX.Common.Keys.KeyActionType.CommandKey,
        BELDATIX.Common.Keys.KeyActionType.SequenceKey,
        BELDATIX.Common.Keys.KeyActionType.Macro,
        BELDATIX.Common.Keys.KeyActionType.Text
    ];

    #endregion IKeyConfiguration Implementation
}
