/*
 * Describes one keyboard model for the app's preview screens. It picks per-country layout images,
 * builds the list of lit regions and the list of remappable keys, and reports which lighting
 * effects and key action types the model offers. Both layout builders take the same country code
 * and run it through the private Is104Key and Is105Key checks, plus direct tests for KEY_108_JP,
 * to choose between regional key shapes in the rows that differ. The class has no fields, so its
 * methods share no state and can be called in any order, and each list method returns a freshly
 * built collection. The two layouts use separate coordinate scales: lit regions use 55 by 58 keys
 * on a surface reaching X 2370, while remappable keys use 43 by 43 keys on one reaching about X
 * 1100.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Media.Imaging;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using common = global::Common;

namespace BELDATIX.Configurations.Keyboards
{
    /// <summary>
    /// The Alloy Rise keyboard configuration.
    /// </summary>
    public class AlloyRiseConfiguration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
    {
        /// <inheritdoc/>
        public bool EnableBlurKeys => false;

        /// <inheritdoc/>
        public Bitmap? GetLightLayoutImage(CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor)
        {
            // Maps each listed country code to its own lighting image asset. The asset names are
            // typed out per arm and do not simply repeat the enum suffix (KEY_105_SWISS loads
            // LIGHT_105_SW), so adding a country means adding an arm here and checking the file
            // name by hand. A country code that matches no arm falls to the discard arm and gets
            // the US 104 image. The skuColor argument plays no part in the choice made here.
            Uri? imageUri = countryCode switch
            {
                CommunicationHub.CountryCode.KEY_104_AE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_AR.png"),
                CommunicationHub.CountryCode.KEY_104_KR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_KR.png"),
                CommunicationHub.CountryCode.KEY_104_RU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_RU.png"),
                CommunicationHub.CountryCode.KEY_104_TH => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_TH.png"),
                CommunicationHub.CountryCode.KEY_104_TW => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_TW.png"),
                CommunicationHub.CountryCode.KEY_104_US => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_US.png"),
                CommunicationHub.CountryCode.KEY_105_DE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_DE.png"),
                CommunicationHub.CountryCode.KEY_105_ES => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_ES.png"),
                CommunicationHub.CountryCode.KEY_105_FR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_FR.png"),
                CommunicationHub.CountryCode.KEY_105_LA => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_LA.png"),
                CommunicationHub.CountryCode.KEY_105_NO => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_NO.png"),
                CommunicationHub.CountryCode.KEY_105_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_SW.png"),
                CommunicationHub.CountryCode.KEY_105_TU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_TU.png"),
                CommunicationHub.CountryCode.KEY_105_UK => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_105_UK.png"),
                CommunicationHub.CountryCode.KEY_106_BR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_106_BR.png"),
                CommunicationHub.CountryCode.KEY_108_JP => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_108_JP.png"),
                _ => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/LIGHT_104_US.png"),
            };

            // Loading is handed to the GetBitmap extension on Uri, and whatever that call returns
            // is passed back to the caller unchanged.
            if (imageUri != null)
            {
                return imageUri.GetBitmap();
            }
            return null;
        }

        /// <inheritdoc/>
        public ObservableCollection<LightElement> GetLightKeyLayout(CommunicationHub.CountryCode countryCode)
        {
            // A new collection is built on every call, so a caller may add, remove or reorder
            // elements without affecting later calls. Elements are appended row by row from the
            // function row down, and the side bars come last. Some regional branches add one
            // element for one country and two for another, so an element's index depends on the
            // country code. For example, KEY_108_JP adds K14 before Backspace in the number row,
            // where every other code adds only Backspace.
            ObservableCollection<LightElement> lightElements = new ObservableCollection<LightElement>();

            // Functions
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(298, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.ESC, new Point(1, 0))
            });
            // Each lit region pairs a top-left StartPosition and a Size with a LightKeyCode that
            // holds the LED code and a second point. In that point, X runs from 1 to 22 across the
            // key area, and 0 and 23 are used only by the side bars. Y is the row: 0 here, then 1
            // to 5 for the number, QWER, ASDF, ZXCV and bottom rows. Column 2 is skipped in this
            // row, so F1 takes column 3 after ESC at column 1.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(458, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F1, new Point(3, 0))
            });
            // Function keys in a group sit about 80 to 81 units apart (458, 539, 619, 700), and
            // all are 55 by 58.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(539, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F2, new Point(4, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(619, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F3, new Point(5, 0))
            });
            // F4 at X 700 ends the first group. The next group starts 121 units later at 821, and
            // F5 takes column 8, which leaves column 7 unused in this row.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(700, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F4, new Point(6, 0))
            });
            // F5 to F8 take columns 8 to 11 with the same 80-unit pitch as the first group.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(821, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F5, new Point(8, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(901, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F6, new Point(9, 0))
            });
            // F7 at column 10 keeps the sequence without gaps inside the group.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(982, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F7, new Point(10, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1062, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F8, new Point(11, 0))
            });
            // F9 takes column 12 directly after F8 at 11. Unlike the F4 to F5 step, no column is
            // skipped here, even though the X gap (1062 to 1183) is the same 121 units.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1183, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F9, new Point(12, 0))
            });
            // F10 to F12 continue at columns 13 to 15, so F12 shares column 15 with Backspace,
            // Backslash or Enter, Right Shift and Right Ctrl below.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1264, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F10, new Point(13, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1345, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F11, new Point(14, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1425, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F12, new Point(15, 0))
            });
            // Print, Scroll and Pause take columns 16 to 18, the same columns as
            // Insert/Home/PageUp and Delete/End/PageDn in the rows below, at almost the same X
            // positions (1535 here, 1536 below). The LED code named Print sits in the same slot as
            // the Sysrq key in GetKeyLayout.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1535, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Print, new Point(16, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1615, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Scroll, new Point(17, 0))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1696, 52),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Pause, new Point(18, 0))
            });
            // The three media regions are the only function-row entries sized 64 by 64 rather than
            // 55 by 58. They fill columns 19 to 21 above the numeric pad, and the key layout built
            // by GetKeyLayout has no matching media keys.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1801, 52),
                Size = new Size(64, 64),
                Context = new LightKeyCode(common.LedKeyCode.MediaPrevTrack, new Point(19, 0))
            });
            // Play/pause takes column 20 at X 1881, 80 units after the previous media region.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1881, 52),
                Size = new Size(64, 64),
                Context = new LightKeyCode(common.LedKeyCode.MediaPlayOrPause, new Point(20, 0))
            });
            // The next-track region at column 21 ends the function row. Column 22 has no entry in
            // this row.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1963, 52),
                Size = new Size(64, 64),
                Context = new LightKeyCode(common.LedKeyCode.MediaNextTrack, new Point(21, 0))
            });

            // Number section
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(298, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Tilde, new Point(1, 1))
            });
            // The number row starts at Y 160. Unlike the function row, it uses every column from 1
            // to 13 without gaps, with a pitch of about 80 units (298, 379, 459, 540). The LED
            // code named Tilde, added just above, sits in the slot the Grave key uses in
            // GetKeyLayout.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(379, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit1, new Point(2, 1))
            });
            // The digit regions step one column each, so Digit2 is column 3 and Digit0 ends up at
            // column 11.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(459, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit2, new Point(3, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(540, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit3, new Point(4, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(620, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit4, new Point(5, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(701, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit5, new Point(6, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(781, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit6, new Point(7, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(862, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit7, new Point(8, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(942, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit8, new Point(9, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1023, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit9, new Point(10, 1))
            });
            // Digit0 at column 11 is followed by Minus at 12 and the LED code named Plus at 13.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1103, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Digit0, new Point(11, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1184, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Minus, new Point(12, 1))
            });
            // The LED code named Plus sits in the slot that GetKeyLayout fills with the Equal key
            // (X 594 there), so region and key line up by position rather than by name.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1265, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Plus, new Point(13, 1))
            });
            // KEY_108_JP splits the backspace slot in two: K14 takes column 14 and a 55-wide
            // Backspace follows at X 1423, ending at 1478. Every other code, listed or not, gets a
            // single 131-wide Backspace from X 1346 to 1477, so the row's right edge is nearly the
            // same either way. Backspace keeps column 15 in both branches, which keeps its grid
            // point independent of the country.
            if (countryCode == CommunicationHub.CountryCode.KEY_108_JP)
            {
                // K14 occupies the same slot as the Yen key that GetKeyLayout adds for KEY_108_JP.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1346, 160),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K14, new Point(14, 1))
                });
                // This Backspace starts at 1423, 77 units after K14, which is slightly less than
                // the usual 80-unit pitch.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1423, 160),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.Backspace, new Point(15, 1))
                });
            }
            else
            {
                // Column 14 stays empty in this branch, because the wide key covers the area K14
                // would use.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1346, 160),
                    Size = new Size(131, 58),
                    Context = new LightKeyCode(common.LedKeyCode.Backspace, new Point(15, 1))
                });
            }
            // Insert, Home and PageUp form the navigation block at columns 16 to 18. NumLock then
            // starts the numeric pad at column 19, X 1806.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1536, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Insert, new Point(16, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1616, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Home, new Point(17, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1697, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.PageUp, new Point(18, 1))
            });
            // The numeric pad keys step about 80 to 81 units (1806, 1887, 1968, 2048) across
            // columns 19 to 22.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1806, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.NumLock, new Point(19, 1))
            });
            // NumDivide and NumMultiply take columns 20 and 21, the same columns as Num8 and Num9
            // below.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1887, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.NumDivide, new Point(20, 1))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1968, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.NumMultiply, new Point(21, 1))
            });
            // NumMinus is the only number-row key at column 22, the right-most key column. Below
            // it, column 22 holds NumPlus and NumEnter, and each is tall enough to span two rows.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2048, 160),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.NumMinus, new Point(22, 1))
            });

            // QWER section
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(298, 239),
                Size = new Size(92, 58),
                Context = new LightKeyCode(common.LedKeyCode.Tab, new Point(1, 2))
            });
            // Tab is 92 wide, so Q starts at X 419 and takes column 3. Column 2 is left unused in
            // this row, as it is in the ASDF row after Caps Lock.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(419, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Q, new Point(3, 2))
            });
            // Letter keys step about 80 units, with small jitter in the X values (498, 580, 660),
            // and each advances one column.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(498, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.W, new Point(4, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(580, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.E, new Point(5, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(660, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.R, new Point(6, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(741, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.T, new Point(7, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(821, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Y, new Point(8, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(902, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.U, new Point(9, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(982, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.I, new Point(10, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1063, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.O, new Point(11, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1143, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.P, new Point(12, 2))
            });
            // BracketOpen and BracketClose take columns 13 and 14, so in this row column 14 is
            // always filled, whatever the country.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1224, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.BracketOpen, new Point(13, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1304, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.BracketClose, new Point(14, 2))
            });

            // Only the six KEY_104 codes take the first branch, which adds a 92-wide Backslash at
            // column 15 ending at X 1477. Every other code, including KEY_106_BR, KEY_108_JP and
            // any unlisted value, gets an Enter region at the same spot. That region is 136 tall,
            // so from Y 239 it reaches 375 and covers the ASDF row below as well (that row ends at
            // 318 + 58 = 376).
            if (Is104Key(countryCode))
            {
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1385, 239),
                    Size = new Size(92, 58),
                    Context = new LightKeyCode(common.LedKeyCode.Backslash, new Point(15, 2))
                });
            }
            else
            {
                // This is the only lit region given a GeometryPath. The same path string is set on
                // the tall Enter key in GetKeyLayout, so a change to one should be copied to the
                // other to keep the two layouts matching. In this branch Enter keeps grid point
                // (15, 2), the QWER row, while the 104-key Enter added in the ASDF row uses (15,
                // 3).
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1385, 239),
                    Size = new Size(92, 136),
                    Context = new LightKeyCode(common.LedKeyCode.Enter, new Point(15, 2)),
                    GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v23A1.5 1.5 0 0 0 2 26.5h2A4.5 4.5 0 0 1 8.5 31v29a1.5 1.5 0 0 0 1.5 1.5h29a1.5 1.5 0 0 0 1.5-1.5V2z"
                });
            }

            // Delete, End and PageDn reuse columns 16 to 18 one row below Insert, Home and PageUp.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1536, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Delete, new Point(16, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1616, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.End, new Point(17, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1697, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.PageDn, new Point(18, 2))
            });
            // Num7 to Num9 take columns 19 to 21 at the same X positions as NumLock, NumDivide and
            // NumMultiply above.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1806, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num7, new Point(19, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1887, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num8, new Point(20, 2))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1968, 239),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num9, new Point(21, 2))
            });
            // NumPlus is 139 tall from Y 239 and ends at 378, so it covers both the QWER and ASDF
            // rows of column 22. The ASDF row therefore adds nothing at column 22.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2048, 239),
                Size = new Size(55, 139),
                Context = new LightKeyCode(common.LedKeyCode.NumPlus, new Point(22, 2)),
            });

            // ASDF section
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(298, 318),
                Size = new Size(112, 58),
                Context = new LightKeyCode(common.LedKeyCode.Caps, new Point(1, 3))
            });
            // Caps Lock is 112 wide, which pushes A to X 439. The ASDF row has no navigation keys,
            // so after SingleQuote, or the regional key that follows it, the next region is Num4
            // at X 1806.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(439, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.A, new Point(3, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(520, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.S, new Point(4, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(601, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.D, new Point(5, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(680, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.F, new Point(6, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(761, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.G, new Point(7, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(841, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.H, new Point(8, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(921, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.J, new Point(9, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1002, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.K, new Point(10, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1084, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.L, new Point(11, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1164, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Semicolon, new Point(12, 3))
            });
            // SingleQuote at column 13 sits in the slot that GetKeyLayout fills with the
            // Apostrophe key.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1244, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.SingleQuote, new Point(13, 3))
            });
            // For KEY_104 codes the ASDF row ends with a 155-wide Enter at column 15, from X 1324
            // to 1479. Other codes already placed a tall Enter in the QWER row, so this slot
            // instead gets the 55-wide K42 at column 14, from X 1324 to 1379. The space to its
            // right is left to the lower part of that tall Enter.
            if (Is104Key(countryCode))
            {
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1324, 318),
                    Size = new Size(155, 58),
                    Context = new LightKeyCode(common.LedKeyCode.Enter, new Point(15, 3))
                });
            }
            else
            {
                // K42 occupies the same slot as the NonUsHash key in GetKeyLayout.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1324, 318),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K42, new Point(14, 3))
                });
            }

            // Num4 to Num6 take columns 19 to 21 at the same X positions as NumLock and Num7 to
            // Num9 above (1806, 1887, 1968).
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1806, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num4, new Point(19, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1887, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num5, new Point(20, 3))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1968, 318),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num6, new Point(21, 3))
            });

            // ZXCV section
            if (Is104Key(countryCode) || (countryCode == CommunicationHub.CountryCode.KEY_108_JP))
            {
                // KEY_104 codes and KEY_108_JP share one 155-wide Left Shift from X 298 to 453.
                // All remaining codes (the 105 ones, KEY_106_BR and unlisted values) get a 72-wide
                // Left Shift plus K45. The row's next key starts at the same place either way.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(298, 399),
                    Size = new Size(155, 58),
                    Context = new LightKeyCode(common.LedKeyCode.LeftShift, new Point(1, 4))
                });
            }
            else
            {
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(298, 399),
                    Size = new Size(72, 58),
                    Context = new LightKeyCode(common.LedKeyCode.LeftShift, new Point(1, 4))
                });
                // K45 sits at column 2, from X 398 to 453, and is the only entry in column 2
                // outside the number and bottom rows. Its slot matches the NonUsBackslash key in
                // GetKeyLayout.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(398, 399),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K45, new Point(2, 4))
                });
            }
            // Z starts at X 479 and column 3 in both branches, the same column as Q and A above.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(479, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Z, new Point(3, 4))
            });
            // The ZXCV letters keep the 80-unit pitch and one-column steps, running through Slash
            // at column 12.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(560, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.X, new Point(4, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(640, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.C, new Point(5, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(721, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.V, new Point(6, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(800, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.B, new Point(7, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(882, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.N, new Point(8, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(962, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.M, new Point(9, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1043, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Comma, new Point(10, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1123, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Dot, new Point(11, 4))
            });
            // Slash at X 1204 ends at 1259. Whatever follows, in either branch, starts at 1286.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1204, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Slash, new Point(12, 4))
            });
            // KEY_104 and KEY_105 codes end the row with one 192-wide Right Shift, from X 1286 to
            // 1478. KEY_106_BR, KEY_108_JP and unlisted codes instead split that space into K56
            // and a shorter Right Shift. This condition differs from the left-shift one, because
            // KEY_108_JP takes the wide left shift but the split right shift.
            if (Is104Key(countryCode) || Is105Key(countryCode))
            {
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1286, 399),
                    Size = new Size(192, 58),
                    Context = new LightKeyCode(common.LedKeyCode.RightShift, new Point(15, 4))
                });
            }
            else
            {
                // K56 is 55 wide at column 13 and occupies the same slot as the Ro key in
                // GetKeyLayout.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1286, 399),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K56, new Point(13, 4))
                });
                // This Right Shift is 115 wide, from X 1362 to 1477, and keeps column 15. Column
                // 14 is unused in this row in both branches.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1362, 399),
                    Size = new Size(115, 58),
                    Context = new LightKeyCode(common.LedKeyCode.RightShift, new Point(15, 4))
                });
            }
            // Up is the only navigation key in this row. It sits at column 17 under End, in line
            // with Down in the bottom row.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1616, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Up, new Point(17, 4))
            });
            // Num1 to Num3 take columns 19 to 21.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1806, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num1, new Point(19, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1887, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num2, new Point(20, 4))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1968, 399),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num3, new Point(21, 4))
            });
            // NumEnter is 139 tall from Y 399 and ends at 538, so it also covers the bottom row's
            // column 22. The bottom row's numeric pad stops at NumDot in column 21.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2048, 399),
                Size = new Size(55, 139),
                Context = new LightKeyCode(common.LedKeyCode.NumEnter, new Point(22, 4))
            });

            // Bottom section
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(298, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.LeftCtrl, new Point(1, 5))
            });
            // The bottom row uses 72-wide modifiers starting at X 298, 400 and 500, at columns 1,
            // 2 and 3. LeftWin sits in the slot of the Leftmeta key in GetKeyLayout.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(400, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.LeftWin, new Point(2, 5))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(500, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.LeftAlt, new Point(3, 5))
            });
            // KEY_108_JP gets K131 at column 5, a single 314-wide SpaceCenter at column 7 (X 681
            // to 995), K132 at column 10 and a 72-wide K133 at column 11, where other layouts put
            // Right Alt. All other codes split the bar into three space segments followed by Right
            // Alt. Both branches use columns 5, 7, 10 and 11 and end at X 1176, so Fn is placed
            // the same way for every code.
            if (countryCode == CommunicationHub.CountryCode.KEY_108_JP)
            {
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(601, 481),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K131, new Point(5, 5))
                });
                // This is the only region in the key area that sets FillColorSizeRate. The non-JP
                // space segments and all other keys leave it at whatever LightElement provides,
                // while the side bars set it explicitly.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(681, 481),
                    Size = new Size(314, 58),
                    Context = new LightKeyCode(common.LedKeyCode.SpaceCenter, new Point(7, 5)),
                    FillColorSizeRate = 1,
                });
                // K132 runs from X 1021 to 1076. Together with K131 and K133, it matches the
                // Noconvert, Convert and Katakanahiragana keys in GetKeyLayout.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1021, 481),
                    Size = new Size(55, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K132, new Point(10, 5))
                });
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1104, 481),
                    Size = new Size(72, 58),
                    Context = new LightKeyCode(common.LedKeyCode.K133, new Point(11, 5))
                });
            }
            else
            {
                // The three segments are each 151 wide and start at X 601, 762 and 923, so a
                // 10-unit gap separates them (601 + 151 = 752, next at 762).
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(601, 481),
                    Size = new Size(151, 58),
                    Context = new LightKeyCode(common.LedKeyCode.SpaceLeft, new Point(5, 5))
                });
                // SpaceCenter uses the same LED code and column 7 as the single JP space bar, so
                // only the left and right segments exist just for non-JP codes.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(762, 481),
                    Size = new Size(151, 58),
                    Context = new LightKeyCode(common.LedKeyCode.SpaceCenter, new Point(7, 5))
                });
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(923, 481),
                    Size = new Size(151, 58),
                    Context = new LightKeyCode(common.LedKeyCode.SpaceRight, new Point(10, 5))
                });
                // Right Alt takes column 11 from X 1104, the same slot K133 uses for KEY_108_JP.
                lightElements.Add(new LightElement()
                {
                    StartPosition = new Point(1104, 481),
                    Size = new Size(72, 58),
                    Context = new LightKeyCode(common.LedKeyCode.RightAlt, new Point(11, 5))
                });
            }
            // Fn, App and Right Ctrl follow at columns 12, 14 and 15, skipping column 13. These
            // positions are the same for every country code.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1205, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.Fn, new Point(12, 5))
            });
            // App sits in the slot that GetKeyLayout fills with the Compose key.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1305, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.App, new Point(14, 5))
            });
            // Right Ctrl ends at X 1478, in line with the right edge of Backspace, Enter and Right
            // Shift above.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1406, 481),
                Size = new Size(72, 58),
                Context = new LightKeyCode(common.LedKeyCode.RightCtrl, new Point(15, 5))
            });
            // Left, Down and Right reuse columns 16 to 18, at X 1536, 1616 and 1697, directly
            // below the Delete, End and PageDn columns.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1536, 481),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Left, new Point(16, 5))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1616, 481),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Down, new Point(17, 5))
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1697, 481),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.Right, new Point(18, 5))
            });
            // Num0 is 132 wide from X 1807 and ends at 1939, so it covers the Num1 and Num2
            // columns above. It is given column 20, not 19, and no region in this row uses column
            // 19 or 22.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1807, 481),
                Size = new Size(132, 58),
                Context = new LightKeyCode(common.LedKeyCode.Num0, new Point(20, 5))
            });
            // NumDot at column 21 is the last key-area region. After it come only the side bars.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(1967, 481),
                Size = new Size(55, 58),
                Context = new LightKeyCode(common.LedKeyCode.NumDot, new Point(21, 5))
            });

            // Side light bars
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 10),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide1, new Point(0, 0)),
                FillColorSizeRate = 1,
            });
            // The side bars on each side are stacked 50 units apart from Y 10 and are 30 by 50
            // each. They take column 0 on the left and 23 on the right, with rows 0 to 6, so their
            // row 6 is one that no key uses.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 60),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide2, new Point(0, 1)),
                FillColorSizeRate = 1,
            });
            // The bar rows follow the stacking order, so LeftSide3 at Y 110 is row 2.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 110),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide3, new Point(0, 2)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 160),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide4, new Point(0, 3)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 210),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide5, new Point(0, 4)),
                FillColorSizeRate = 1,
            });
            // The sixth bar on each side uses a FillColorSizeRate of 1.5, while the other bars use
            // 1.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(60, 260),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide6, new Point(0, 5)),
                FillColorSizeRate = 1.5,
            });
            // The seventh bar is 60 wide. On the left it starts at X 30, so its right edge stays
            // at 90 like the bars above it.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(30, 310),
                Size = new Size(60, 50),
                Context = new LightKeyCode(common.LedKeyCode.LeftSide7, new Point(0, 6)),
                FillColorSizeRate = 1,
            });
            // The right bars mirror the left ones in Y, row and rate, at X 2310 and column 23.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 10),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide1, new Point(23, 0)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 60),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide2, new Point(23, 1)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 110),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide3, new Point(23, 2)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 160),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide4, new Point(23, 3)),
                FillColorSizeRate = 1,
            });
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 210),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide5, new Point(23, 4)),
                FillColorSizeRate = 1,
            });
            // RightSide6 repeats the 1.5 rate of LeftSide6.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 260),
                Size = new Size(30, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide6, new Point(23, 5)),
                FillColorSizeRate = 1.5,
            });
            // On the right the seventh bar also starts at X 2310, so its extra width extends
            // outward to 2370, the far edge of the light layout.
            lightElements.Add(new LightElement()
            {
                StartPosition = new Point(2310, 310),
                Size = new Size(60, 50),
                Context = new LightKeyCode(common.LedKeyCode.RightSide7, new Point(23, 6)),
                FillColorSizeRate = 1,
            });

            // The collection is returned in the order the elements were added. Nothing after the
            // Add calls sorts or filters it.
            return lightElements;
        }

        /// <inheritdoc/>
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            // Returns a new collection each call that lists the nine software lighting effects
            // offered for this model, in the order written. A caller that changes the list does
            // not affect later calls.
            return new ObservableCollection<EffectType>
                {
                    EffectType.Off,
                    EffectType.Solid,
                    EffectType.Breathing,
                    EffectType.SpecificBreathing,
                    EffectType.Wave,
                    EffectType.Tide,
                    EffectType.GMResponsive,
                    EffectType.Heartbeat,
                    EffectType.Ripple,
                };
        }

        /// <inheritdoc/>
        public ObservableCollection<KeyElement> GetKeyLayout(CommunicationHub.CountryCode countryCode)
        {
            // Each remappable key is built by CommonUtils.CreateKeyElement from a top-left point,
            // a size and a key assignment made by CommonUtils.CreateKeyAssignment. Rows sit at Y
            // 28, 93, 140, 187, 234 and 282 with 43 by 43 keys. The regional branches use the same
            // Is104Key, Is105Key and KEY_108_JP tests as GetLightKeyLayout, so each regional key
            // here fills the slot of a regional lit region there.
            ObservableCollection<KeyElement> keyElements = new ObservableCollection<KeyElement>();

            // Functions
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Esc)));
            // Unlike the light layout, this row has no media keys, and it ends after Pause at X
            // 850. Keys step 48 units within a group of four (119, 167, 215, 263) and jump 70
            // units between groups (263 to 333).
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(119, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F1)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(167, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F2)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(215, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F3)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(263, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F4)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(333, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F5)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(381, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F6)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(429, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F7)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(477, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F8)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(547, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F9)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(595, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F10)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(643, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F11)));
            // F12 is the only function key given an iconPath. It uses the overload with named
            // keyCode and iconPath arguments and leaves the other assignment options at their
            // defaults.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(691, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(keyCode: CommunicationHub.KeyboardKeyCode.F12, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg")));
            // Sysrq, Scrolllock and Pause are the key-layout counterparts of the Print, Scroll and
            // Pause lit regions. Their X positions (754, 802, 850) are the same columns as the
            // Insert, Delete and arrow keys below.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(754, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Sysrq)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(802, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Scrolllock)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(850, 28), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Pause)));

            // Number section
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Grave)));
            // The digit keys E1 to E0 pass false and true positionally, plus an fnLayerName
            // holding the digit as text, "1" through "0". Grave, Minus and Equal in the same row
            // use the plain overloads.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(74, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E1, false, true, fnLayerName: "1")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(121, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E2, false, true, fnLayerName: "2")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(168, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E3, false, true, fnLayerName: "3")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(215, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E4, false, true, fnLayerName: "4")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(263, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E5, false, true, fnLayerName: "5")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(311, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E6, false, true, fnLayerName: "6")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(358, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E7, false, true, fnLayerName: "7")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(405, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E8, false, true, fnLayerName: "8")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(452, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E9, false, true, fnLayerName: "9")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(500, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E0, false, true, fnLayerName: "0")));
            // The number row keeps a pitch of 47 to 48 units, so Minus lands at X 547 and Equal at
            // 594.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(547, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Minus)));
            // Equal is the first key whose name comes from
            // KeyboardSymbolHelper.GetKeyCodeSymbolName with the current country code, which lets
            // the helper supply a region-dependent label. The same pattern is used below for Yen,
            // the brace keys, NonUsHash, NonUsBackslash, Ro and Katakanahiragana.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(594, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Equal, countryCode))));
            // KEY_108_JP gets a Yen key at X 642 and a 43-wide Backspace at X 691, ending at 734.
            // Other codes get one 92-wide Backspace from X 642, which also ends at 734. Yen fills
            // the slot that K14 takes in the light layout.
            if (countryCode == CommunicationHub.CountryCode.KEY_108_JP)
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(642, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Yen, countryCode))));
                // This Backspace is the only CreateKeyElement call that passes a fourth argument,
                // false. Every other key uses the three-argument form.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(691, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backspace), false));
            }
            else
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(642, 93), new Size(92, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backspace)));
            }
            // Insert, Home and Pageup start the navigation block at X 754, 20 units after the
            // right edge of Backspace at 734.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(754, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Insert)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(802, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Home)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(850, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Pageup)));
            // The numeric pad starts at X 916 with a pitch of 46 to 48 units (916, 962, 1010,
            // 1057).
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(916, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Numlock)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(962, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpslash)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1010, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpasterisk)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1057, 93), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpminus)));

            // QWER section
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 140), new Size(67, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Tab)));
            // Tab is 67 wide from X 27, so Q starts at X 98, 4 units after Tab's right edge at 94.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(98, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Q)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(145, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.W)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(192, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.E)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(239, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.R)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(287, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.T)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(334, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Y)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(381, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.U)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(428, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.I)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(476, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.O)));
            // P, Leftbrace and Rightbrace carry fn-layer icon paths. The brace keys also take a
            // country-dependent symbol name, passed positionally before the named iconPath.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(523, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.P, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-auto-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(569, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Leftbrace, countryCode), iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg")));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(618, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Rightbrace, countryCode), iconPath: "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg")));
            // KEY_104 codes get a 68-wide Backslash from X 666 to 734. Other codes get an Enter
            // key 68 by 90 at the same point, which reaches from Y 140 to 230 and so also covers
            // the ASDF row (187 + 43 = 230).
            if (Is104Key(countryCode))
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(666, 140), new Size(68, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Backslash)));
            }
            else
            {
                // The element is built first, and its GeometryPath is assigned on the returned
                // KeyElement because this CreateKeyElement call takes no path. The string is the
                // same one used on the tall Enter lit region.
                KeyElement keyElement = CommonUtils.CreateKeyElement(new Point(666, 140), new Size(68, 90), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Enter));
                keyElement.GeometryPath = "M40.5 2A1.5 1.5 0 0 0 39 .5H2A1.5 1.5 0 0 0 .5 2v23A1.5 1.5 0 0 0 2 26.5h2A4.5 4.5 0 0 1 8.5 31v29a1.5 1.5 0 0 0 1.5 1.5h29a1.5 1.5 0 0 0 1.5-1.5V2z";
                keyElements.Add(keyElement);
            }

            // Delete, End and Pagedown reuse X 754, 802 and 850, one row below Insert, Home and
            // Pageup.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(754, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Delete)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(802, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.End)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(850, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Pagedown)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(916, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp7)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(962, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp8)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1010, 140), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp9)));
            // Kpplus is 90 tall from Y 140 and ends at 230, so it covers the Kp4 to Kp6 row as
            // well. That row has no key at X 1057.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1057, 140), new Size(43, 90), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpplus)));

            // ASDF section
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 187), new Size(79, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Capslock)));
            // Capslock is 79 wide, so A starts at X 110. After Apostrophe, or the regional key
            // after it, the row jumps to Kp4 at X 916, with no navigation keys in between.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(110, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.A)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(157, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.S)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(204, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.D)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(251, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.F)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(299, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.G)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(346, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.H)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(393, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.J)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(440, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.K)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(488, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.L)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(535, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Semicolon)));
            // Apostrophe ends at X 625, leaving the slot from 631 to the country branch that
            // follows.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(582, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Apostrophe)));
            // KEY_104 codes end the row with a 103-wide Enter from X 631 to 734. Others, whose
            // Enter was added in the row above, get a 43-wide NonUsHash at X 631 with a
            // country-dependent label, matching the K42 lit region.
            if (Is104Key(countryCode))
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(631, 187), new Size(103, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Enter)));
            }
            else
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(631, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.NonUsHash, countryCode))));
            }
            // Kp4 to Kp6 reuse the X positions of Numlock and Kp7 to Kp9 above.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(916, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp4)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(962, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp5)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1010, 187), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp6)));

            // ZXCV section
            if (Is104Key(countryCode) || (countryCode == CommunicationHub.CountryCode.KEY_108_JP))
            {
                // KEY_104 codes and KEY_108_JP get a 101-wide Leftshift, from X 27 to 128. Other
                // codes get a shorter Leftshift plus a separate key, which ends the pair at the
                // same place.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 234), new Size(101, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftshift)));
            }
            else
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 234), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftshift)));
                // The 55-wide Leftshift is followed by NonUsBackslash at X 86 with a
                // country-dependent label, ending at 129. This is the K45 slot in the light
                // layout.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(86, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.NonUsBackslash, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.NonUsBackslash, countryCode))));
            }
            // Z starts at X 132 in both branches.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(132, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Z)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(179, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.X)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(226, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.C)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(274, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.V)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(321, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.B)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(369, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.N)));
            // The ZXCV letters keep a 47 to 48 unit pitch through Slash at X 559, which ends at
            // 602.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(416, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.M)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(464, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Comma)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(511, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Dot)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(559, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Slash)));
            // KEY_104 and KEY_105 codes get a 126-wide Rightshift from X 608 to 734. KEY_106_BR,
            // KEY_108_JP and unlisted codes get a 43-wide Ro key at X 608, matching the K56 lit
            // region, and a 79-wide Rightshift from X 655, which also ends at 734. In both
            // branches Rightshift passes false, true and the profile fn-layer icon path.
            if (Is104Key(countryCode) || Is105Key(countryCode))
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(608, 234), new Size(126, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightshift, false, true, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg")));
            }
            else
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(608, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Ro, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Ro, countryCode))));
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(655, 234), new Size(79, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightshift, false, true, iconPath: "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg")));
            }
            // Up sits at X 802, the same column as Home, End and Down.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(802, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Up)));
            // Kp1 to Kp3 reuse the numeric pad columns at X 916, 962 and 1010.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(916, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp1)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(962, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp2)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1010, 234), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp3)));
            // Kpenter is 90 tall from Y 234 to 324, so it covers the bottom row's slot at X 1057.
            // The bottom row's pad stops at Kpdot.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1057, 234), new Size(43, 90), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpenter)));

            // Bottom section
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(27, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftctrl)));
            // The bottom-left modifiers are 55 wide at X 27, 86 and 145. Leftmeta is the
            // key-layout counterpart of the LeftWin lit region.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(86, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftmeta)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(145, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Leftalt)));
            // KEY_108_JP gets Noconvert, a 199-wide Space, Convert and a 58-wide Katakanahiragana.
            // Other codes get one 294-wide Space from X 204 to 498 and Rightalt from X 503 to 558.
            // Both branches end at 558, so Fn starts at X 561 for every code. The light layout
            // splits the non-JP space into three regions, while this layout uses one key.
            if (countryCode == CommunicationHub.CountryCode.KEY_108_JP)
            {
                // Noconvert at X 204 is 43 wide and matches the K131 lit region.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(204, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Noconvert)));
                // Both Space keys pass false, true and fnLayerName "SPACE". This one runs from X
                // 251 to 450.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(251, 282), new Size(199, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Space, false, true, fnLayerName: "SPACE")));
                // Convert at X 453 matches the K132 lit region.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(453, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Convert)));
                // Katakanahiragana runs from X 500 to 558, takes a country-dependent label and
                // matches the K133 lit region.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(500, 282), new Size(58, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Katakanahiragana, KeyboardSymbolHelper.GetKeyCodeSymbolName(CommunicationHub.KeyboardKeyCode.Katakanahiragana, countryCode))));
            }
            else
            {
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(204, 282), new Size(294, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Space, false, true, fnLayerName: "SPACE")));
                // Rightalt takes the same slot that Katakanahiragana uses for KEY_108_JP.
                keyElements.Add(CommonUtils.CreateKeyElement(new Point(503, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightalt)));
            }
            // Fn is the only assignment here whose first boolean argument is true, and it also
            // gets fnLayerName "FN".
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(561, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Fn, true, true, fnLayerName: "FN")));
            // Compose is the counterpart of the App lit region. Fn, Compose and Rightctrl sit at X
            // 561, 620 and 679, 59 units apart, for every country code.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(620, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Compose)));
            // Rightctrl ends at X 734, the shared right edge of the main block in every row.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(679, 282), new Size(55, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Rightctrl)));
            // Left, Down and Right use X 754, 802 and 850, the columns of the navigation block
            // above.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(754, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Left)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(802, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Down)));
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(850, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Right)));
            // Kp0 is 89 wide from X 916 and ends at 1005, so it covers the Kp1 and Kp2 columns
            // (962 + 43 = 1005).
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(916, 282), new Size(89, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kp0)));
            // Kpdot at X 1010 is the last key. No key is added at X 1057 because Kpenter already
            // spans it.
            keyElements.Add(CommonUtils.CreateKeyElement(new Point(1010, 282), new Size(43, 43), CommonUtils.CreateKeyAssignment(CommunicationHub.KeyboardKeyCode.Kpdot)));

            // Keys come back in insertion order. As with the light layout, the index of any key
            // after a regional branch depends on the country code.
            return keyElements;
        }

        /// <inheritdoc/>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            // Returns a new collection of the five key action types this model supports, in the
            // order listed.
            return new ObservableCollection<KeyActionType>
                {
                    KeyActionType.KeysAndButtons,
                    KeyActionType.Macro,
                    KeyActionType.SingleMacro,
                    KeyActionType.Disabled,
                    KeyActionType.Consumer
                };
        }

        /// <summary>
        /// Determines whether the specified country code represents a variant of the 104-key PC keyboard layout language.
        /// </summary>
        /// <remarks>
        /// This method is useful for determining whether a specific 104-key keyboard layout is used in a certain country.
        /// </remarks>
        /// <param name="countryCode">
        /// The <see cref="CommunicationHub.CountryCode"/> to evaluate.
        /// Expected values are listed in CommunicationHub enum.
        /// </param>
        /// <returns>
        /// True if the country uses the 104-key PC keyboard layout language; otherwise, false.
        /// </returns>
        private static bool Is104Key(CommunicationHub.CountryCode countryCode)
        {
            // Only the six KEY_104 codes return true. KEY_106_BR, KEY_108_JP, the KEY_105 codes
            // and any value outside the listed arms return false through the discard arm. So the
            // branches that test only Is104Key treat KEY_106_BR and KEY_108_JP the same as the 105
            // codes; for example, all of them get the tall Enter.
            return countryCode switch
            {
                CommunicationHub.CountryCode.KEY_104_AE => true,
                CommunicationHub.CountryCode.KEY_104_KR => true,
                CommunicationHub.CountryCode.KEY_104_RU => true,
                CommunicationHub.CountryCode.KEY_104_TH => true,
                CommunicationHub.CountryCode.KEY_104_TW => true,
                CommunicationHub.CountryCode.KEY_104_US => true,
                _ => false,
            };
        }

        /// <summary>
        /// Determines whether the specified country code represents a variant of the 105-key keyboard layout language.
        /// </summary>
        /// <remarks>
        /// This method is useful for determining whether a specific 105-key keyboard layout is used in a certain country.
        /// </remarks>
        /// <param name="countryCode">
        /// The <see cref="CommunicationHub.CountryCode"/> to evaluate.
        /// Expected values are listed in the CommunicationHub enum.
        /// </param>
        /// <returns>
        /// True if the country uses the 105-key keyboard layout language; otherwise, false.
        /// </returns>
        private static bool Is105Key(CommunicationHub.CountryCode countryCode)
        {
            // Returns true for the eight KEY_105 codes only. It is used only together with
            // Is104Key in the right-shift branches, where it gives the 105 codes the wide right
            // shift and leaves KEY_106_BR and KEY_108_JP with the split one.
            return countryCode switch
            {
                CommunicationHub.CountryCode.KEY_105_DE => true,
                CommunicationHub.CountryCode.KEY_105_ES => true,
                CommunicationHub.CountryCode.KEY_105_FR => true,
                CommunicationHub.CountryCode.KEY_105_LA => true,
                CommunicationHub.CountryCode.KEY_105_NO => true,
                CommunicationHub.CountryCode.KEY_105_SWISS => true,
                CommunicationHub.CountryCode.KEY_105_TU => true,
                CommunicationHub.CountryCode.KEY_105_UK => true,
                _ => false,
            };
        }

        /// <inheritdoc/>
        public Bitmap? GetKeyLayoutImage(CommunicationHub.CountryCode countryCode, CommunicationHub.SKUColor skuColor)
        {
            // Uses the same country-to-asset mapping as GetLightLayoutImage, but with KEY_ file
            // names instead of LIGHT_ ones, including the SW suffix for KEY_105_SWISS and the US
            // 104 fallback for unmatched codes. When a country is added, both switches need a new
            // arm.
            Uri? imageUri = countryCode switch
            {
                CommunicationHub.CountryCode.KEY_104_AE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_AR.png"),
                CommunicationHub.CountryCode.KEY_104_KR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_KR.png"),
                CommunicationHub.CountryCode.KEY_104_RU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_RU.png"),
                CommunicationHub.CountryCode.KEY_104_TH => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_TH.png"),
                CommunicationHub.CountryCode.KEY_104_TW => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_TW.png"),
                CommunicationHub.CountryCode.KEY_104_US => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_US.png"),
                CommunicationHub.CountryCode.KEY_105_DE => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_DE.png"),
                CommunicationHub.CountryCode.KEY_105_ES => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_ES.png"),
                CommunicationHub.CountryCode.KEY_105_FR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_FR.png"),
                CommunicationHub.CountryCode.KEY_105_LA => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_LA.png"),
                CommunicationHub.CountryCode.KEY_105_NO => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_NO.png"),
                CommunicationHub.CountryCode.KEY_105_SWISS => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_SW.png"),
                CommunicationHub.CountryCode.KEY_105_TU => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_TU.png"),
                CommunicationHub.CountryCode.KEY_105_UK => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_105_UK.png"),
                CommunicationHub.CountryCode.KEY_106_BR => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_106_BR.png"),
                CommunicationHub.CountryCode.KEY_108_JP => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_108_JP.png"),
                _ => new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/KEY_104_US.png"),
            };

            // As in GetLightLayoutImage, the chosen URI goes to the GetBitmap extension and its
            // result is returned unchanged.
            if (imageUri != null)
            {
                return imageUri.GetBitmap();
            }
            return null;
        }

        /// <summary>
        /// Takes no country code and loads the single RGB asset for every call. It passes the
        /// requested height to CommonUtils.DecodeBitmapFromAsset instead of using GetBitmap, so how
        /// that height shapes the decoded image is decided by that helper.
        /// </summary>
        public Bitmap? GetVirtualDemoImage(int height)
        {
            return
                CommonUtils.DecodeBitmapFromAsset(
                    new Uri("avares://BELDATIX.Assets/Keyboards/AlloyRise/RGB.png"),
                    height);
        }
    }
}
