/*
 * Builds the lighting preview for one keyboard layout as a list of rectangles, one for each
 * addressable light. Each rectangle gets a pixel position, a pixel size, a fill rate, and a
 * `LightKeyCode`. That key code pairs an `LedKeyCode` with a grid cell, where X is the column and
 * Y is the row. Entries are appended in a fixed order: the six key rows from top to bottom and
 * left to right, then the seven left-side lights, then the seven right-side lights. That gives 82
 * key lights and 14 side lights. Keys use grid rows 0 to 5 and columns 1 to 15. The side strips
 * use rows 0 to 6 in columns 0 and 17.
 */
using System.Collections.ObjectModel;

using Avalonia;

using BELDATIX.Common.Lights;

using Common;

using BELDATIX.Controls.Previews.Models;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration
{
    /// <summary>
    /// Appends all 96 elements to the caller's collection and only calls Add on it, so nothing
    /// already in it is removed. Calling this twice on the same collection adds a second full set.
    /// Most keys are 78 by 78 pixels on a pitch of about 80 or 81 pixels. Wide keys keep the 78
    /// pixel height and change only the width.
    /// </summary>
    public void Layout87Light(ref ObservableCollection<LightElement> result)
    {
        //Keybaord light
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)),
            FillColorSizeRate = 1,
        });
        // F1 sits at 286 + 100 = 386, which is 100 pixels after Escape rather than the usual 80.
        // This leaves a visible gap before the F1 to F4 group.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286 + 100, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F1, new Point(2, 0)),
            FillColorSizeRate = 1,
        });
        // From here the position is written as the previous key's x plus a step. Here 368 + 99 =
        // 467, which is 81 pixels after F1. F3 and F4 follow at 548 and 628.
        result.Add(new LightElement()
        {
            StartPosition = new Point(368 + 99, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F2, new Point(3, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(449 + 99, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F3, new Point(4, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(529 + 99, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F4, new Point(5, 0)),
            FillColorSizeRate = 1,
        });
        // F5 starts at 730, which is 102 pixels after F4 at 628. This opens the second gap, and F5
        // to F8 then step by 80 or 81 to 810, 890 and 971.
        result.Add(new LightElement()
        {
            StartPosition = new Point(730, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F5, new Point(6, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(810, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F6, new Point(7, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(890, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F7, new Point(8, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(971, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F8, new Point(9, 0)),
            FillColorSizeRate = 1,
        });
        // F9 starts at 1071, which is 100 pixels after F8, to open the third group. F10 to F12
        // step by 81 from here: 1152, 1233 and 1314.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1071, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F9, new Point(10, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1152, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F10, new Point(11, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1233, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F11, new Point(12, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1314, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F12, new Point(13, 0)),
            FillColorSizeRate = 1,
        });
        // Print Screen lands at 1215 + 100 + 100 = 1415, which is 101 pixels after F12. It takes
        // grid column 14, and row 0 adds nothing in column 15.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1215 + 100 + 100, 45),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Print, new Point(14, 0)),
            FillColorSizeRate = 1,
        });

        // The number row starts at y = 154, which is 109 pixels below the function row. Later rows
        // are spaced about 80 pixels apart: 235, 315, 395 and 476. Column 1 restarts at x = 286 in
        // every key row.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)),
            FillColorSizeRate = 1,
        });
        // The digit keys advance by 80 or 81 pixels each, from 367 up to 1092 for 0. This keeps
        // the grid column one higher than the previous key.
        result.Add(new LightElement()
        {
            StartPosition = new Point(367, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(448, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(529, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(610, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(690, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(770, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(851, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(932, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1012, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1092, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1173, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1253, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)),
            FillColorSizeRate = 1,
        });
        // Backspace is 78 * 2 = 156 pixels wide, running from 1334 to 1490. It still occupies only
        // one grid cell, column 14.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1334, 154),
            Size = new Size(78 * 2, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Backspace, new Point(14, 1)),
            FillColorSizeRate = 1,
        });
        // Home is placed at 1514, which is 24 pixels past the end of Backspace. It is the first
        // key in grid column 15; PageUp and PageDn take the same column in the next two rows.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1514, 154),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Home, new Point(15, 1)),
            FillColorSizeRate = 1,
        });

        // Tab is 78 * 1.5 = 117 pixels wide and ends at 403. This is why Q starts at 408 rather
        // than the 367 used by 1 in the row above.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 235),
            Size = new Size(78 * 1.5, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)),
            FillColorSizeRate = 1,
        });
        // Letter keys in this row run from grid column 2 (Q) to 11 (P). The x positions step by 80
        // or 81 from 408 to 1132.
        result.Add(new LightElement()
        {
            StartPosition = new Point(408, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Q, new Point(2, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(488, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.W, new Point(3, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(569, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.E, new Point(4, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(649, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.R, new Point(5, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(729, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.T, new Point(6, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(809, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Y, new Point(7, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(890, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.U, new Point(8, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(971, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.I, new Point(9, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1052, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.O, new Point(10, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1132, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.P, new Point(11, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1213, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(12, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1294, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(13, 2)),
            FillColorSizeRate = 1,
        });
        // Backslash is 117 pixels wide, the same as Tab. From 1375 it ends at 1492, which lines up
        // with the right edge of Enter below it.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1375, 235),
            Size = new Size(78 * 1.5, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Backslash, new Point(14, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1514, 235),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.PageUp, new Point(15, 2)),
            FillColorSizeRate = 1,
        });

        // Caps Lock uses a literal width of 136 instead of a multiple of 78. From 286 it ends at
        // 422, and A starts at 428.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 315),
            Size = new Size(136, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)),
            FillColorSizeRate = 1,
        });
        // The home row letters take grid columns 2 to 10 (A to L). Semicolon and SingleQuote
        // follow in columns 11 and 12.
        result.Add(new LightElement()
        {
            StartPosition = new Point(428, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.A, new Point(2, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(508, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.S, new Point(3, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(588, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.D, new Point(4, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(669, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.F, new Point(5, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(750, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.G, new Point(6, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(830, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.H, new Point(7, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(911, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.J, new Point(8, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(991, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.K, new Point(9, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1072, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.L, new Point(10, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1152, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(11, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1233, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(12, 3)),
            FillColorSizeRate = 1,
        });
        // Enter is 178 pixels wide, from 1314 to 1492. It covers the space of two keys but holds
        // only grid column 13. No element in this row uses column 14.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1314, 315),
            Size = new Size(178, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Enter, new Point(13, 3)),
            FillColorSizeRate = 1,
        });
        // PageDn keeps grid column 15, so the column stays continuous with Home and PageUp even
        // though column 14 is empty in this row.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1515, 315),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.PageDn, new Point(15, 3)),
            FillColorSizeRate = 1,
        });

        // Left Shift is 178 pixels wide, the same as Enter. From 286 it ends at 464, and Z starts
        // at 468.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 395),
            Size = new Size(178, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)),
            FillColorSizeRate = 1,
        });
        // Z to Slash take grid columns 2 to 11. The x positions step by 80 or 81 from 468 to 1193.
        result.Add(new LightElement()
        {
            StartPosition = new Point(468, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Z, new Point(2, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(548, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.X, new Point(3, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(629, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.C, new Point(4, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(710, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.V, new Point(5, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(790, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.B, new Point(6, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(870, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.N, new Point(7, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(951, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.M, new Point(8, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1031, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Comma, new Point(9, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1112, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Dot, new Point(10, 4)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1193, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Slash, new Point(11, 4)),
            FillColorSizeRate = 1,
        });
        // Right Shift is given grid column 13, and no entry in this row uses column 12. It is 136
        // pixels wide, from 1273 to 1409, just before Up at 1415.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1273, 395),
            Size = new Size(136, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.RightShift, new Point(13, 4)),
            FillColorSizeRate = 1,
        });
        // Up takes grid column 14, and row 4 has no entry in column 15. In the next row, Left,
        // Down and Right use columns 13 to 15, with Down at x 1414 directly below Up.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1415, 395),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Up, new Point(14, 4)),
            FillColorSizeRate = 1,
        });

        // In the bottom row, the left modifiers are each 97 pixels wide on a 101 pixel pitch: Ctrl
        // at 286, Win at 387 and Alt at 488. They take grid columns 1 to 3.
        result.Add(new LightElement()
        {
            StartPosition = new Point(286, 476),
            Size = new Size(97, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(387, 476),
            Size = new Size(97, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(488, 476),
            Size = new Size(97, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(3, 5)),
            FillColorSizeRate = 1,
        });
        // The space bar is drawn as three 151-pixel segments at 601, 762 and 923, a pitch of 161.
        // Each segment has its own `LedKeyCode` and grid column: 5, 6 and 7. Column 4 is unused in
        // this row.
        result.Add(new LightElement()
        {
            StartPosition = new Point(601, 476),
            Size = new Size(151, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.SpaceLeft, new Point(5, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(762, 476),
            Size = new Size(151, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(6, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(923, 476),
            Size = new Size(151, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.SpaceRight, new Point(7, 5)),
            FillColorSizeRate = 1,
        });
        // Right Alt jumps to grid column 10 at x 1092, so columns 8 and 9 stay empty after the
        // space segments end at 923 + 151 = 1074. Fn follows in column 11 at 1193, the same 101
        // pitch and 97 width as the left modifiers.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1092, 476),
            Size = new Size(97, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(10, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1193, 476),
            Size = new Size(97, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Fn, new Point(11, 5)),
            FillColorSizeRate = 1,
        });
        // The arrow keys in this row step by 80 pixels: 1334, 1414 and 1494. They use grid columns
        // 13 to 15, and column 12 has no entry in this row.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1334, 476),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Left, new Point(13, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1414, 476),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Down, new Point(14, 5)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1494, 476),
            Size = new Size(78 * 1, 78 * 1),
            Context = new LightKeyCode(LedKeyCode.Right, new Point(15, 5)),
            FillColorSizeRate = 1,
        });

        // The left side strip uses grid column 0 and is drawn at x = 60, outside the key area that
        // starts at 286. Each light is a 30 by 50 rectangle, and the y value grows by exactly 50
        // (10, 60, 110, and so on). So each light begins where the previous one ends, and the grid
        // row rises by one each time.
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 10),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide1, new Point(0, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 60),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide2, new Point(0, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 110),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide3, new Point(0, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 160),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide4, new Point(0, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 210),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide5, new Point(0, 4)),
            FillColorSizeRate = 1,
        });
        // The sixth light on each side is the only place in the method where `FillColorSizeRate`
        // is 1.5 instead of 1. The matching right-side light uses the same value.
        result.Add(new LightElement()
        {
            StartPosition = new Point(60, 260),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide6, new Point(0, 5)),
            FillColorSizeRate = 1.5,
        });
        // The seventh left light steps out of the column: x drops from 60 to 32 and y is 305
        // rather than 310. Its top therefore sits 5 pixels above the bottom edge of the sixth
        // light, which spans 260 to 310. It takes grid row 6, one more row than the keys use.
        result.Add(new LightElement()
        {
            StartPosition = new Point(32, 305),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.LeftSide7, new Point(0, 6)),
            FillColorSizeRate = 1,
        });
        // The right side strip mirrors the left one at x = 1785 with the same y values and sizes,
        // but in grid column 17. No element in the whole method uses column 16.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 10),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide1, new Point(17, 0)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 60),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide2, new Point(17, 1)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 110),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide3, new Point(17, 2)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 160),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide4, new Point(17, 3)),
            FillColorSizeRate = 1,
        });
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 210),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide5, new Point(17, 4)),
            FillColorSizeRate = 1,
        });
        // The sixth right light uses a fill rate of 1.5, matching the sixth left light at grid row
        // 5.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1785, 260),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide6, new Point(17, 5)),
            FillColorSizeRate = 1.5,
        });
        // The seventh right light moves 32 pixels outward, from 1785 to 1817, at the same y of 305
        // as its left counterpart. It closes the list in grid row 6 of column 17.
        result.Add(new LightElement()
        {
            StartPosition = new Point(1817, 305),
            Size = new Size(30, 50),
            Context = new LightKeyCode(LedKeyCode.RightSide7, new Point(17, 6)),
            FillColorSizeRate = 1,
        });
    }
}
