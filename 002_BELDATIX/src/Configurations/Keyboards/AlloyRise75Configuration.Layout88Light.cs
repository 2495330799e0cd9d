/*
 * Fills a preview collection with the lit elements of one keyboard layout. Each key and side light
 * becomes a LightElement that holds a drawing rectangle (StartPosition and Size) and a
 * LightKeyCode pairing an LedKeyCode with a grid point of (column, row). The method only appends,
 * so items already in result stay, and a second call adds every element again; a null result fails
 * on the first Add. Elements go in row by row from left to right, then the left side lights top to
 * bottom, then the right ones, and that order is their index order in the collection. Keys use
 * grid columns 1 to 15, side lights use columns 0 and 17, and one grid column can sit at different
 * x positions in different rows.
 */
using Avalonia;
using Avalonia.Media;
using Common;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Keyboards;

/// <summary>
/// Alloy Rise 75 键盘配置。
/// </summary>
public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    /// <inheritdoc />
    public void Layout88Light(ref System.Collections.ObjectModel.ObservableCollection<LightElement> result)
    {
        // ---------- 第 0 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)), FillColorSizeRate = 1 });
        // Row 0 keys are 78 by 78 at y 45, and the grid column rises by one per key. F1 starts at
        // 386, which leaves a 22 unit gap after ESC (286 + 78 = 364) instead of the usual 3, so
        // the function keys stand apart from ESC.
        result.Add(new LightElement { StartPosition = new Point(386, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F1, new Point(2, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(467, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F2, new Point(3, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(548, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F3, new Point(4, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(628, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F4, new Point(5, 0)), FillColorSizeRate = 1 });
        // F5 jumps from F4's 628 to 730, a 102 unit step instead of about 80, which opens the gap
        // between the F1–F4 and F5–F8 groups.
        result.Add(new LightElement { StartPosition = new Point(730, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F5, new Point(6, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(810, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F6, new Point(7, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(890, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F7, new Point(8, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(971, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F8, new Point(9, 0)), FillColorSizeRate = 1 });
        // F9 at 1071 is 100 past F8's 971, the same kind of group gap. F10 to F12 then return to
        // the 81 unit pitch.
        result.Add(new LightElement { StartPosition = new Point(1071, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F9, new Point(10, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1152, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F10, new Point(11, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1233, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F11, new Point(12, 0)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1314, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F12, new Point(13, 0)), FillColorSizeRate = 1 });
        // Print takes grid column 14, and its x of 1415 lines up with Up (1415) and Down (1414)
        // further down. In row 1 the same column 14 belongs to Backspace at x 1334.
        result.Add(new LightElement { StartPosition = new Point(1415, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Print, new Point(14, 0)), FillColorSizeRate = 1 });

        // ---------- 第 1 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)), FillColorSizeRate = 1 });
        // Row 1 begins at y 154, 109 below row 0, while the later rows are only 80 or 81 apart.
        // Digit1 at 367 is one 81 unit pitch from Tilde at 286. Small rounding makes the pitch
        // alternate between 80 and 81 along the row.
        result.Add(new LightElement { StartPosition = new Point(367, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(448, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(529, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(610, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(690, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(770, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(851, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(932, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1012, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1092, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1173, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1253, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)), FillColorSizeRate = 1 });
        // Backspace is exactly two key widths wide (2 × 78 = 156) and spans x 1334 to 1490, but it
        // takes one grid point, column 14.
        result.Add(new LightElement { StartPosition = new Point(1334, 154), Size = new Size(156, 78), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(14, 1)), FillColorSizeRate = 1 });
        // Home sits 24 units right of Backspace's end (1514 − 1490) and takes grid column 15, the
        // rightmost key column. PageUp keeps that x and column in the next row.
        result.Add(new LightElement { StartPosition = new Point(1514, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Home, new Point(15, 1)), FillColorSizeRate = 1 });

        // ---------- 第 2 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 235), Size = new Size(117, 78), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)), FillColorSizeRate = 1 });
        // Tab is 117 wide, one and a half key widths (1.5 × 78). That pushes Q to x 408 while it
        // stays in grid column 2.
        result.Add(new LightElement { StartPosition = new Point(408, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Q, new Point(2, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(488, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.W, new Point(3, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(569, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.E, new Point(4, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(649, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.R, new Point(5, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(729, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.T, new Point(6, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(809, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Y, new Point(7, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(890, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.U, new Point(8, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(971, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.I, new Point(9, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1052, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.O, new Point(10, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1132, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.P, new Point(11, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1213, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(12, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1294, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(13, 2)), FillColorSizeRate = 1 });
        // Enter is the only key taller than one row: 116 by 157, running from y 235 to 392, which
        // nearly reaches the bottom of row 3 (315 + 78 = 393). It is registered once, under grid
        // row 2 only, so row 3 gets no Enter entry.
        result.Add(new LightElement { StartPosition = new Point(1374, 235), Size = new Size(116, 157), Context = new LightKeyCode(LedKeyCode.Enter, new Point(14, 2)), FillColorSizeRate = 1 });
        // PageUp repeats Home's x of 1514 and grid column 15, one row lower.
        result.Add(new LightElement { StartPosition = new Point(1514, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.PageUp, new Point(15, 2)), FillColorSizeRate = 1 });

        // ---------- 第 3 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 315), Size = new Size(136, 78), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)), FillColorSizeRate = 1 });
        // Caps is 136 wide, about 1.75 key widths. A starts at 428 in grid column 2, so row 3 runs
        // about 20 units to the right of row 2.
        result.Add(new LightElement { StartPosition = new Point(428, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.A, new Point(2, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(508, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.S, new Point(3, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(588, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.D, new Point(4, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(669, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F, new Point(5, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(750, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.G, new Point(6, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(830, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.H, new Point(7, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(911, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.J, new Point(8, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(991, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.K, new Point(9, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1072, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.L, new Point(10, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1152, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(11, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1233, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(12, 3)), FillColorSizeRate = 1 });
        // K42 takes grid column 13 in row 3 and has an ordinary 78 by 78 key size.
        result.Add(new LightElement { StartPosition = new Point(1313, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.K42, new Point(13, 3)), FillColorSizeRate = 1 });
        // PageDn ends row 3 at x 1515, one unit right of Home and PageUp, with grid point (14, 3).
        result.Add(new LightElement { StartPosition = new Point(1515, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(14, 3)), FillColorSizeRate = 1 });

        // ---------- 第 4 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 395), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)), FillColorSizeRate = 1 });
        // LeftShift is 97 wide (about 1.25 key widths), which leaves room for K45 at 386 in grid
        // column 2 before Z moves to column 3.
        result.Add(new LightElement { StartPosition = new Point(386, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.K45, new Point(2, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(468, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(548, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(629, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(710, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(790, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(870, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(951, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1031, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1112, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1193, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)), FillColorSizeRate = 1 });
        // RightShift is 136 wide and spans x 1273 to 1409. Up then starts 6 units later, at 1415.
        result.Add(new LightElement { StartPosition = new Point(1273, 395), Size = new Size(136, 78), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(13, 4)), FillColorSizeRate = 1 });
        // Up shares grid column 14 and x 1415 with Print in row 0, so it sits right above Down in
        // the last row.
        result.Add(new LightElement { StartPosition = new Point(1415, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Up, new Point(14, 4)), FillColorSizeRate = 1 });

        // ---------- 第 5 行 ----------
        result.Add(new LightElement { StartPosition = new Point(286, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)), FillColorSizeRate = 1 });
        // The three left modifiers are each 97 wide and placed about 101 apart (286, 387, 488).
        // They fill grid columns 1 to 3.
        result.Add(new LightElement { StartPosition = new Point(387, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(488, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(3, 5)), FillColorSizeRate = 1 });
        // The space bar is split into three independently lit segments, each 151 wide with a 10
        // unit gap (601–752, 762–913, 923–1074). They use grid columns 5, 7 and 9, so columns 4, 6
        // and 8 have no element in row 5.
        result.Add(new LightElement { StartPosition = new Point(601, 476), Size = new Size(151, 78), Context = new LightKeyCode(LedKeyCode.SpaceLeft, new Point(5, 5)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(762, 476), Size = new Size(151, 78), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 5)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(923, 476), Size = new Size(151, 78), Context = new LightKeyCode(LedKeyCode.SpaceRight, new Point(9, 5)), FillColorSizeRate = 1 });
        // RightAlt and Fn are each 97 wide, like the left modifiers, and use grid columns 10 and
        // 11.
        result.Add(new LightElement { StartPosition = new Point(1093, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(10, 5)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1193, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.Fn, new Point(11, 5)), FillColorSizeRate = 1 });
        // Column 12 of row 5 is left empty. The arrows use columns 13 to 15 at an 80 unit pitch
        // (1334, 1414, 1494).
        result.Add(new LightElement { StartPosition = new Point(1334, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Left, new Point(13, 5)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1414, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Down, new Point(14, 5)), FillColorSizeRate = 1 });
        // Right ends at 1572 in column 15. Row 5 is the last key row, and its bottom edge is at
        // 476 + 78 = 554.
        result.Add(new LightElement { StartPosition = new Point(1494, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Right, new Point(15, 5)), FillColorSizeRate = 1 });

        // ---------- 侧灯组 ----------
        // 左侧灯组
        result.Add(new LightElement { StartPosition = new Point(60, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide1, new Point(0, 0)), FillColorSizeRate = 1 });
        // Left side lights are 30 by 50 bars at x 60 in grid column 0, one grid row each from 0 to
        // 6. Their y rises by exactly their height (10, 60, 110, ...), so bars 1 to 6 form an
        // unbroken strip from y 10 to 310.
        result.Add(new LightElement { StartPosition = new Point(60, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide2, new Point(0, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(60, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide3, new Point(0, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(60, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide4, new Point(0, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(60, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide5, new Point(0, 4)), FillColorSizeRate = 1 });
        // LeftSide6 is the only left bar with FillColorSizeRate 1.5; every other element here uses
        // 1. Its size and spacing match the bars above it.
        result.Add(new LightElement { StartPosition = new Point(60, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide6, new Point(0, 5)), FillColorSizeRate = 1.5 });
        // LeftSide7 leaves the strip. It moves 28 units outward to x 32 and starts at y 305, 5
        // units above the end of LeftSide6 (260 + 50 = 310), so the two rectangles overlap
        // slightly.
        result.Add(new LightElement { StartPosition = new Point(32, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.LeftSide7, new Point(0, 6)), FillColorSizeRate = 1 });

        // 右侧灯组
        result.Add(new LightElement { StartPosition = new Point(1785, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide1, new Point(17, 0)), FillColorSizeRate = 1 });
        // Right side lights mirror the left ones at x 1785 in grid column 17, with the same 30 by
        // 50 bars and the same y steps, so grid rows 0 to 6 match the left strip bar for bar.
        result.Add(new LightElement { StartPosition = new Point(1785, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide2, new Point(17, 1)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1785, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide3, new Point(17, 2)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1785, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide4, new Point(17, 3)), FillColorSizeRate = 1 });
        result.Add(new LightElement { StartPosition = new Point(1785, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide5, new Point(17, 4)), FillColorSizeRate = 1 });
        // RightSide6 repeats the 1.5 FillColorSizeRate of LeftSide6. The two sides differ here
        // only in x and grid column.
        result.Add(new LightElement { StartPosition = new Point(1785, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide6, new Point(17, 5)), FillColorSizeRate = 1.5 });
        // RightSide7 moves outward to x 1817, 32 units past the strip (the left one moves 28), and
        // overlaps RightSide6 by 5 units just as on the left. Its right edge at 1847 is the
        // largest x of any element here.
        result.Add(new LightElement { StartPosition = new Point(1817, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.RightSide7, new Point(17, 6)), FillColorSizeRate = 1 });
    }
}
