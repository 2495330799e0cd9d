/*
 * Describes one keyboard model to the configuration screens. It supplies the background images for
 * the lighting and key-assignment views, the on-screen rectangles for lightable zones and
 * remappable keys, and the lists of lighting effects and key action types the model offers. The
 * country code picks both the lighting image and the key rows. Two private predicates sort codes
 * into three groups: the 97-key list, KEY_101_JP, and everything else. GetKeyLayout then picks row
 * variants by group. The class holds no fields and every method builds new objects on each call,
 * so callers may call them in any order and may change what they get back.
 */
using Avalonia.Controls.Shapes;
using Avalonia.Media.Imaging;
using CommunicationHub;
using BELDATIX.Common.Keys;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using LightingService.Payload;
using System;
using System.Collections.ObjectModel;

namespace BELDATIX.Configurations.Keyboards
{
    /// <summary>
    /// Stateless: every member either returns a constant or builds a fresh collection or bitmap, so
    /// one instance can serve every country code and SKU colour without being reset between calls.
    /// </summary>
    class Eve1800Configuration : ILightConfiguration, IKeyConfiguration, IGeneralConfiguration
    {
        /// <summary>
        /// Fixed at false for this model and not affected by country code or SKU colour.
        /// </summary>
        public bool EnableBlurKeys => false;

        /// <summary>
        /// Chooses the lighting-view background by country code alone; skuColor plays no part in
        /// the choice. Any code without its own arm, including every code not written below, gets
        /// the 97 US image.
        /// </summary>
        public Bitmap? GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Asset file names don't always repeat the enum suffix: KEY_97_AE loads LIGHT_97_AR
            // and KEY_98_SWISS loads LIGHT_98_SW. When adding a country, match the real file name
            // rather than the enum text.
            Uri? uri = countryCode switch
            {
                CountryCode.KEY_97_US => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_US.png"),
                CountryCode.KEY_97_KO => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_KO.png"),
                CountryCode.KEY_97_TW => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_TW.png"),
                CountryCode.KEY_97_TH => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_TH.png"),
                CountryCode.KEY_97_AE => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_AR.png"),
                CountryCode.KEY_98_UK => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_UK.png"),
                CountryCode.KEY_98_LA => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_LA.png"),
                CountryCode.KEY_98_DE => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_DE.png"),
                CountryCode.KEY_98_NO => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_NO.png"),
                CountryCode.KEY_98_FR => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_FR.png"),
                CountryCode.KEY_98_BR => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_BR.png"),
                CountryCode.KEY_98_SWISS => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_SW.png"),
                CountryCode.KEY_98_TU => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_TU.png"),
                CountryCode.KEY_98_ES => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_ES.png"),
                CountryCode.KEY_98_PT => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_98_PT.png"),
                CountryCode.KEY_101_JP => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_101_JP.png"),
                _ => new("avares://BELDATIX.Assets/Keyboards/Eve1800/LIGHT_97_US.png"),
            };
            // The switch always yields a Uri, since the default arm covers every other code. The
            // result is whatever GetBitmap returns for that asset.
            return uri?.GetBitmap();
        }

        /// <summary>
        /// Builds ten lightable zones in a single horizontal strip, the same for every country
        /// code. Each zone is tied to an LED key code from F1 to F10, and a new collection is
        /// returned per call, so edits by one caller don't reach another.
        /// </summary>
        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            // Zones are listed left to right in F1 to F10 order. Their positions are written out
            // in full rather than computed, so moving one zone means editing its StartPosition by
            // hand.
            return new()
            {
                new()
                {
                    // Each zone is 87 wide and 292 tall, and the next one starts 89 further right,
                    // leaving a gap of 2. For example, F5 starts at 71.82 + 4 × 89 = 427.82 and
                    // F10 at 71.82 + 9 × 89 = 872.82. The pair passed with each LED code runs from
                    // (1, 0) for F1 to (10, 0) for F10. FillColorSizeRate is 1 on all ten zones.
                    StartPosition = new (71.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F1, new(1, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (160.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F2, new(2, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (249.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F3, new(3, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (338.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F4, new(4, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (427.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F5, new(5, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (516.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F6, new(6, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (605.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F7, new(7, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (694.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F8, new(8, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (783.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F9, new(9, 0)),
                    FillColorSizeRate = 1,
                },
                new()
                {
                    StartPosition = new (872.82, 15.62),
                    Size = new (87, 292),
                    Context = new BELDATIX.Common.Lights.LightKeyCode(global::Common.LedKeyCode.F10, new(10, 0)),
                    FillColorSizeRate = 1,
                },
            };
        }

        /// <summary>
        /// Lists the nine software lighting effects offered for this model, including three
        /// audio-visualizer variants, in a fixed order. A new collection is built on each call.
        /// </summary>
        public ObservableCollection<EffectType> GetSupportSWEffects()
        {
            // The order here is the order the effects appear in the collection. Adding or removing
            // an entry changes only what this model offers, not the EffectType enum.
            return new()
            {
                EffectType.Solid,
                EffectType.Breathing,
                EffectType.Ripple,
                EffectType.Wave,
                EffectType.Cycle,
                EffectType.SpectrumWave,
                EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_STATIC,
                EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_ZOOM_OUT,
                EffectType.LED_EFFECT_TYPE_AUDIO_VISUALIZER_ENERGY_BETR_BREATHE
            };
        }

        /// <summary>
        /// The key-assignment background is one image shared by every country code and SKU colour.
        /// Neither argument is read; only the key rectangles from GetKeyLayout differ by country.
        /// </summary>
        public Bitmap? GetKeyLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            // Fixed asset path, so the same image comes back whatever the arguments are.
            Uri uri = new("avares://BELDATIX.Assets/Keyboards/Eve1800/KEY_ALL.png");
            // uri is assigned just above and is never null here, so the result is whatever
            // GetBitmap returns for KEY_ALL.png.
            return uri?.GetBitmap();
        }

        /// <summary>
        /// Builds the remappable key rectangles row by row, adding keys left to right within each
        /// row. The rows sit at y = 18, 81, 126, 171, 216 and 261. Most keys are 42 × 42 with a
        /// pitch of 45, which leaves a gap of 3. The country group changes only the main block:
        /// each variant is sized so its last key ends at x = 750, or 705 on the shift row, where
        /// the arrow Up key sits. The navigation and numpad column at x = 776, 821, 866 and 911 is
        /// the same for every country.
        /// </summary>
        public ObservableCollection<KeyElement> GetKeyLayout(CountryCode countryCode)
        {
            // Filled in the order of the Add calls below and returned as is, so the collection
            // order follows the rows top to bottom, left to right within each row.
            ObservableCollection<KeyElement> result = new();
            
            // ESC starts the function row alone at x = 74. F1 begins at 165, leaving the space
            // between x = 116 and 165 empty.
            result.Add(CommonUtils.CreateKeyElement(new(74, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.ESC, false, false, "")));
            // F1 to F4 step by 45: 165, 210, 255, 300.
            result.Add(CommonUtils.CreateKeyElement(new(165, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F1, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(210, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F2, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(255, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F3, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(300, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F4, false, false, "")));
            // F5 jumps to 369 instead of 345. The extra 24 makes a group gap after F4's right edge
            // at 342; F9 at 573 repeats the same gap after F8 ends at 546.
            result.Add(CommonUtils.CreateKeyElement(new(369, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F5, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(414, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F6, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(459, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F7, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(504, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F8, false, false, "")));
            // F9 to F12 continue at 45 steps: 573, 618, 663, 708, so F12 ends at 750, the same
            // right edge as the main block below.
            result.Add(CommonUtils.CreateKeyElement(new(573, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F9, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(618, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F10, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(663, 18), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F11, false, false, "")));
            // F12 uses the overload that also takes an icon asset. The icon file is the game-mode
            // fn-layer image, so this key shows a second legend for its Fn function.
            result.Add(CommonUtils.CreateKeyElement(new(708, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment(
                    (KeyboardKeyCode)KeyboardScanCode.F12,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-game-mode-fn-layer.svg"
                    )));
            // The right-hand column starts at x = 776: Delete, PrintScreen, PageUp and PageDown
            // line up with NumLock, divide, multiply and minus on the next row.
            result.Add(CommonUtils.CreateKeyElement(new(776, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Delete, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(821, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.PrintScreen, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(866, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.PageUp, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(911, 18), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.PageDown, false, false, "")));

            // Only KEY_101_JP takes this branch. It fits thirteen keys plus a 42-wide Backspace
            // into the row, where the other branch has twelve keys plus a wide Backspace. Both
            // variants end at x = 750.
            if (Is101Keys(countryCode))
            {
                result.Add(CommonUtils.CreateKeyElement(new(74, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Grave, false, false, "")));
                // The digits 1, 2 and 3 pass true as the third argument with the digit as text.
                // Most other keys pass false, false and an empty string.
                result.Add(CommonUtils.CreateKeyElement(new(119, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.One, false, true, "1")));
                result.Add(CommonUtils.CreateKeyElement(new(164, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Two, false, true, "2")));
                result.Add(CommonUtils.CreateKeyElement(new(209, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Three, false, true, "3")));
                result.Add(CommonUtils.CreateKeyElement(new(254, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Four, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(299, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Five, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(344, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Six, false, false, "")));
                // Seven, Nine and OEM_Minus are 43 wide in this variant, so the later keys shift
                // right by one pixel each time. Tracing it: Seven 389–432, Eight 435, Nine
                // 480–523, Zero 526, Minus 571–614, Plus 617, Yen 662–705, Backspace 708–750.
                result.Add(CommonUtils.CreateKeyElement(new(389, 81), new(43, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Seven, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(435, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Eight, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(480, 81), new(43, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Nine, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(526, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Zero, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(571, 81), new(43, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Minus, false, false, "")));
                // Keys whose legend depends on the country use the overload that takes a symbol
                // name from KeyboardSymbolHelper for the current countryCode. OEM_Plus here and
                // C_Yen below both do this.
                result.Add(CommonUtils.CreateKeyElement(new(617, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_Plus,
                        KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_Plus, countryCode),
                        false,
                        false,
                        ""
                        )));
                // C_Yen appears only in this branch; the non-JP number row has no key between
                // OEM_Plus and Backspace.
                result.Add(CommonUtils.CreateKeyElement(new(662, 81), new(43, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.C_Yen,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.C_Yen, countryCode),
                         false,
                         false,
                         ""
                         )));
                // This Backspace and the JP RightShift are the only two keys in the method built
                // with an extra false argument to CreateKeyElement. Every other key uses the
                // three-argument call.
                result.Add(CommonUtils.CreateKeyElement(new(708, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Backspace, false, false, ""),
                    false));
            }
            else
            {
                // Used for all 97-key and 98-key codes and any code in neither list. The positions
                // match the JP branch up to Nine, then stay on the plain 45 pitch: Zero 524, Minus
                // 569, Plus 614.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 81), new(42, 42), CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.Grave, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(119, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.One, false, true, "1")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(164, 81), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Two, false, true, "2")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(209, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Three, false, true, "3")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(254, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Four, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(299, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Five, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(344, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Six, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(389, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Seven, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(434, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Eight, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(479, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Nine, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(524, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Zero, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(569, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Minus, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(614, 81), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.OEM_Plus,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_Plus, countryCode),
                         false,
                         false,
                         ""
                         )));
                // Backspace is 91 wide, about two keys plus a gap. It starts at 659, right after
                // OEM_Plus ends at 656, and ends at 659 + 91 = 750, the same right edge as the JP
                // Backspace at 708 + 42.
                result.Add(
                    CommonUtils.CreateKeyElement(new(659, 81), new(91, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Backspace, false, false, "")));
            }
            // The numpad block begins here and is added after the main-block branch, so its
            // position in the collection is the same for every country.
            result.Add(CommonUtils.CreateKeyElement(new(776, 81), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumLock, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(821, 81), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumPadDivide, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(866, 81), new(42, 42),
                 CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumPadMultiply, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(911, 81), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumPadMinus, false, false, "")));

            // The 97-key list gets a single-row key at the right end of this row. All other codes,
            // KEY_101_JP included, fall to the else branch and get the two-row Return. The two
            // branches are the same up to OEM_6.
            if (Is97Keys(countryCode))
            {
                // Tab is 64 wide, so Q starts at 74 + 64 + 3 = 141 and the letters step by 45 up
                // to P at 546.
                result.Add(CommonUtils.CreateKeyElement(new(74, 126), new(64, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Tab, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(141, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Q, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(186, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.W, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(231, 126), new(42, 42),
                        CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.E, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(276, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.R, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(321, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.T, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(366, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Y, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(411, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.U, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(456, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.I, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(501, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.O, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(546, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.P, false, false, "")));
                // OEM_4 and OEM_6 each pass both a country-dependent symbol name and an fn-layer
                // icon. By their asset names the icons show brightness down and brightness up.
                result.Add(CommonUtils.CreateKeyElement(new(591, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_4,
                        KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_4, countryCode),
                        false,
                        false,
                        "",
                        "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg"
                        )));
                result.Add(CommonUtils.CreateKeyElement(new(636, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.OEM_6,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_6, countryCode),
                         false,
                         false,
                         "",
                         "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg"
                         )));
                // OEM_5 is 69 wide and starts at 681, just after OEM_6 ends at 678, so it ends at
                // 750 like the rows above.
                result.Add(CommonUtils.CreateKeyElement(new(681, 126), new(69, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_5, false, false, "")));
            }
            else
            {
                // Keys up to OEM_6 repeat the 97-key branch exactly. Only the last key on the row
                // differs, so a change to Q through OEM_6 has to be made in both branches.
                result.Add(CommonUtils.CreateKeyElement(new(74, 126), new(64, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Tab, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(141, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Q, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(186, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.W, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(231, 126), new(42, 42),
                        CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.E, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(276, 126), new(42, 42),
                         CommonUtils.CreateKeyAssignment(
                            (KeyboardKeyCode)KeyboardScanCode.R, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(321, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.T, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(366, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Y, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(411, 126), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.U, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(456, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.I, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(501, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.O, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(546, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.P, false, false, "")));
                result.Add(CommonUtils.CreateKeyElement(new(591, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_4,
                        KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_4, countryCode),
                        false,
                        false,
                        "",
                        "avares://BELDATIX/Assets/Icons/icon-key-brightness-down-fn-layer.svg"
                        )));
                result.Add(CommonUtils.CreateKeyElement(new(636, 126), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.OEM_6,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_6, countryCode),
                         false,
                         false,
                         "",
                         "avares://BELDATIX/Assets/Icons/icon-key-brightness-up-fn-layer.svg"
                         )));
                // Return starts at (681, 126) with a 69 × 87 box, so its box reaches y = 213. That
                // covers this row and the next, whose keys start at y = 171 and are 42 tall. The
                // local name records that height pair.
                KeyElement return42_87 = CommonUtils.CreateKeyElement(new(681, 126), new(69, 87),
                        CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Return, false, false, ""));
                // GeometryPath gives this element its own outline in place of the plain rectangle,
                // so the drawn shape need not fill the whole 69 × 87 box. If Size or StartPosition
                // change, the path string has to be redrawn to match.
                return42_87.GeometryPath = "M0 36V9.6C0 6.23969 0 4.55953 0.653961 3.27606C1.2292 2.14708 2.14708 1.2292 3.27606 0.653961C4.55953 0 6.23968 0 9.6 0H60.4C63.7603 0 65.4405 0 66.7239 0.653961C67.8529 1.2292 68.7708 2.14708 69.346 3.27606C70 4.55953 70 6.23968 70 9.6V78.4C70 81.7603 70 83.4405 69.346 84.7239C68.7708 85.8529 67.8529 86.7708 66.7239 87.346C65.4405 88 63.7603 88 60.4 88H23.6C20.2397 88 18.5595 88 17.2761 87.346C16.1471 86.7708 15.2292 85.8529 14.654 84.7239C14 83.4405 14 81.7603 14 78.4V50C14 49.0712 14 48.6067 13.9487 48.2168C13.5942 45.5244 11.4756 43.4058 8.78316 43.0513C8.39326 43 7.92884 43 7 43C6.07116 43 5.60674 43 5.21684 42.9487C2.52444 42.5942 0.405792 40.4756 0.0513308 37.7832C0 37.3933 0 36.9288 0 36Z";
                // Added after its GeometryPath is set, so the element is already complete when it
                // enters the collection.
                result.Add(return42_87);
            }

            // Num7, Num8 and Num9 share this row for every country. The fourth column, at 911,
            // holds NumPadPlus.
            result.Add(CommonUtils.CreateKeyElement(new(776, 126), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num7, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(821, 126), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num8, false, false, "")));
            result.Add(CommonUtils.CreateKeyElement(new(866, 126), new(42, 42),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num9, false, false, "")));
            // NumPadPlus is 88 tall and reaches y = 214, covering the next row too. That is why
            // the y = 171 row adds no key at x = 911.
            result.Add(CommonUtils.CreateKeyElement(new(911, 126), new(42, 88),
                CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumPadPlus, false, false, "")));

            // This split matches the one on the row above. The 97-key list gets a wide Return
            // here; the other codes leave room for the two-row Return added on the row above.
            if (Is97Keys(countryCode))
            {
                // Caps Lock is 78 wide, so A starts at 74 + 78 + 3 = 155 and the row continues at
                // 45 steps.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 171), new(78, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C_CAPSLOCK, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(155, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.A, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(200, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.S, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(245, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.D, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(290, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(335, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.G, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(380, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.H, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(425, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.J, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(470, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.K, false, false, "")));
                // L, OEM_1 and OEM_7 carry fn-layer icons whose asset names are media previous,
                // play/pause and next. They pass no symbol name, unlike the bracket keys on the
                // row above.
                result.Add(
                    CommonUtils.CreateKeyElement(new(515, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.L,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg"
                    )));
                result.Add(
                    CommonUtils.CreateKeyElement(new(560, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_1,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg"
                    )));
                result.Add(
                    CommonUtils.CreateKeyElement(new(605, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_7,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg"
                    )));
                // Return is 100 wide from x = 650, ending at 750. On the 97-key layout it sits on
                // this row only.
                result.Add(
                    CommonUtils.CreateKeyElement(new(650, 171), new(100, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Return, false, false, "")));
            }
            else
            {
                // Identical to the 97-key branch up to OEM_7; only the key at x = 650 differs.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 171), new(78, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C_CAPSLOCK, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(155, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.A, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(200, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.S, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(245, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.D, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(290, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.F, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(335, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.G, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(380, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.H, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(425, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.J, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(470, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.K, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(515, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.L,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-prev-fn-layer.svg"
                    )));
                result.Add(
                    CommonUtils.CreateKeyElement(new(560, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_1,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-play-pause-fn-layer.svg"
                    )));
                result.Add(
                    CommonUtils.CreateKeyElement(new(605, 171), new(42, 42),
                    CommonUtils.CreateKeyAssignment(
                        (KeyboardKeyCode)KeyboardScanCode.OEM_7,
                    false,
                    false,
                    "",
                    "avares://BELDATIX/Assets/Icons/icon-key-media-next-fn-layer.svg"
                    )));
                // OEM_3 ends at x = 692, leaving room for the lower part of the Return added on
                // the row above, whose box runs from x = 681 to 750 down to y = 213. Its legend
                // comes from KeyboardSymbolHelper for the current country code.
                result.Add(
                    CommonUtils.CreateKeyElement(new(650, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.OEM_3,
                    KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.OEM_3, countryCode),
                    false,
                    false,
                    ""
                    )));
            }
            // Only three numpad keys are added on this row, because NumPadPlus from the row above
            // already covers x = 911.
            result.Add(
                    CommonUtils.CreateKeyElement(new(776, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num4, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(821, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num5, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(866, 171), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num6, false, false, "")));

            // Three variants of the shift row: JP, the 97-key list, and every other code. The two
            // predicates never both return true for the same code, so the order of the if and
            // else-if doesn't change the result. All three end RightShift at x = 705, just left of
            // Up at 708.
            if (Is101Keys(countryCode))
            {
                // The JP LeftShift is 91 wide (74 to 165), so Z starts at 168 and OEM_2 ends at
                // 615. That leaves room for C_Ro and a 42-wide RightShift.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 216), new(91, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftShift, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(168, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Z, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(213, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.X, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(258, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(303, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.V, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(348, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.B, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(393, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.N, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(438, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.M, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(483, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Comma, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(528, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Period, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(573, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_2, false, false, "")));
                // C_Ro appears only in the JP variant. Its legend comes from KeyboardSymbolHelper
                // for the current country code.
                result.Add(
                    CommonUtils.CreateKeyElement(new(618, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.C_Ro,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.C_Ro, countryCode),
                         false, false, "")));
                // In every variant RightShift passes true as the third argument and the profile
                // fn-layer icon. Here it is only 42 wide, 663 to 705, and takes the extra false
                // argument to CreateKeyElement.
                result.Add(
                    CommonUtils.CreateKeyElement(new(663, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.RightShift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"), false));

            }
            else if (Is97Keys(countryCode))
            {
                // The 97-key LeftShift is 99 wide (74 to 173), so Z starts at 176 and the letters
                // end with OEM_2 at 623.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 216), new(99, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftShift, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(176, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Z, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(221, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.X, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(266, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(311, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.V, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(356, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.B, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(401, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.N, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(446, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.M, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(491, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Comma, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(536, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Period, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(581, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_2, false, false, "")));
                // RightShift is 79 wide from 626, ending at 705.
                result.Add(
                    CommonUtils.CreateKeyElement(new(626, 216), new(79, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.RightShift, false, true, "", "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"))
                    );
            }
            else
            {
                // The shared else group uses a 55-wide LeftShift (74 to 129) to make room for
                // ISO_Section at 132, which pushes Z to 177.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 216), new(55, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftShift, false, false, "")));
                // ISO_Section appears only in this group. Its legend comes from
                // KeyboardSymbolHelper for the current country code.
                result.Add(
                    CommonUtils.CreateKeyElement(new(132, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.ISO_Section,
                    KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.ISO_Section, countryCode),
                    false,
                    false,
                    ""
                    )));
                result.Add(
                    CommonUtils.CreateKeyElement(new(177, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Z, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(222, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.X, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(267, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(312, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.V, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(357, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.B, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(402, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.N, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(447, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.M, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(492, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Comma, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(537, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_Period, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(582, 216), new(42, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.OEM_2, false, false, "")));
                // RightShift is 78 wide from 627, ending at 705. That is one pixel narrower than
                // in the 97-key variant, because every letter key here sits one pixel further
                // right.
                result.Add(
                    CommonUtils.CreateKeyElement(new(627, 216), new(78, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.RightShift, false, true, "",
                        "avares://BELDATIX/Assets/Icons/icon-key-profile-fn-layer.svg"))
                    );
            }
            // Up sits at x = 708, directly above Down on the last row, whatever the country
            // variant.
            result.Add(
                    CommonUtils.CreateKeyElement(new(708, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Up, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(776, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num1, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(821, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num2, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(866, 216), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num3, false, false, "")));
            // Enter is 87 tall from y = 216 and reaches 303, so it also covers the last row. For
            // that reason the last row has nothing at x = 911.
            result.Add(
                    CommonUtils.CreateKeyElement(new(911, 216), new(42, 87),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Enter, false, false, "")));


            // The bottom row has two variants. The JP one fits four extra keys beside a shorter
            // Space; every other code gets a longer Space and RightAlt. Both end Fn just before
            // Left at 663.
            if (Is101Keys(countryCode))
            {
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 261), new(54, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftControl, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(131, 261), new(54, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftWin, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(188, 261), new(54, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftAlt, false, false, "")));
                // C_NoConvert, C_Convert and C_KatakanaHiragana appear only in the JP variant, on
                // both sides of the Space bar.
                result.Add(
                    CommonUtils.CreateKeyElement(new(245, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C_NoConvert, false, false, "")));
                // Space is 190 wide here (290 to 480) and passes true with the text SPACE. It is
                // one of the few keys given a text.
                result.Add(
                    CommonUtils.CreateKeyElement(new(290, 261), new(190, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Space, false, true, "SPACE")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(483, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.C_Convert, false, false, "")));
                // C_KatakanaHiragana is 54 wide from 528 and takes its legend from
                // KeyboardSymbolHelper for the current country code.
                result.Add(
                    CommonUtils.CreateKeyElement(new(528, 261), new(54, 42),
                     CommonUtils.CreateKeyAssignment(
                         (KeyboardKeyCode)KeyboardScanCode.C_KatakanaHiragana,
                         KeyboardSymbolHelper.GetKeyCodeSymbolName((KeyboardKeyCode)KeyboardScanCode.C_KatakanaHiragana, countryCode),
                         false, false, "")));
                // Fn is the only key in the method built with true as the second argument, in both
                // branches. In the JP variant it runs from 585 to 639.
                result.Add(
                    CommonUtils.CreateKeyElement(new(585, 261), new(54, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Fn, true, true, "")));
            }
            else
            {
                // Ctrl, Win and Alt are 58 wide here instead of 54, placed at 74, 135 and 196.
                result.Add(
                    CommonUtils.CreateKeyElement(new(74, 261), new(58, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftControl, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(135, 261), new(58, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftWin, false, false, "")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(196, 261), new(58, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.LeftAlt, false, false, "")));
                // Space is 259 wide from 257 and ends at 516; RightAlt follows at 519.
                result.Add(
                    CommonUtils.CreateKeyElement(new(257, 261), new(259, 42),
                    CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Space, false, true, "SPACE")));
                result.Add(
                    CommonUtils.CreateKeyElement(new(519, 261), new(58, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.RightAlt, false, false, "")));
                // Fn runs from 580 to 638 here, one pixel left of where the JP variant ends it.
                result.Add(
                    CommonUtils.CreateKeyElement(new(580, 261), new(58, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Fn, true, true, "")));
            }

            // Left, Down and Right step by 45 from 663. Right ends at 795, before the numpad
            // column starting at 821.
            result.Add(
                    CommonUtils.CreateKeyElement(new(663, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Left, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(708, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Down, false, false, "")));
            // Right is the last key before the numpad on this row; the row has no key at x = 776.
            result.Add(
                    CommonUtils.CreateKeyElement(new(753, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Right, false, false, "")));
            // Num0 starts at x = 821 and NumPadDecimal follows at 866. The area at 911 is already
            // covered by Enter from the row above.
            result.Add(
                    CommonUtils.CreateKeyElement(new(821, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.Num0, false, false, "")));
            result.Add(
                    CommonUtils.CreateKeyElement(new(866, 261), new(42, 42),
                     CommonUtils.CreateKeyAssignment((KeyboardKeyCode)KeyboardScanCode.NumPadDecimal, false, false, "")));

            // The caller gets the filled collection with no further ordering or checks applied.
            return result;
        }

        /// <summary>
        /// Lists the five kinds of action a key can be remapped to on this model. A new collection
        /// is built on each call.
        /// </summary>
        public ObservableCollection<KeyActionType> GetSupportedKeyActionTypes()
        {
            // Entry order is kept in the collection as written.
            return new()
            {
                KeyActionType.Macro,
                KeyActionType.Disabled,
                KeyActionType.KeysAndButtons,
                KeyActionType.Consumer,
                KeyActionType.Media,
            };
        }

        /// <summary>
        /// RU and CN are listed here but fall to the default US image in GetLightLayoutImage.
        /// Changing either list changes which rows and which image go together.
        /// </summary>
        private static bool Is97Keys(CountryCode countryCode)
        {
            // A code belongs to the 97-key group only if it is listed here. Every other code
            // returns false, including all KEY_98 codes and KEY_101_JP, and is then sent to the
            // else branches in GetKeyLayout.
            return countryCode switch
            {
                CountryCode.KEY_97_US or CountryCode.KEY_97_RU
                or CountryCode.KEY_97_KO
                or CountryCode.KEY_97_TW or CountryCode.CN
                or CountryCode.KEY_97_TH or CountryCode.KEY_97_AE => true,
                _ => false
            };
        }

        /// <summary>
        /// True only for KEY_101_JP. Used in GetKeyLayout for the number, shift and bottom rows;
        /// for the two middle rows JP falls to the same else branches as the 98-key codes.
        /// </summary>
        private static bool Is101Keys(CountryCode countryCode)
        {
            // Any code other than KEY_101_JP, including unlisted ones, returns false.
            return countryCode switch
            {
                CountryCode.KEY_101_JP => true,
                _ => false
            };
        }

        /// <summary>
        /// Unlike the other image methods, this one takes a height instead of a country code or
        /// colour. The same asset is used for every layout.
        /// </summary>
        public Bitmap? GetVirtualDemoImage(int height)
        {
            // Loads RGB.png through CommonUtils.DecodeBitmapFromAsset and passes the requested
            // height through unchanged.
            return CommonUtils.DecodeBitmapFromAsset(new("avares://BELDATIX.Assets/Keyboards/Eve1800/RGB.png"), height);
        }
    }
}
