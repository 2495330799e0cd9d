/*
 * Builds the lighting layout for one keyboard layout by appending one LightElement per lit
 * position to a collection the caller supplies. Each element pairs a rectangle, given by
 * StartPosition and Size, with a LightKeyCode and a FillColorSizeRate. The LightKeyCode names the
 * LED key and its (column, row) cell in a lighting grid. The main block runs through six rows, top
 * to bottom and left to right, and then adds two vertical strips of narrow elements at the far
 * left and the far right. The method only adds: it neither clears nor reorders the collection, so
 * the new entries follow whatever the caller already placed there, in insertion order.
 */
using System.Collections.ObjectModel;
using Avalonia;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using LedKeyCode = Common.LedKeyCode;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    /// <summary>
    /// Appends 98 elements to result. Calling it twice on the same collection adds every entry
    /// again, because nothing checks for entries already present. The body only calls Add on the
    /// collection it receives, so a null result throws NullReferenceException at the first Add.
    /// </summary>
    public void Layout91Light(ref ObservableCollection<LightElement> result)
    {
        // Row 0 (y = 45): every key is 78 by 78, and its grid cell is (n, 0), with n counting from
        // 1 at ESC. Grid column 0 is used by the left-hand strip added at the end.
        result.Add(new LightElement { StartPosition = new Point(286, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)), FillColorSizeRate = 1});
        // ESC starts at 286 and F1 at 386, a jump of 100 units, about 20 more than the 80 or 81
        // between neighbouring keys. F4 to F5 (628 to 730) and F8 to F9 (971 to 1071) repeat that
        // wider gap, while the grid columns still advance by exactly one.
        result.Add(new LightElement { StartPosition = new Point(386, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F1, new Point(2, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(467, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F2, new Point(3, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(548, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F3, new Point(4, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(628, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F4, new Point(5, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(730, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F5, new Point(6, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(810, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F6, new Point(7, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(890, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F7, new Point(8, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(971, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F8, new Point(9, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1071, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F9, new Point(10, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1152, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F10, new Point(11, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1233, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F11, new Point(12, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1314, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F12, new Point(13, 0)), FillColorSizeRate = 1});
        // Insert at 1415 ends row 0 at column 14. Later rows reach columns 15 and 16, so the rows
        // do not all have the same number of cells.
        result.Add(new LightElement { StartPosition = new Point(1415, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Insert, new Point(14, 0)), FillColorSizeRate = 1});

        // Row 1 (y = 154) sits 109 units below row 0, more than the 80 or 81 step between the
        // lower rows. It holds 16 keys in columns 1 through 16 with no skipped column.
        result.Add(new LightElement { StartPosition = new Point(286, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(367, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(448, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(529, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(610, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(690, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(770, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(851, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(932, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1012, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1173, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1253, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1333, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(14, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1414, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.PageUp, new Point(15, 1)), FillColorSizeRate = 1});
        // NumLock gets a cell here at (16, 1) and again in the left strip at (0, 0). Both entries
        // stay in the collection because ObservableCollection.Add accepts repeated values, so this
        // one key code maps to two rectangles.
        result.Add(new LightElement { StartPosition = new Point(1514, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.NumLock, new Point(16, 1)), FillColorSizeRate = 1});

        // Row 2 (y = 235) starts with a wider Tab: 117 is 1.5 × 78. Q then starts at 408, 5 units
        // past Tab's right edge at 403.
        result.Add(new LightElement { StartPosition = new Point(286, 235), Size = new Size(117, 78), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(408, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Q, new Point(2, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(488, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.W, new Point(3, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(569, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.E, new Point(4, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(649, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.R, new Point(5, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(729, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.T, new Point(6, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(809, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Y, new Point(7, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(890, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.U, new Point(8, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(971, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.I, new Point(9, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1052, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.O, new Point(10, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1132, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.P, new Point(11, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1213, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(12, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1294, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(13, 2)), FillColorSizeRate = 1});
        // Backslash is 116 wide and 157 tall, so it runs from y 235 to 392 and also covers the
        // height of row 3 (315 to 393). It keeps the single cell (14, 2), and row 3 assigns
        // nothing to column 14.
        result.Add(new LightElement { StartPosition = new Point(1374, 235), Size = new Size(116, 157), Context = new LightKeyCode(LedKeyCode.Backslash, new Point(14, 2)), FillColorSizeRate = 1});
        // PageDn at 1514 lines up with NumLock's x in row 1 but takes column 15, because this row
        // has one cell fewer than row 1.
        result.Add(new LightElement { StartPosition = new Point(1514, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.PageDn, new Point(15, 2)), FillColorSizeRate = 1});

        // Row 3 (y = 315): Caps is 136 wide, which is 1.75 × 78 = 136.5 rounded down, and this
        // pushes A to 428.
        result.Add(new LightElement { StartPosition = new Point(286, 315), Size = new Size(136, 78), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(428, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.A, new Point(2, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(508, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.S, new Point(3, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(588, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.D, new Point(4, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(669, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.F, new Point(5, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(750, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.G, new Point(6, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(830, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.H, new Point(7, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(911, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.J, new Point(8, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(991, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.K, new Point(9, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1072, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.L, new Point(10, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1152, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(11, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1233, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(12, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1313, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.K42, new Point(13, 3)), FillColorSizeRate = 1});
        // Num4 jumps from column 13 to 15 and from x 1313 to 1515, leaving no entry in the space
        // under the tall Backslash element.
        result.Add(new LightElement { StartPosition = new Point(1515, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Num4, new Point(15, 3)), FillColorSizeRate = 1});

        // Row 4 (y = 395): LeftShift is 158 wide, one 78-wide key plus one 80-unit step, so Z
        // starts at 447.
        result.Add(new LightElement { StartPosition = new Point(286, 395), Size = new Size(158, 78), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(447, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Z, new Point(2, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(527, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.X, new Point(3, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(608, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.C, new Point(4, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(689, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.V, new Point(5, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(769, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.B, new Point(6, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(850, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.N, new Point(7, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(930, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.M, new Point(8, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1011, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Comma, new Point(9, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Dot, new Point(10, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1173, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Slash, new Point(11, 4)), FillColorSizeRate = 1});
        // RightShift uses the standard 78 by 78 size, unlike LeftShift, and sits in cell (12, 4).
        result.Add(new LightElement { StartPosition = new Point(1253, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(12, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1333, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Up, new Point(13, 4)), FillColorSizeRate = 1});
        // Num1 closes row 4 at column 14 and x 1414, one key step left of where row 3 ends.
        result.Add(new LightElement { StartPosition = new Point(1414, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Num1, new Point(14, 4)), FillColorSizeRate = 1});

        // Row 5 (y = 476): Ctrl, Win and Alt are 97 wide, which is 1.25 × 78 = 97.5 rounded down.
        // Their starts are 101 apart (286, 387, 488).
        result.Add(new LightElement { StartPosition = new Point(286, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(387, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(488, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(3, 5)), FillColorSizeRate = 1});
        // Print sits between the left modifiers and the space bar, in cell (4, 5).
        result.Add(new LightElement { StartPosition = new Point(588, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Print, new Point(4, 5)), FillColorSizeRate = 1});
        // SpaceCenter spans x 670 to 1006 but takes only the single cell (6, 5), so columns 5, 7
        // and 8 of this row have no entry.
        result.Add(new LightElement { StartPosition = new Point(670, 476), Size = new Size(336, 78), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(6, 5)), FillColorSizeRate = 1});
        // Scroll starts 6 units after the space bar ends, at 1012, and resumes the grid at column
        // 9.
        result.Add(new LightElement { StartPosition = new Point(1012, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Scroll, new Point(9, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(10, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1193, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.RightWin, new Point(11, 5)), FillColorSizeRate = 1});
        // Left starts at 1334, which is 44 units after RightWin's right edge at 1290, and column
        // 12 is skipped. Left, Down and Right then take columns 13 to 15 on an 80-unit step.
        result.Add(new LightElement { StartPosition = new Point(1334, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Left, new Point(13, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1414, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Down, new Point(14, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1494, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.Right, new Point(15, 5)), FillColorSizeRate = 1});

        // Left strip: seven 30 by 50 elements stacked at x 60, with y stepping by exactly 50 from
        // 10, so each one starts where the previous one ends (10, 60, 110, and so on up to 260).
        // They occupy grid column 0, rows 0 through 6, which goes one row past the six keyboard
        // rows.
        result.Add(new LightElement { StartPosition = new Point(60, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumLock, new Point(0, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumEqual, new Point(0, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumDivide, new Point(0, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumMultiply, new Point(0, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumMinus, new Point(0, 4)), FillColorSizeRate = 1});
        // NumPlus is the only element in this strip with a FillColorSizeRate of 1.5 instead of 1.
        result.Add(new LightElement { StartPosition = new Point(60, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumPlus, new Point(0, 5)), FillColorSizeRate = 1.5});
        // NumEnter breaks the stack: it moves 28 units left to x 32 and starts at y 305, 5 units
        // before NumPlus ends at 310.
        result.Add(new LightElement { StartPosition = new Point(32, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.NumEnter, new Point(0, 6)), FillColorSizeRate = 1});

        // Right strip: the same 30 by 50 elements at x 1785, in grid column 17, one past the
        // highest keyboard column (16). Row for row, they use the same y values as the left strip.
        result.Add(new LightElement { StartPosition = new Point(1785, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num8, new Point(17, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num9, new Point(17, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num6, new Point(17, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num5, new Point(17, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num3, new Point(17, 4)), FillColorSizeRate = 1});
        // Num2 matches NumPlus in the left strip: the same y of 260 and the same FillColorSizeRate
        // of 1.5.
        result.Add(new LightElement { StartPosition = new Point(1785, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num2, new Point(17, 5)), FillColorSizeRate = 1.5});
        // Num0 shifts the other way from NumEnter, 32 units right to x 1817, at the same y of 305,
        // in cell (17, 6).
        result.Add(new LightElement { StartPosition = new Point(1817, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.Num0, new Point(17, 6)), FillColorSizeRate = 1});
    }
}
