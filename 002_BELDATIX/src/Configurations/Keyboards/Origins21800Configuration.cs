/*
 * Describes one keyboard model's on-screen layouts for the lighting and key-assignment previews,
 * and picks one of three physical arrangements by CountryCode: codes accepted by Is97Keys,
 * KEY_101_JP alone through Is101Keys, and every other code, which falls into the else branches.
 * GetLightKeyLayout and GetKeyLayout each build a fresh ObservableCollection row by row, top to
 * bottom and left to right, pairing a rectangle on an image with a key identity.
 * GetLightLayoutImage and GetKeyLayoutImage supply the matching background images. The two maps
 * use separate scales: 33×35 light cells against 44×44 key cells. The remaining members return
 * fixed lists or a demo bitmap and keep no state.
 */
using Common;
using CommunicationHub;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Commons;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Common.Messages;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using Avalonia;
using Avalonia.Input;
using Avalonia.Media.Imaging;
using System;
using System.Collections.ObjectModel;

namespace BELDATIX.Configurations.Keyboards
{
    /// <summary>
    /// Holds no mutable state, and each builder method returns newly allocated collections rather
    /// than shared ones, so repeated calls on one instance do not affect each other.
    /// </summary>
    internal class Origins21800Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
    {
        /// <summary>
        /// Fixed at false and getter-only, so it cannot be switched at run time; nothing else in
        /// this class reads it.
        /// </summary>
        public bool EnableBlurKeys { get; } = false;

        #region ILightConfiguration
        public Bitmap? GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Each listed code maps to one PNG. Any code not listed falls to the discard arm and
            // gets the LIGHT_97_US image, so an unlisted code still yields a lookup rather than a
            // SwitchExpressionException.
            return countryCode switch
            {
                CountryCode.KEY_97_US => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_US.png")),
                CountryCode.KEY_97_RU => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_RU.png")),
                CountryCode.KEY_97_KO => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_KO.png")),
                CountryCode.KEY_97_TW => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_TW.png")),
                CountryCode.KEY_97_TH => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_TH.png")),
                CountryCode.KEY_97_AE => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_AR.png")),
                CountryCode.KEY_98_UK => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_UK.png")),
                CountryCode.KEY_98_DE => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_DE.png")),
                CountryCode.KEY_98_NO => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_NO.png")),
                CountryCode.KEY_98_FR => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_FR.png")),
                CountryCode.KEY_98_SWISS => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_SW.png")),
                CountryCode.KEY_98_TU => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_TU.png")),
                CountryCode.KEY_98_ES => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_ES.png")),
                CountryCode.KEY_98_PT => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_98_PT.png")),
                CountryCode.KEY_101_JP => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_101_JP.png")),
                _ => Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/LIGHT_97_US.png")),
            };
        }

        /// <summary>
        /// Builds the lighting map. Each LightElement gets its rectangle on the lighting image from
        /// StartPosition and Size. Its Context holds the LedKeyCode plus a Point whose Y equals the
        /// row index (0 for the top row through 5 for the bottom) and whose X rises from 1 to 19
        /// from left to right. Rows are appended in order, and each row after the first branches on
        /// Is101Keys or Is97Keys, so the element count differs by layout.
        /// </summary>
        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            // A new collection per call, so a caller that edits or re-orders it does not change
            // what the next call returns.
            var layout = new ObservableCollection<LightElement>();
            {
                // Row 0 is shared by every layout and sits at y 25.5. The standard cell is 33 by
                // 35, and every element uses FillColorSizeRate 1.55 except the L-shaped Enter
                // further down, which uses 1.8.
                layout.Add(new LightElement { StartPosition = new Point(30, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.ESC, new Point(1, 0)), FillColorSizeRate = 1.55 });
                // F1 takes X 3, which leaves X 2 unused in this row; the row below does use X 2
                // for Digit1. The horizontal pitch is 47: F1 at 124, plus a 33-wide cell, plus a
                // 14-unit gap, puts F2 at 171.
                layout.Add(new LightElement { StartPosition = new Point(124, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F1, new Point(3, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(171, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F2, new Point(4, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(218, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F3, new Point(5, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(265, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F4, new Point(6, 0)), FillColorSizeRate = 1.55 });
                // The 69-unit step from F4 at 265 to F5 at 334, against the usual 47, opens the
                // visual gap between function-key groups, while the grid X still advances by one,
                // from 6 to 7.
                layout.Add(new LightElement { StartPosition = new Point(334, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F5, new Point(7, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(381, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F6, new Point(8, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(428, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F7, new Point(9, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(475, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F8, new Point(10, 0)), FillColorSizeRate = 1.55 });
                // X 11 is skipped here: F8 takes 10 and F9 takes 12, which matches the wider
                // 70-unit pixel step from 475 to 545.
                layout.Add(new LightElement { StartPosition = new Point(545, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F9, new Point(12, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(592, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F10, new Point(13, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(639, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F11, new Point(14, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(686, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F12, new Point(15, 0)), FillColorSizeRate = 1.55 });
                // The last four cells of row 0, F13 to F16, share x positions 750, 797, 844 and
                // 891 and X values 16 to 19 with the numeric-pad columns below, so the top row
                // ends flush with the pad.
                layout.Add(new LightElement { StartPosition = new Point(750, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F13, new Point(16, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F14, new Point(17, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F15, new Point(18, 0)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(891, 25.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F16, new Point(19, 0)), FillColorSizeRate = 1.55 });
            }

            // Row 1 sits 63 units below row 0 (88.5 against 25.5), a larger step than the 47 used
            // between the lower rows. KEY_101_JP gets a separate K14 cell and a single-width
            // Backspace; every other code gets the wide Backspace in the else branch.
            if (Is101Keys(countryCode))
            {
                layout.Add(new LightElement { StartPosition = new Point(30, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)), FillColorSizeRate = 1.55 });
                // Digit1 starts at 73 in this branch and at 77 in the else branch; the other digit
                // cells use the same positions in both.
                layout.Add(new LightElement { StartPosition = new Point(73, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(124, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(171, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(218, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(265, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(311, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(358, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(405, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(451, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(498, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(545, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(592, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)), FillColorSizeRate = 1.55 });
                // K14 exists only in this branch, at X 14. It occupies the slot that the wide
                // Backspace covers for other codes, so this row holds 19 elements instead of 18.
                layout.Add(new LightElement { StartPosition = new Point(639, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K14, new Point(14, 1)), FillColorSizeRate = 1.55 });
                // Backspace keeps X 15 in both branches; only its pixel rectangle changes. It is
                // 33 wide at 686 here and 80 wide at 639 otherwise, and both end at x 719.
                layout.Add(new LightElement { StartPosition = new Point(686, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(15, 1)), FillColorSizeRate = 1.55 });
                // NumLock, NumDivide, NumMultiply and NumMinus sit on the 750/797/844/891 pad
                // columns with X 16 to 19, identical in both branches.
                layout.Add(new LightElement { StartPosition = new Point(750, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumLock, new Point(16, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumDivide, new Point(17, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumMultiply, new Point(18, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(891, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumMinus, new Point(19, 1)), FillColorSizeRate = 1.55 });
            }
            else
            {
                // The non-JP row 1 has 18 cells and no K14: Tilde, ten digits, Minus, Plus,
                // Backspace and four pad keys.
                layout.Add(new LightElement { StartPosition = new Point(30, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Tilde, new Point(1, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(77, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit1, new Point(2, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(124, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit2, new Point(3, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(171, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit3, new Point(4, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(218, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit4, new Point(5, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(265, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit5, new Point(6, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(311, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit6, new Point(7, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(358, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit7, new Point(8, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(405, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit8, new Point(9, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(451, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit9, new Point(10, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(498, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Digit0, new Point(11, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(545, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Minus, new Point(12, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(592, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Plus, new Point(13, 1)), FillColorSizeRate = 1.55 });
                // 80 units wide, from x 639 to 719, spanning the two 47-pitch slots that the JP
                // branch splits into K14 and Backspace (at 639 and 686, each 33 wide).
                layout.Add(new LightElement { StartPosition = new Point(639, 88.5), Size = new Size(80, 35), Context = new LightKeyCode(LedKeyCode.Backspace, new Point(15, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumLock, new Point(16, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumDivide, new Point(17, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumMultiply, new Point(18, 1)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(891, 88.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumMinus, new Point(19, 1)), FillColorSizeRate = 1.55 });
            }

            // Row 2 at y 135.5 differs only at its right end of the main block: codes accepted by
            // Is97Keys get a Backslash cell, and all other codes get an L-shaped Enter that
            // reaches down into row 3.
            if (Is97Keys(countryCode))
            {
                // Tab is 56 wide, from x 30 to 86. Q starts at 101 and takes X 3, leaving X 2
                // unused in this row as in row 0.
                layout.Add(new LightElement { StartPosition = new Point(30, 135.5), Size = new Size(56, 35), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(101, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Q, new Point(3, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(147, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.W, new Point(4, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(195, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.E, new Point(5, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(241, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.R, new Point(6, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(288, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.T, new Point(7, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(334, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Y, new Point(8, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(382, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.U, new Point(9, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(428, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.I, new Point(10, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(475, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.O, new Point(11, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(521, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.P, new Point(12, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(569, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(13, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(615, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(14, 2)), FillColorSizeRate = 1.55 });
                // Backslash is 57 wide, from 662 to 719, so the main block's right edge lines up
                // with Backspace above it at 719.
                layout.Add(new LightElement { StartPosition = new Point(662, 135.5), Size = new Size(57, 35), Context = new LightKeyCode(LedKeyCode.Backslash, new Point(15, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num7, new Point(16, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num8, new Point(17, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num9, new Point(18, 2)), FillColorSizeRate = 1.55 });
                // NumPlus is 81 tall and covers rows 2 and 3: 135.5 plus 81 reaches 216.5, next to
                // row 3's bottom at 217.5. Row 3 therefore adds no cell at X 19.
                layout.Add(new LightElement { StartPosition = new Point(891, 135.5), Size = new Size(33, 81), Context = new LightKeyCode(LedKeyCode.NumPlus, new Point(19, 2)), FillColorSizeRate = 1.55 });
            }
            else
            {
                // This branch serves KEY_101_JP and the remaining codes alike. It replaces
                // Backslash with an Enter at X 15 whose outline comes from GeometryPath instead of
                // a plain rectangle.
                layout.Add(new LightElement { StartPosition = new Point(30, 135.5), Size = new Size(56, 35), Context = new LightKeyCode(LedKeyCode.Tab, new Point(1, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(101, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Q, new Point(3, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(147, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.W, new Point(4, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(195, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.E, new Point(5, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(241, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.R, new Point(6, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(288, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.T, new Point(7, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(334, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Y, new Point(8, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(382, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.U, new Point(9, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(428, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.I, new Point(10, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(475, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.O, new Point(11, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(521, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.P, new Point(12, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(569, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.BracketOpen, new Point(13, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(615, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.BracketClose, new Point(14, 2)), FillColorSizeRate = 1.55 });
                // The path is drawn inside a 55 by 82 box starting at (664, 136). Its upper part
                // spans the full width down to about y 34.5; below that the shape narrows to begin
                // near x 12.6, leaving room in row 3 for the cell at 628 to 661. Its height covers
                // rows 2 and 3 (136 + 82 = 218), and it is the only element with FillColorSizeRate
                // 1.8.
                layout.Add(new LightElement { StartPosition = new Point(664, 136), Size = new Size(55, 82), Context = new LightKeyCode(LedKeyCode.Enter, new Point(15, 2)), GeometryPath = "M7.12109 1.96875H49.3203C50.4567 1.96875 51.2494 1.96916 51.8662 2.01953C52.4714 2.06898 52.8197 2.16171 53.083 2.2959C53.6472 2.58347 54.106 3.04222 54.3936 3.60645C54.5277 3.8698 54.6205 4.21807 54.6699 4.82324C54.7203 5.44004 54.7207 6.23271 54.7207 7.36914V76.5684C54.7207 77.7048 54.7203 78.4975 54.6699 79.1143C54.6205 79.7194 54.5277 80.0677 54.3936 80.3311C54.106 80.8953 53.6472 81.354 53.083 81.6416C52.8197 81.7758 52.4714 81.8685 51.8662 81.918C51.2494 81.9683 50.4567 81.9688 49.3203 81.9688H17.9658C16.8292 81.9688 16.0368 81.9684 15.4199 81.918C14.8149 81.8685 14.4674 81.7757 14.2041 81.6416C13.6397 81.354 13.1802 80.8955 12.8926 80.3311C12.7584 80.0677 12.6666 79.7194 12.6172 79.1143C12.5668 78.4974 12.5654 77.7048 12.5654 76.5684V40.9219C12.5654 39.6677 12.5756 38.8307 12.3721 38.1211C11.8968 36.4641 10.6014 35.1686 8.94434 34.6934C8.23471 34.4898 7.39775 34.5 6.14355 34.5C4.75152 34.5 4.26486 34.4903 3.89355 34.3838C2.89939 34.0987 2.12214 33.3213 1.83691 32.3271C1.73042 31.9558 1.7207 31.4692 1.7207 30.0771V7.36914C1.7207 6.23271 1.72111 5.44004 1.77148 4.82324C1.82093 4.21807 1.91367 3.8698 2.04785 3.60645C2.33543 3.04222 2.79418 2.58347 3.3584 2.2959C3.62175 2.16171 3.97003 2.06898 4.5752 2.01953C5.192 1.96916 5.98466 1.96875 7.12109 1.96875Z", FillColorSizeRate = 1.8 });
                layout.Add(new LightElement { StartPosition = new Point(750, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num7, new Point(16, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num8, new Point(17, 2)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 135.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num9, new Point(18, 2)), FillColorSizeRate = 1.55 });
                // The same two-row NumPlus as in the Is97Keys branch, so the pad column is
                // unaffected by the Enter shape.
                layout.Add(new LightElement { StartPosition = new Point(891, 135.5), Size = new Size(33, 81), Context = new LightKeyCode(LedKeyCode.NumPlus, new Point(19, 2)), FillColorSizeRate = 1.55 });
            }

            // Row 3 at y 182.5 tests Is97Keys again. Those codes get a wide Enter here; every
            // other code gets a single-width K42 cell beside the L-shaped Enter from row 2.
            if (Is97Keys(countryCode))
            {
                // Caps is 68 wide, from 30 to 98. A starts at 112 after a 14-unit gap and takes X
                // 3.
                layout.Add(new LightElement { StartPosition = new Point(30, 182.5), Size = new Size(68, 35), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(112, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.A, new Point(3, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(159, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.S, new Point(4, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(206, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.D, new Point(5, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(253, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F, new Point(6, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(299, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.G, new Point(7, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(346, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.H, new Point(8, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(393, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.J, new Point(9, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(440, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K, new Point(10, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(487, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.L, new Point(11, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(534, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(12, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(581, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(13, 3)), FillColorSizeRate = 1.55 });
                // This Enter is 91 wide, from 628 to 719, flush with Backslash above. Its grid
                // position is (14, 3), whereas the L-shaped Enter in the other layouts uses (15,
                // 2).
                layout.Add(new LightElement { StartPosition = new Point(628, 182.5), Size = new Size(91, 35), Context = new LightKeyCode(LedKeyCode.Enter, new Point(14, 3)), FillColorSizeRate = 1.55 });
                // Only three pad cells in this row, at X 16 to 18; X 19 belongs to the two-row
                // NumPlus above.
                layout.Add(new LightElement { StartPosition = new Point(750, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num4, new Point(16, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num5, new Point(17, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num6, new Point(18, 3)), FillColorSizeRate = 1.55 });
            }
            else
            {
                // Identical to the branch above up to SingleQuote; only the last main-block cell
                // differs.
                layout.Add(new LightElement { StartPosition = new Point(30, 182.5), Size = new Size(68, 35), Context = new LightKeyCode(LedKeyCode.Caps, new Point(1, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(112, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.A, new Point(3, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(159, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.S, new Point(4, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(206, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.D, new Point(5, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(253, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.F, new Point(6, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(299, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.G, new Point(7, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(346, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.H, new Point(8, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(393, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.J, new Point(9, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(440, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K, new Point(10, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(487, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.L, new Point(11, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(534, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Semicolon, new Point(12, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(581, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.SingleQuote, new Point(13, 3)), FillColorSizeRate = 1.55 });
                // K42 takes X 14, the same grid slot the wide Enter uses in the other branch. Its
                // 33-wide rectangle at 628 ends before the lower arm of the L-shaped Enter.
                layout.Add(new LightElement { StartPosition = new Point(628, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K42, new Point(14, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num4, new Point(16, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num5, new Point(17, 3)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 182.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num6, new Point(18, 3)), FillColorSizeRate = 1.55 });
            }

            // Row 4 at y 228.5 has three variants, tested in order: Is97Keys, then Is101Keys, then
            // the else branch for the KEY_98_ codes and any other code. Is97Keys is tested first,
            // so a code it accepts never reaches the Is101Keys branch.
            if (Is97Keys(countryCode))
            {
                // LeftShift is 92 wide, from 30 to 122. Z starts at X 3, so this variant has no
                // cell at X 2 in row 4.
                layout.Add(new LightElement { StartPosition = new Point(30, 228.5), Size = new Size(92, 35), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(136, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(183, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(229, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(276, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(323, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(370, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(416, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(463, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(510, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(557, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)), FillColorSizeRate = 1.55 });
                // RightShift is 68 wide, from 604 to 672, at X 14. X 13 stays empty here because
                // Slash ends at X 12.
                layout.Add(new LightElement { StartPosition = new Point(604, 228.5), Size = new Size(68, 35), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)), FillColorSizeRate = 1.55 });
                // Up sits at 686 with X 15 in all three variants, under the right end of the main
                // block and above Down in row 5.
                layout.Add(new LightElement { StartPosition = new Point(686, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num1, new Point(16, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num2, new Point(17, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num3, new Point(18, 4)), FillColorSizeRate = 1.55 });
                // NumEnter is 82 tall: 228.5 plus 82 equals 310.5, exactly the bottom of row 5
                // (275.5 + 35). So row 5 has no pad cell at X 19.
                layout.Add(new LightElement { StartPosition = new Point(891, 228.5), Size = new Size(33, 82), Context = new LightKeyCode(LedKeyCode.NumEnter, new Point(19, 4)), FillColorSizeRate = 1.55 });
            }
            else if (Is101Keys(countryCode))
            {
                // The JP LeftShift is 80 wide, from 30 to 110, with Z at 124 and X 3. The letters
                // sit 12 units left of the Is97Keys version (124 against 136), which frees room
                // for K56.
                layout.Add(new LightElement { StartPosition = new Point(30, 228.5), Size = new Size(80, 35), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(124, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(171, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(218, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(265, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(312, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(359, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(405, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(452, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(499, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(545, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)), FillColorSizeRate = 1.55 });
                // K56 at X 13 is present only in the JP row. It sits between Slash and a
                // single-width RightShift.
                layout.Add(new LightElement { StartPosition = new Point(592, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K56, new Point(13, 4)), FillColorSizeRate = 1.55 });
                // RightShift here is one 33-wide cell at 639, where the other variants use 68 or
                // 69.
                layout.Add(new LightElement { StartPosition = new Point(639, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(686, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num1, new Point(16, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num2, new Point(17, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num3, new Point(18, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(891, 228.5), Size = new Size(33, 82), Context = new LightKeyCode(LedKeyCode.NumEnter, new Point(19, 4)), FillColorSizeRate = 1.55 });
            }
            else
            {
                // For the remaining codes LeftShift shrinks to 45 wide, from 30 to 75, making room
                // for K45 at 89.
                layout.Add(new LightElement { StartPosition = new Point(30, 228.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftShift, new Point(1, 4)), FillColorSizeRate = 1.55 });
                // K45 is the only row-4 cell at X 2. The keys from Z onward keep the same X values
                // as in the Is97Keys variant.
                layout.Add(new LightElement { StartPosition = new Point(89, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K45, new Point(2, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(136, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Z, new Point(3, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(183, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.X, new Point(4, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(229, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.C, new Point(5, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(276, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.V, new Point(6, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(323, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.B, new Point(7, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(369, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.N, new Point(8, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(416, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.M, new Point(9, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(463, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Comma, new Point(10, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(509, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Dot, new Point(11, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(556, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Slash, new Point(12, 4)), FillColorSizeRate = 1.55 });
                // RightShift is 69 wide, from 603 to 672, and ends where the Is97Keys version ends
                // (604 + 68).
                layout.Add(new LightElement { StartPosition = new Point(603, 228.5), Size = new Size(69, 35), Context = new LightKeyCode(LedKeyCode.RightShift, new Point(14, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(686, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Up, new Point(15, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(750, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num1, new Point(16, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(797, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num2, new Point(17, 4)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 228.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num3, new Point(18, 4)), FillColorSizeRate = 1.55 });
                // The same two-row NumEnter as in the other variants; only the main block differs
                // between them.
                layout.Add(new LightElement { StartPosition = new Point(891, 228.5), Size = new Size(33, 82), Context = new LightKeyCode(LedKeyCode.NumEnter, new Point(19, 4)), FillColorSizeRate = 1.55 });
            }

            // Row 5 at y 275.5 branches only on Is101Keys. The modifiers on the left and the
            // arrows and pad on the right are the same in both branches, while the middle differs.
            if (Is101Keys(countryCode))
            {
                // LeftCtrl, LeftWin and LeftAlt are each 45 wide at 30, 89 and 147. LeftAlt takes
                // X 4, so X 3 is unused in row 5.
                layout.Add(new LightElement { StartPosition = new Point(30, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(89, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(147, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 5)), FillColorSizeRate = 1.55 });
                // In the JP row K131 is a single 33-wide cell at X 5, left of the space bar.
                layout.Add(new LightElement { StartPosition = new Point(206, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K131, new Point(5, 5)), FillColorSizeRate = 1.55 });
                // SpaceCenter spans 185 units, from 252 to 437, and takes X 7; X 6 and X 8 are not
                // used in this branch.
                layout.Add(new LightElement { StartPosition = new Point(252, 275.5), Size = new Size(185, 35), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 5)), FillColorSizeRate = 1.55 });
                // K132 appears only in the JP row, at X 9 just right of the space bar.
                layout.Add(new LightElement { StartPosition = new Point(451, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.K132, new Point(9, 5)), FillColorSizeRate = 1.55 });
                // K133 keeps X 10 as in the else branch, but it sits at 498, the pixel position
                // the else branch gives RightAlt. This branch adds no RightAlt element.
                layout.Add(new LightElement { StartPosition = new Point(498, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.K133, new Point(10, 5)), FillColorSizeRate = 1.55 });
                // RightWin keeps X 12 and x 557 in both branches; X 13 is unused in row 5.
                layout.Add(new LightElement { StartPosition = new Point(557, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.RightWin, new Point(12, 5)), FillColorSizeRate = 1.55 });
                // Left, Down and Right at 639, 686 and 733 take X 14 to 16 and are the same in
                // both branches.
                layout.Add(new LightElement { StartPosition = new Point(639, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(686, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 5)), FillColorSizeRate = 1.55 });
                // Right runs from 733 to 766, across the 750 pad column, so the pad cells in this
                // row start at the second pad column, X 17 at 797.
                layout.Add(new LightElement { StartPosition = new Point(733, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 5)), FillColorSizeRate = 1.55 });
                // Num0 is a single 33-wide cell at 797, not a double-width key. NumDot follows at
                // 844, and X 19 is covered by NumEnter from row 4.
                layout.Add(new LightElement { StartPosition = new Point(797, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num0, new Point(17, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumDot, new Point(18, 5)), FillColorSizeRate = 1.55 });
            }
            else
            {
                // For every non-JP code the space area is split into three equal 83-wide cells,
                // K131, SpaceCenter and K133, each with its own LedKeyCode.
                layout.Add(new LightElement { StartPosition = new Point(30, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftCtrl, new Point(1, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(89, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftWin, new Point(2, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(147, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.LeftAlt, new Point(4, 5)), FillColorSizeRate = 1.55 });
                // K131 covers 206 to 289, SpaceCenter 303 to 386 and K133 401 to 484, with gaps of
                // 14 and 15. Their X values 5, 7 and 10 match the JP branch.
                layout.Add(new LightElement { StartPosition = new Point(206, 275.5), Size = new Size(83, 35), Context = new LightKeyCode(LedKeyCode.K131, new Point(5, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(303, 275.5), Size = new Size(83, 35), Context = new LightKeyCode(LedKeyCode.SpaceCenter, new Point(7, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(401, 275.5), Size = new Size(83, 35), Context = new LightKeyCode(LedKeyCode.K133, new Point(10, 5)), FillColorSizeRate = 1.55 });
                // RightAlt exists only in this branch, at X 11 and x 498.
                layout.Add(new LightElement { StartPosition = new Point(498, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.RightAlt, new Point(11, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(557, 275.5), Size = new Size(45, 35), Context = new LightKeyCode(LedKeyCode.RightWin, new Point(12, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(639, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Left, new Point(14, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(686, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Down, new Point(15, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(733, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Right, new Point(16, 5)), FillColorSizeRate = 1.55 });
                // Num0 and NumDot repeat the JP positions, so the pad column is identical across
                // layouts.
                layout.Add(new LightElement { StartPosition = new Point(797, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.Num0, new Point(17, 5)), FillColorSizeRate = 1.55 });
                layout.Add(new LightElement { StartPosition = new Point(844, 275.5), Size = new Size(33, 35), Context = new LightKeyCode(LedKeyCode.NumDot, new Point(18, 5)), FillColorSizeRate = 1.55 });
            }

            // The collection holds elements in the order of the Add calls, top row first. The
            // count per layout depends only on which branches ran.
            return layout;
        }
        #endregion

        #region IKeyConfiguration
        /// <summary>
        /// Returns a new collection of nine effect types on each call; the list is the same for
        /// every country code.
        /// </summary>
        public ObservableCollection<EffectType> GetSupportSWEffects() => new ObservableCollection<EffectType>
        {
            EffectType.Solid,
            EffectType.Breathing,
            EffectType.Blinking,
            EffectType.Colorful,
            EffectType.Ripple,
            EffectType.Heartbeat,
            EffectType.Flow,
            EffectType.CountDown,
            EffectType.Effect,
        };

        /// <summary>
        /// The same KEY_ALL.png is returned for every layout. The per-country differences in this
        /// view come from the rectangles GetKeyLayout places over it.
        /// </summary>
        public Bitmap? GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/KEY_ALL.png"));
        }

        /// <summary>
        /// Builds the key-assignment map. Each KeyElement comes from CommonUtils.CreateKeyElement
        /// with a rectangle on the KEY_ALL image, a KeyboardKeyCode assignment from
        /// CommonUtils.CreateKeyAssignment, and a trailing flag. Rows go top to bottom with the
        /// same Is101Keys/Is97Keys branching as the lighting map. The coordinates use this image's
        /// own scale (44 by 44 cells on a 47 pitch in the letter rows), so values from
        /// GetLightKeyLayout do not carry over.
        /// </summary>
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            // Fresh per call, like the lighting map.
            var layout = new ObservableCollection<KeyElement>();

            // Row 0 at y 24 is common to all layouts and is added before any branching.
            layout.Add(CommonUtils.CreateKeyElement(new Point(24, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Esc), true));

            // The function keys step by 48 (115, 163, 211, 259), one more than the 47 pitch of the
            // letter rows. The groups of four are separated by larger jumps: 259 to 326 and 470 to
            // 536.
            layout.Add(CommonUtils.CreateKeyElement(new Point(115, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F1), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(163, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F2), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(211, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F3), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(259, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F4), true));

            layout.Add(CommonUtils.CreateKeyElement(new Point(326, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F5), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(374, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F6), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(422, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F7), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(470, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F8), true));

            layout.Add(CommonUtils.CreateKeyElement(new Point(536, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F9), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(584, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F10), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(632, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F11), true));
            // F12 uses the five-argument overload, passing an empty label and an fn-layer icon
            // path; F1 to F11 use the single-argument form.
            layout.Add(CommonUtils.CreateKeyElement(new Point(680, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F12, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg"), true));

            // The four cells right of F12 carry Delete, Sysrq, Pageup and Pagedown on the pad
            // columns 741, 789, 837 and 885, which step by 48.
            layout.Add(CommonUtils.CreateKeyElement(new Point(741, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Delete), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(789, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Sysrq), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(837, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pageup), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(885, 24), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Pagedown), true));

            // Row 1 at y 83 is 59 below row 0, while the rows beneath are 48 apart. Only
            // KEY_101_JP gets the separate Yen cell and a single-width Backspace.
            if (Is101Keys(countryCode))
            {
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Grave), true));
                // E1 to E3 pass explicit labels "1", "2" and "3" with the flags false and true; E4
                // onward use the single-argument overload.
                layout.Add(CommonUtils.CreateKeyElement(new Point(71, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "1"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(118, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "2"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(165, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "3"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(212, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(259, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(306, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(353, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(400, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(447, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(494, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(541, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus), true));
                // Equal's label comes from KeyboardSymbolHelper.GetKeyCodeSymbolName for the
                // current countryCode, so the caption follows the layout while the key code stays
                // the same.
                layout.Add(CommonUtils.CreateKeyElement(new Point(588, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode)), true));
                // Yen sits at 635 and also takes its label from the symbol helper; it exists only
                // in this branch.
                layout.Add(CommonUtils.CreateKeyElement(new Point(635, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Yen, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Yen, countryCode)), true));
                // Backspace here and Rightshift in the JP row 4 are the only two elements in this
                // method that pass false as CreateKeyElement's last argument.
                layout.Add(CommonUtils.CreateKeyElement(new Point(682, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace), false));
                // The pad keys at 741, 789, 837 and 885 are the same in both branches.
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Numlock), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpslash), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpasterisk), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(885, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpminus), true));
            }
            else
            {
                // Matches the JP branch cell for cell up to Equal. After that, a single wide
                // Backspace replaces Yen and the narrow Backspace.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Grave), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(71, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E1, false, true, "1"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(118, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E2, false, true, "2"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(165, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E3, false, true, "3"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(212, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E4), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(259, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E5), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(306, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E6), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(353, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E7), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(400, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E8), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(447, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E9), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(494, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E0), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(541, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Minus), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(588, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Equal, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Equal, countryCode)), true));
                // 89 wide, from 635 to 724, covering the span JP splits into Yen (635) and
                // Backspace (682), and passing true as the last argument.
                layout.Add(CommonUtils.CreateKeyElement(new Point(635, 83), new Size(89, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backspace), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Numlock), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpslash), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpasterisk), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(885, 83), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpminus), true));
            }

            // Row 2 at y 131 branches like the lighting map: Backslash for Is97Keys codes and an
            // L-shaped Enter for all others.
            if (Is97Keys(countryCode))
            {
                // Tab is 64 wide, from 24 to 88, and Q begins at 91. The main block keeps a 3-unit
                // gap between cells (44 wide on a 47 pitch).
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 131), new Size(64, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(91, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(138, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(185, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(232, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(279, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(326, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(373, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(420, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(467, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(514, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P), true));
                // Leftbrace and Rightbrace combine a country-specific symbol name with an fn-layer
                // icon through the six-argument overload; the same two calls appear in both
                // branches.
                layout.Add(CommonUtils.CreateKeyElement(new Point(561, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(608, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg"), true));
                // Backslash is 69 wide, from 655 to 724, lining up with the right edge of the wide
                // Backspace.
                layout.Add(CommonUtils.CreateKeyElement(new Point(655, 131), new Size(69, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Backslash), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp7), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp8), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp9), true));
                // Kpplus is 44 by 92: 131 plus 92 reaches 223, the bottom of row 3 (179 + 44), so
                // it fills both rows of the last pad column.
                layout.Add(CommonUtils.CreateKeyElement(new Point(885, 131), new Size(44, 92), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpplus), true));
            }
            else
            {
                // Identical to the branch above except for the last main-block key, which is the
                // L-shaped Enter.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 131), new Size(64, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Tab), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(91, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Q), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(138, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.W), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(185, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.E), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(232, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.R), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(279, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.T), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(326, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Y), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(373, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.U), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(420, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.I), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(467, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.O), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(514, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.P), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(561, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Leftbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(608, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightbrace, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Rightbrace, countryCode), false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg"), true));
                // The Enter box is 71 by 92 from (655, 131) and also ends at 223, so it spans rows
                // 2 and 3. It is kept in a local because its outline is set after creation.
                var keyElement = CommonUtils.CreateKeyElement(new Point(655, 131), new Size(71, 92), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter), true);
                // The outline sits inside the box: full width from 0 to 70 at the top, then
                // between about y 36 and 50 the left edge curves in to x 14. The lower arm
                // therefore starts at 655 + 14 = 669, just right of NonUsHash (622 to 666) in row
                // 3.
                keyElement.GeometryPath = "M0 36V9.6C0 6.23969 0 4.55953 0.653961 3.27606C1.2292 2.14708 2.14708 1.2292 3.27606 0.653961C4.55953 0 6.23968 0 9.6 0H60.4C63.7603 0 65.4405 0 66.7239 0.653961C67.8529 1.2292 68.7708 2.14708 69.346 3.27606C70 4.55953 70 6.23968 70 9.6V78.4C70 81.7603 70 83.4405 69.346 84.7239C68.7708 85.8529 67.8529 86.7708 66.7239 87.346C65.4405 88 63.7603 88 60.4 88H23.6C20.2397 88 18.5595 88 17.2761 87.346C16.1471 86.7708 15.2292 85.8529 14.654 84.7239C14 83.4405 14 81.7603 14 78.4V50C14 49.0712 14 48.6067 13.9487 48.2168C13.5942 45.5244 11.4756 43.4058 8.78316 43.0513C8.39326 43 7.92884 43 7 43C6.07116 43 5.60674 43 5.21684 42.9487C2.52444 42.5942 0.405792 40.4756 0.0513308 37.7832C0 37.3933 0 36.9288 0 36Z";
                // Added only after GeometryPath is set, so the element already has its outline
                // when the collection raises CollectionChanged.
                layout.Add(keyElement);
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp7), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp8), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 131), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp9), true));
                // The same two-row Kpplus as in the other branch.
                layout.Add(CommonUtils.CreateKeyElement(new Point(885, 131), new Size(44, 92), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpplus), true));
            }

            // Row 3 at y 179: Is97Keys codes end the main block with a 102-wide Enter, and the
            // others with NonUsHash beside the Enter from row 2.
            if (Is97Keys(countryCode))
            {
                // Capslock is 78 wide, from 24 to 102, with A at 105.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 179), new Size(78, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(105, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(152, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(199, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(246, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(293, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(340, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(387, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(434, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K), true));
                // L, Semicolon and Apostrophe each carry an fn-layer media icon through the
                // five-argument overload with an empty label.
                layout.Add(CommonUtils.CreateKeyElement(new Point(481, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(528, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(575, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg"), true));
                // Enter is 102 wide, from 622 to 724, flush with Backslash above.
                layout.Add(CommonUtils.CreateKeyElement(new Point(622, 179), new Size(102, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Enter), true));
                // Only three pad cells here; the fourth pad column is covered by Kpplus.
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp4), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp5), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp6), true));
            }
            else
            {
                // Same as the branch above up to Apostrophe.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 179), new Size(78, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Capslock), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(105, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.A), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(152, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.S), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(199, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.D), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(246, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.F), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(293, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.G), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(340, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.H), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(387, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.J), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(434, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.K), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(481, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.L, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(528, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Semicolon, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(575, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Apostrophe, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg"), true));
                // NonUsHash at 622 takes its caption from the symbol helper and ends at 666, clear
                // of the Enter's lower arm at 669.
                layout.Add(CommonUtils.CreateKeyElement(new Point(622, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsHash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsHash, countryCode)), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(741, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp4), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(789, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp5), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(837, 179), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp6), true));
            }

            // Row 4 at y 227 has three variants tested in order: Is97Keys, Is101Keys, then else.
            // The Up key and the pad keys added after the branches are shared by all of them.
            if (Is97Keys(countryCode))
            {
                // Leftshift is 99 wide, from 24 to 123, with Z at 126.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 227), new Size(99, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(126, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(173, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(220, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(267, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(314, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(361, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(408, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M), true));
                // Comma, Dot and Slash carry fn-layer volume icons in all three variants.
                layout.Add(CommonUtils.CreateKeyElement(new Point(455, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(502, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(549, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg"), true));
                // Rightshift is 82 wide, from 596 to 678. It passes the flags false and true with
                // an empty label plus a profile icon, and Up follows at 681.
                layout.Add(CommonUtils.CreateKeyElement(new Point(596, 227), new Size(82, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), true));
            }
            else if (Is101Keys(countryCode))
            {
                // The JP Leftshift is 90 wide and ends at 114, which moves Z nine units left (117
                // against 126) to fit the extra Ro key.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 227), new Size(90, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(117, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(164, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(211, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(258, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(305, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(352, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(399, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(446, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(493, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(540, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg"), true));
                // Ro exists only here and is labelled by the symbol helper for the country code.
                layout.Add(CommonUtils.CreateKeyElement(new Point(587, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Ro, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Ro, countryCode)), true));
                // A single-width Rightshift at 634, ending at 678 like the other variants, and
                // passing false as the last argument.
                layout.Add(CommonUtils.CreateKeyElement(new Point(634, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), false));
            }
            else
            {
                // Leftshift is 56 wide, from 24 to 80, leaving room for NonUsBackslash at 83.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 227), new Size(56, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftshift), true));
                // NonUsBackslash appears only in this variant, with a country-specific caption.
                layout.Add(CommonUtils.CreateKeyElement(new Point(83, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.NonUsBackslash, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.NonUsBackslash, countryCode)), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(130, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Z), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(177, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.X), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(224, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.C), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(271, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.V), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(318, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.B), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(365, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.N), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(412, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.M), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(459, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Comma, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-down-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(506, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Dot, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-up-fn-layer.svg"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(553, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Slash, false, false, "", "avares://BELDATIX/Assets/Icons/icon-key-volume-mute-fn-layer.svg"), true));
                // Rightshift is 78 wide, from 600 to 678, the same right edge as the other
                // variants.
                layout.Add(CommonUtils.CreateKeyElement(new Point(600, 227), new Size(78, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightshift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), true));
            }

            // Added after the branch, so Up and the lower pad keys are the same for every code. Up
            // at 681 starts three units after every variant's Rightshift ends at 678.
            layout.Add(CommonUtils.CreateKeyElement(new Point(681, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Up), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(741, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp1), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(789, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp2), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(837, 227), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp3), true));
            // Kpenter is 44 by 92: 227 + 92 = 319 = 275 + 44, so it spans rows 4 and 5 in the last
            // pad column.
            layout.Add(CommonUtils.CreateKeyElement(new Point(885, 227), new Size(44, 92), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpenter), true));

            // Row 5 at y 275: JP gets narrower modifiers and extra keys around a shorter space
            // bar, while other codes get wider modifiers and Rightalt.
            if (Is101Keys(countryCode))
            {
                // Leftctrl, Leftmeta and Leftalt are 54 wide on a 57 step.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 275), new Size(54, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(81, 275), new Size(54, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(138, 275), new Size(54, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt), true));
                // Noconvert and Convert flank the Space key only in the JP row.
                layout.Add(CommonUtils.CreateKeyElement(new Point(195, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Noconvert), true));
                // Space is 203 wide, from 242 to 445, and carries the caption "SPACE".
                layout.Add(CommonUtils.CreateKeyElement(new Point(242, 275), new Size(203, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(448, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Convert), true));
                // Katakanahiragana is labelled by the symbol helper for the country code.
                layout.Add(CommonUtils.CreateKeyElement(new Point(495, 275), new Size(54, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Katakanahiragana, KeyboardSymbolHelper.GetKeyCodeSymbolName(KeyboardKeyCode.Katakanahiragana, countryCode)), true));
                // Fn is the only assignment in this class whose first flag is true, and it carries
                // the caption "FN". The JP row has no Rightalt.
                layout.Add(CommonUtils.CreateKeyElement(new Point(552, 275), new Size(54, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN"), true));
            }
            else
            {
                // Other codes use 57-wide modifiers on a 60 step: 24, 84, 144.
                layout.Add(CommonUtils.CreateKeyElement(new Point(24, 275), new Size(57, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftctrl), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(84, 275), new Size(57, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftmeta), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(144, 275), new Size(57, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Leftalt), true));
                // Space is 283 wide, from 204 to 487, the widest element in the map.
                layout.Add(CommonUtils.CreateKeyElement(new Point(204, 275), new Size(283, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Space, false, true, "SPACE"), true));
                layout.Add(CommonUtils.CreateKeyElement(new Point(490, 275), new Size(57, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Rightalt), true));
                // Fn at 550 ends at 607; Left at 634 follows after the branch.
                layout.Add(CommonUtils.CreateKeyElement(new Point(550, 275), new Size(57, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Fn, true, true, "FN"), true));
            }

            // The arrows and the lower pad keys are shared by both branches.
            layout.Add(CommonUtils.CreateKeyElement(new Point(634, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Left), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(681, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Down), true));
            // Right spans 728 to 772, across the first pad column at 741, so Kp0 begins at 789.
            layout.Add(CommonUtils.CreateKeyElement(new Point(728, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Right), true));
            // Kp0 is a single 44-wide cell, and Kpdot follows at 837; the last pad column is taken
            // by Kpenter from row 4.
            layout.Add(CommonUtils.CreateKeyElement(new Point(789, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kp0), true));
            layout.Add(CommonUtils.CreateKeyElement(new Point(837, 275), new Size(44, 44), CommonUtils.CreateKeyAssignment(KeyboardKeyCode.Kpdot), true));

            // Returned as built; each call produces a new collection.
            return layout;
        }

        /// <summary>
        /// Five action types in a new collection per call, independent of the country code.
        /// </summary>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes() => new ObservableCollection<KeyActionType>
        {
            KeyActionType.KeysAndButtons,
            KeyActionType.Abilities,
            KeyActionType.Macro,
            KeyActionType.Disabled,
            KeyActionType.Custom
        };
        #endregion

        /// <summary>
        /// Accepts KEY_97_US, KEY_97_RU and KEY_97_KO, and through a relational pattern every
        /// CountryCode whose underlying value lies from KEY_97_TW to KEY_97_AE inclusive.
        /// </summary>
        private static bool Is97Keys(CountryCode countryCode)
        {
            // The range arm compares numeric enum values, so it depends on the declaration order
            // of CountryCode. Reordering those members, or inserting a new one between TW and AE,
            // changes which codes count here, and both layout builders would then take different
            // branches for them.
            return countryCode switch
            {
                CountryCode.KEY_97_US or CountryCode.KEY_97_RU or CountryCode.KEY_97_KO or
                (>= CountryCode.KEY_97_TW and <= CountryCode.KEY_97_AE) => true,
                _ => false
            };
        }

        /// <summary>
        /// Accepts only KEY_101_JP; every other code, listed or not, returns false and so reaches
        /// the else branches of the Is101Keys tests.
        /// </summary>
        private static bool Is101Keys(CountryCode countryCode)
        {
            return countryCode switch
            {
                CountryCode.KEY_101_JP => true,
                _ => false
            };
        }

        /// <summary>
        /// Loads RGB.png through CommonUtils.DecodeBitmapFromAsset and passes the requested height
        /// to that helper; this method does not check height itself.
        /// </summary>
        public Bitmap? GetVirtualDemoImage(int height)
        {
            return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Keyboards/Origins2_1800/RGB.png"), height);
        }
    }
}
