using System.Collections.ObjectModel;
using Avalonia;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Previews.Models;
using LedKeyCode = Common.LedKeyCode;

namespace BELDATIX.Configurations.Keyboards;

public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    /// <summary>
    /// Fills the preview with one LightElement per key light plus seven segments for each side
    /// strip. It only appends, so calling it twice on the same collection adds every element twice.
    /// The ref parameter is never reassigned here; elements go into the caller's existing
    /// collection. Points and sizes share the preview's pixel space. Each Context pairs the key
    /// code with a grid cell, where X is the column and Y is the row.
    /// </summary>
    public void Layout91Light(ref ObservableCollection<LightElement> result)
    {
        // Row 0 holds Esc, F1 to F12 and Insert. The columns run 1 to 14 with none skipped, even
        // though the drawn gaps after Esc, F4, F8 and F12 are wider: Esc to F1 is 100 px, while F1
        // to F2 is 81 px. Grid columns here are ordinal, not derived from the x position.
        result.Add(new LightElement { StartPosition = new Point(286, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_ESC, new Point(1, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(386, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F1, new Point(2, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(467, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F2, new Point(3, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(548, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F3, new Point(4, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(628, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F4, new Point(5, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(730, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F5, new Point(6, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(810, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F6, new Point(7, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(890, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F7, new Point(8, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(971, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F8, new Point(9, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1071, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F9, new Point(10, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1152, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F10, new Point(11, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1233, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F11, new Point(12, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1314, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F12, new Point(13, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1415, 45), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_INS, new Point(14, 0)), FillColorSizeRate = 1});

        // Standard pitch is about 80 to 81 px with 78 px caps, for example 286 + 81 = 367. Row 1
        // is the only row that reaches column 16, with NumLock drawn at x = 1514. This puts its
        // grid column one past the right edge of the other rows, which stop at 15.
        result.Add(new LightElement { StartPosition = new Point(286, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_GRV, new Point(1, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(367, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_1, new Point(2, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(448, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_2, new Point(3, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(529, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_3, new Point(4, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(610, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_4, new Point(5, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(690, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_5, new Point(6, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(770, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_6, new Point(7, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(851, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_7, new Point(8, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(932, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_8, new Point(9, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1012, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_9, new Point(10, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_0, new Point(11, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1173, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_MINUS, new Point(12, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1253, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_EQL, new Point(13, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1333, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_BSPC, new Point(14, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1414, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_PGUP, new Point(15, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1514, 154), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_NLCK, new Point(16, 1)), FillColorSizeRate = 1});

        // Tab is 117 px wide, about one and a half caps. The next key starts at 408 (286 + 117 +
        // 5), so every later x in this row is offset from the row above.
        result.Add(new LightElement { StartPosition = new Point(286, 235), Size = new Size(117, 78), Context = new LightKeyCode(LedKeyCode.KC_TAB, new Point(1, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(408, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_Q, new Point(2, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(488, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_W, new Point(3, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(569, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_E, new Point(4, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(649, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_R, new Point(5, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(729, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_T, new Point(6, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(809, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_Y, new Point(7, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(890, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_U, new Point(8, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(971, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_I, new Point(9, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1052, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_O, new Point(10, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1132, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_P, new Point(11, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1213, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_LBRC, new Point(12, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1294, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_RBRC, new Point(13, 2)), FillColorSizeRate = 1});
        // This light is 157 px tall, spanning rows 2 and 3 (235 + 157 = 392, just above row 4 at
        // 395). It is still registered only at cell (14, 2), so row 3 has no column-14 entry. The
        // light at x = 1374 overlaps the column-13 light of row 3, which ends at 1313 + 78 = 1391.
        result.Add(new LightElement { StartPosition = new Point(1374, 235), Size = new Size(116, 157), Context = new LightKeyCode(LedKeyCode.KC_BSLS, new Point(14, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1514, 235), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_PGDN, new Point(15, 2)), FillColorSizeRate = 1});

        // Caps Lock is 136 px wide. In this row, column 14 is skipped because it is covered by the
        // tall key in row 2, and the next entry jumps to column 15.
        result.Add(new LightElement { StartPosition = new Point(286, 315), Size = new Size(136, 78), Context = new LightKeyCode(LedKeyCode.KC_CAPS, new Point(1, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(428, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_A, new Point(2, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(508, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_S, new Point(3, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(588, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_D, new Point(4, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(669, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_F, new Point(5, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(750, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_G, new Point(6, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(830, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_H, new Point(7, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(911, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_J, new Point(8, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(991, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_K, new Point(9, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1072, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_L, new Point(10, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1152, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_SCLN, new Point(11, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1233, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_QUOT, new Point(12, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1313, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_NUHS, new Point(13, 3)), FillColorSizeRate = 1});
        // This key sits at x = 1515, one pixel off the 1514 used for column 15 in rows 1 and 2.
        // Keep the x values of a column aligned when editing, or the preview will show a jagged
        // column.
        result.Add(new LightElement { StartPosition = new Point(1515, 315), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_P4, new Point(15, 3)), FillColorSizeRate = 1});

        // Left Shift is 158 px, about two caps. Its right edge at 444 leaves a 3 px gap before Z
        // at 447.
        result.Add(new LightElement { StartPosition = new Point(286, 395), Size = new Size(158, 78), Context = new LightKeyCode(LedKeyCode.KC_LSFT, new Point(1, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(447, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_Z, new Point(2, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(527, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_X, new Point(3, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(608, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_C, new Point(4, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(689, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_V, new Point(5, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(769, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_B, new Point(6, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(850, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_N, new Point(7, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(930, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_M, new Point(8, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1011, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_COMM, new Point(9, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_DOT, new Point(10, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1173, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_SLSH, new Point(11, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1253, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_RSFT, new Point(12, 4)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1333, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_UP, new Point(13, 4)), FillColorSizeRate = 1});
        // The last light in this row is column 14 at x = 1414. There is no column-15 entry in row
        // 4.
        result.Add(new LightElement { StartPosition = new Point(1414, 395), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_P1, new Point(14, 4)), FillColorSizeRate = 1});

        // In the bottom row the grid columns are sparse: 5, 7, 8 and 12 are absent. The modifiers
        // are 97 px wide, about one and a quarter caps.
        result.Add(new LightElement { StartPosition = new Point(286, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.KC_LCTL, new Point(1, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(387, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.KC_LWIN, new Point(2, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(488, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.KC_LALT, new Point(3, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(588, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_PSCR, new Point(4, 5)), FillColorSizeRate = 1});
        // The space bar is 336 px, covering 670 to 1006. It is registered at column 6 only, so the
        // cells its width passes over (7 and 8) have no element of their own. Column 5 is skipped
        // before it.
        result.Add(new LightElement { StartPosition = new Point(670, 476), Size = new Size(336, 78), Context = new LightKeyCode(LedKeyCode.KC_SPC, new Point(6, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1012, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_SLCK, new Point(9, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1092, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.KC_RALT, new Point(10, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1193, 476), Size = new Size(97, 78), Context = new LightKeyCode(LedKeyCode.KC_RWIN, new Point(11, 5)), FillColorSizeRate = 1});
        // Column 12 is skipped here. The arrow cluster uses columns 13 to 15 with the usual 80 px
        // pitch (1334, 1414, 1494).
        result.Add(new LightElement { StartPosition = new Point(1334, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_LEFT, new Point(13, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1414, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_DOWN, new Point(14, 5)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1494, 476), Size = new Size(78, 78), Context = new LightKeyCode(LedKeyCode.KC_RGHT, new Point(15, 5)), FillColorSizeRate = 1});

        // Left side strip: seven 30 x 50 segments in grid column 0, rows 0 to 6. They are placed
        // outside the key area at x = 60 and stacked every 50 px (10, 60, ..., 260), so
        // neighbouring segments touch without overlapping. They reuse keypad key codes as
        // identifiers for each segment, so these codes must not also be used by a key light above.
        result.Add(new LightElement { StartPosition = new Point(60, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_NUM_LOCK, new Point(0, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_EQUAL, new Point(0, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_SLASH, new Point(0, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_ASTERISK, new Point(0, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(60, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_MINUS, new Point(0, 4)), FillColorSizeRate = 1});
        // This is the only left segment with FillColorSizeRate 1.5; all others use 1. Its fill is
        // scaled larger than its 30 x 50 box.
        result.Add(new LightElement { StartPosition = new Point(60, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_PLUS, new Point(0, 5)), FillColorSizeRate = 1.5});
        // The last segment breaks the stacking. It moves left 28 px to x = 32 and starts at y =
        // 305, which overlaps the one above by 5 px (260 + 50 = 310). It is still grid row 6.
        result.Add(new LightElement { StartPosition = new Point(32, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_KP_ENTER, new Point(0, 6)), FillColorSizeRate = 1});

        // Right side strip: it mirrors the left one in grid column 17, rows 0 to 6, at x = 1785
        // with the same 50 px vertical step. Its codes are keypad digits in the order 8, 9, 6, 5,
        // 3, 2, 0 from top to bottom. The lookup uses the code paired with the cell, so reordering
        // these lines changes which code each segment answers to.
        result.Add(new LightElement { StartPosition = new Point(1785, 10), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P8, new Point(17, 0)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 60), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P9, new Point(17, 1)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 110), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P6, new Point(17, 2)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 160), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P5, new Point(17, 3)), FillColorSizeRate = 1});
        result.Add(new LightElement { StartPosition = new Point(1785, 210), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P3, new Point(17, 4)), FillColorSizeRate = 1});
        // This matches the left strip's sixth segment, with fill scaled by 1.5.
        result.Add(new LightElement { StartPosition = new Point(1785, 260), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P2, new Point(17, 5)), FillColorSizeRate = 1.5});
        // This is mirrored from the left strip. It moves right 32 px to x = 1817 instead of left,
        // and overlaps the segment above by 5 px.
        result.Add(new LightElement { StartPosition = new Point(1817, 305), Size = new Size(30, 50), Context = new LightKeyCode(LedKeyCode.KC_P0, new Point(17, 6)), FillColorSizeRate = 1});
    }
}
