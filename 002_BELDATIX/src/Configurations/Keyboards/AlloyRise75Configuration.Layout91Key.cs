/*
 * Builds the key preview for one keyboard layout by adding one element per key to a collection the
 * caller passes in. Keys go in row by row, left to right, eighty-four in all. Each element pairs
 * two number pairs with a key assignment made from a key code, two flags, a legend string and an
 * optional icon resource path. The country code is used only in calls to
 * KeyboardSymbolHelper.GetKeyCodeSymbolName, so only the keys built through it change with region.
 * Nothing is cleared first, so a second call on the same collection adds every key again; each Add
 * raises an ObservableCollection change notification.
 */
#nullable enable

using BELDATIX.Commons;
using BELDATIX.Controls.Previews.Models;
using Avalonia;
using Avalonia.Media;
using System.Collections.ObjectModel;
using static BELDATIX.Commons.CommonUtils;

namespace BELDATIX.Configurations.Keyboards;

/// <summary>
/// Alloy Rise 75 keyboard preview configuration.
/// </summary>
public partial class AlloyRise75Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
{
    /// <summary>
    /// Row 1: Esc F1 F2 F3 F4 F5 F6 F7 F8 F9 F10 F11 F12 F13.
    /// </summary>
    public void Layout91Key(ref ObservableCollection<KeyElement> result, CommunicationHub.CountryCode countryCode)
    {
        // result must not be null, because this first Add would throw. In the first number pair,
        // the first value grows across a row and the second is shared by the whole row: 45 here,
        // then 154, 235, 315, 395 and 476 below. Every row starts at 286. The second pair is 78 by
        // 78 for ordinary keys.
        result.Add( CreateKeyElement(new(286, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Esc, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(386, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F1, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(467, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F2, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(548, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F3, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(628, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F4, false, false, "", null ), true));
        // F5 opens the second group of four: 628 plus 102 gives 730, while neighbours within a
        // group step only 80 or 81. Esc to F1 makes a similar jump, from 286 to 386.
        result.Add( CreateKeyElement(new(730, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F5, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(810, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F6, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(890, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F7, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(971, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F8, false, false, "", null ), true));
        // F9 opens the third group at 1071, a step of 100 from F8 at 971.
        result.Add( CreateKeyElement(new(1071, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F9, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1152, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F10, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1233, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F11, false, false, "", null ), true));
        // Of the function row, only F12 carries an icon. Each icon is an avares resource path, so
        // it must name an asset that exists in the BELDATIX assembly under exactly this path.
        result.Add( CreateKeyElement(new(1314, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F12, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg" ), true));
        // F13 stands alone after a further step of 101 (1314 to 1415). Every position is a
        // literal, so moving one key means editing each later key on the row; nothing is computed
        // from its neighbours.
        result.Add( CreateKeyElement(new(1415, 45), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F13, false, false, "", null ), true));
        // Row 2: ~ 1 2 3 4 5 6 7 8 9 0 - = YEN BACKSPACE HOME
        result.Add( CreateKeyElement(new(286, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Grave, false, false, "", null ), true));
        // The digit keys are the first here with the second flag set and a non-empty legend, the
        // digit itself. That flag is set only on E1 through E0, Space, Fn and RightShift.
        result.Add( CreateKeyElement(new(367, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E1, false, true, "1", null ), true));
        result.Add( CreateKeyElement(new(448, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E2, false, true, "2", null ), true));
        result.Add( CreateKeyElement(new(529, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E3, false, true, "3", null ), true));
        result.Add( CreateKeyElement(new(610, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E4, false, true, "4", null ), true));
        result.Add( CreateKeyElement(new(690, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E5, false, true, "5", null ), true));
        result.Add( CreateKeyElement(new(770, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E6, false, true, "6", null ), true));
        result.Add( CreateKeyElement(new(851, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E7, false, true, "7", null ), true));
        result.Add( CreateKeyElement(new(932, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E8, false, true, "8", null ), true));
        result.Add( CreateKeyElement(new(1012, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E9, false, true, "9", null ), true));
        result.Add( CreateKeyElement(new(1092, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E0, false, true, "0", null ), true));
        result.Add( CreateKeyElement(new(1173, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Minus, false, false, "", null ), true));
        // Equal is the first key whose assignment takes a symbol name from
        // KeyboardSymbolHelper.GetKeyCodeSymbolName. This longer form puts the name between the
        // key code and the flags. Minus, beside it, uses the shorter form and so gets no country
        // symbol. The keys built this way are Equal, Yen, Leftbrace, Rightbrace, NonUsHash, Ro and
        // Katakanahiragana.
        result.Add( CreateKeyElement(new(1253, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Equal, countryCode), false, false, "", null ), true));
        // Yen sits between Equal and Backspace at the normal 78 width, which gives row 2 sixteen
        // keys against fourteen on the function row. Its symbol name is resolved for the country
        // in the same way as Equal's.
        result.Add( CreateKeyElement(new(1333, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Yen, countryCode), false, false, "", null ), true));
        // Backspace is the only key given false as the last CreateKeyElement argument; every other
        // call passes true. Its legend is DEL, and it keeps the normal 78 width.
        result.Add( CreateKeyElement(new(1414, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Backspace, false, false, "DEL", null), false));
        // Home steps 100 from Backspace (1414 to 1514) into the right-hand column that PageUp and
        // PageDown also occupy. Its legend string is END.
        result.Add( CreateKeyElement(new(1514, 154), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Home, false, false, "END", null ), true));
        // Row 3: TAB Q W E R T Y U I O P [ ] ENTER PAGE_UP
        result.Add( CreateKeyElement(new(286, 235), new(117, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Tab, false, false, "", null ), true));
        // Tab widens to 117, and Q starts at 408, which is 286 plus 117 plus a gap of 5. This
        // shifts the letter row right of the digits above it.
        result.Add( CreateKeyElement(new(408, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Q, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(488, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.W, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(569, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.E, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(649, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.R, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(729, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.T, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(809, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Y, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(890, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.U, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(971, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.I, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1052, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.O, false, false, "", null ), true));
        // P, Leftbrace and Rightbrace carry the three brightness icon paths of this row. On the
        // brace keys the path follows the country symbol name, because the icon is the last
        // argument in either form.
        result.Add( CreateKeyElement(new(1132, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.P, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-auto-fn-layer.svg" ), true));
        result.Add( CreateKeyElement(new(1213, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Leftbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg" ), true));
        result.Add( CreateKeyElement(new(1294, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Rightbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg" ), true));
        // Enter is 116 wide and 157 tall, so from 235 it reaches 392, past the 315 where row 4
        // begins. It is the only key taller than 78, and row 4 adds no key of its own in its
        // place.
        result.Add( CreateKeyElement(new(1374, 235), new(116, 157), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Enter, false, false, "", null ), true));
        // PageUp's legend is INS. With Home (END) above it and PageDown (PRNT) below, the
        // right-hand column passes legends that differ from the names of their key codes.
        result.Add( CreateKeyElement(new(1514, 235), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Pageup, false, false, "INS", null ), true));
        // Row 4: CAPS A S D F G H J K L ; ' # PAGE_DOWN
        result.Add( CreateKeyElement(new(286, 315), new(136, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Capslock, false, false, "", null ), true));
        // Caps Lock widens to 136, and A starts at 428 after a gap of 6 (286 plus 136 is 422).
        result.Add( CreateKeyElement(new(428, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.A, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(508, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.S, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(588, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.D, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(669, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.F, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(750, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.G, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(830, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.H, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(911, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.J, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(991, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.K, false, false, "", null ), true));
        // L, Semicolon and Apostrophe carry the three media icon paths of this row, all through
        // the short form without a country symbol.
        result.Add( CreateKeyElement(new(1072, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.L, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg" ), true));
        result.Add( CreateKeyElement(new(1152, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Semicolon, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg" ), true));
        result.Add( CreateKeyElement(new(1233, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Apostrophe, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg" ), true));
        // NonUsHash takes its symbol name from the country code, like the other region-dependent
        // keys.
        result.Add( CreateKeyElement(new(1313, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.NonUsHash, countryCode), false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1515, 315), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Pagedown, false, false, "PRNT", null ), true));
        // Row 5: LSHIFT Z X C V B N M , . / RO RSHIFT UP
        result.Add( CreateKeyElement(new(286, 395), new(158, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Leftshift, false, false, "", null ), true));
        // Left Shift widens to 158, and Z starts at 447, which is 286 plus 158 plus a gap of 3.
        result.Add( CreateKeyElement(new(447, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Z, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(527, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.X, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(608, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.C, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(689, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.V, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(769, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.B, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(850, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.N, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(930, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.M, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1011, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Comma, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1092, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Dot, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1173, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Slash, false, false, "", null ), true));
        // Ro takes its symbol name from the country code, so its visible symbol can change with
        // region.
        result.Add( CreateKeyElement(new(1253, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Ro, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Ro, countryCode), false, false, "", null ), true));
        // Right Shift keeps a single 78 width here and takes the profile icon. It is one of the
        // keys with the second flag set, though its legend stays empty.
        result.Add( CreateKeyElement(new(1333, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg" ), true));
        // Up at 1414 shares its first value with Backspace above it and with Down in the last row,
        // so the arrow cluster lines up on that column.
        result.Add( CreateKeyElement(new(1414, 395), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Up, false, false, "", null ), true));
        // Row 6: LCTRL LSYSTEM LALT MUHENKAN SPACE HENKAN KATAKANA_HIRAGANA FN LEFT DOWN RIGHT
        result.Add( CreateKeyElement(new(286, 476), new(97, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Leftctrl, false, false, "", null ), true));
        // Ctrl, Meta and Alt each take width 97 and step 101 apart (286, 387, 488). Noconvert then
        // begins at 588, which is 488 plus 97 plus 3.
        result.Add( CreateKeyElement(new(387, 476), new(97, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Leftmeta, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(488, 476), new(97, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Leftalt, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(588, 476), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Noconvert, false, false, "", null ), true));
        // Space spans 339 from 668, ending at 1007, and Convert resumes at 1012. SPACE is one of
        // the few non-empty legends in the layout.
        result.Add( CreateKeyElement(new(668, 476), new(339, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Space, false, true, "SPACE", null ), true));
        result.Add( CreateKeyElement(new(1012, 476), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Convert, false, false, "", null ), true));
        // Katakanahiragana is widened to 97 and takes its symbol name from the country code.
        result.Add( CreateKeyElement(new(1092, 476), new(97, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Katakanahiragana, KeyboardSymbolHelper.GetKeyCodeSymbolName( CommunicationHub.KeyboardKeyCode.Katakanahiragana, countryCode), false, false, "", null ), true));
        // Fn is the only key with both flags true, and its legend is FN. It ends at 1290 (1193
        // plus 97), and Left begins at 1334, leaving a wider gap before the arrow keys.
        result.Add( CreateKeyElement(new(1193, 476), new(97, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Fn, true, true, "FN", null ), true));
        result.Add( CreateKeyElement(new(1334, 476), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Left, false, false, "", null ), true));
        result.Add( CreateKeyElement(new(1414, 476), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Down, false, false, "", null ), true));
        // Right at 1494 is the last element added. The bottom arrow keys step 80 (1334, 1414,
        // 1494), with Down under Up at 1414.
        result.Add( CreateKeyElement(new(1494, 476), new(78, 78), CreateKeyAssignment( CommunicationHub.KeyboardKeyCode.Right, false, false, "", null ), true));
    }
}
