/*
 * Describes one device model to the rest of the app by supplying fixed layout and capability data:
 * the lighting preview grid, the audio preview grid, the supported software effects, the equalizer
 * gain steps, the audio endpoint IDs, the mute color and the preview images. Nothing is stored
 * between calls; each getter builds a fresh collection or bitmap, so callers can mutate what they
 * receive without affecting later calls. The two light layouts share one key-code scheme with a
 * stride of 12 per row, so a code picked in the audio grid refers to the same code used in the
 * lighting grid.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Common;
using CommunicationHub;
using BELDATIX.Common.Lights;
using BELDATIX.Commons;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Models.Audio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Color = Avalonia.Media.Color;

namespace BELDATIX.Configurations.Microphones
{
    /// <summary>
    /// Implements three configuration interfaces at once, so the same instance can be handed to
    /// lighting, audio and general views; every member returns constants or values built from
    /// literals.
    /// </summary>
    public class QuadCast2SConfiguration: ILightConfiguration, IAudioConfiguration, IGeneralConfiguration
    {
        public bool EnableBlurKeys => true;

        /// <summary>
        /// Expression-bodied with new(), so each read creates a new collection of three rows: a
        /// 26-pixel strip, a star row taking the remaining space, and a 260-pixel strip.
        /// </summary>
        public ObservableCollection<RowDefinition> PreviewRowDefinitions => new()
        {
            new RowDefinition(new GridLength(26, GridUnitType.Pixel)),
            new RowDefinition(new GridLength(1, GridUnitType.Star)),
            new RowDefinition(new GridLength(260, GridUnitType.Pixel)),
        };

        /// <summary>
        /// Builds a 9-row by 12-column grid of 108 elements in row-major order; countryCode does
        /// not change the result.
        /// </summary>
        public ObservableCollection<LightElement> GetLightKeyLayout(CountryCode countryCode)
        {
            var strokeSizeRate = 3;
            var source = new ObservableCollection<LightElement>();

            // Rows are stacked with no gap, so row r starts at 254 + 67·r; the last row (r = 8)
            // starts at 790 and ends at 857.
            double zeroRowStartY = 254;
            double keyHeight = 67;
            double narrowKeyWidth = 22;
            double mediumKeyWidth = 62;
            double wideKeyWidth = 86;

            // The columns form two mirrored six-column groups; the left group spans 927 to 1267
            // and the right group starts at 1591, leaving a 324-pixel gap between them.
            double leftGroupStartX = 927;
            double rightGroupStartX = 1591;

            // Each column starts where the previous one ends: 927, 949, 1011, 1097, 1183, 1245 in
            // the left group, and 1591, 1613, 1675, 1761, 1847, 1909 in the right group.
            double x1Column = leftGroupStartX;
            double x2Column = x1Column + narrowKeyWidth;
            double x3Column = x2Column + mediumKeyWidth;
            double x4Column = x3Column + wideKeyWidth;
            double x5Column = x4Column + wideKeyWidth;
            double x6Column = x5Column + mediumKeyWidth;
            double x7Column = rightGroupStartX;
            double x8Column = x7Column + narrowKeyWidth;
            double x9Column = x8Column + mediumKeyWidth;
            double x10Column = x9Column + wideKeyWidth;
            double x11Column = x10Column + wideKeyWidth;
            double x12Column = x11Column + mediumKeyWidth;

            // The positions and widths arrays are read by the same index, so they must stay the
            // same length and in the same order; otherwise a cell gets the wrong width or the loop
            // reads past the end of the widths array.
            var columnPositions = new[] { x1Column, x2Column, x3Column, x4Column, x5Column, x6Column, x7Column, x8Column, x9Column, x10Column, x11Column, x12Column };
            // Widths follow a narrow, medium, wide, wide, medium, narrow pattern in each group,
            // matching the spacing used to derive the positions above.
            var columnWidths = new[] { narrowKeyWidth, mediumKeyWidth, wideKeyWidth, wideKeyWidth, mediumKeyWidth, narrowKeyWidth, narrowKeyWidth, mediumKeyWidth, wideKeyWidth, wideKeyWidth, mediumKeyWidth, narrowKeyWidth };
            var rowCount = 9;
            // The code is advanced once per cell and never reset, so the cell at (column c, row r)
            // gets ESC + 12·r + c; for example, row 2, column 3 gets ESC + 27.
            var keyCode = LedKeyCode.ESC;

            for (var row = 0; row < rowCount; row++)
            {
                var yPos = zeroRowStartY + keyHeight * row;
                for (var column = 0; column < columnPositions.Length; column++)
                {
                    // The position passed to LightKeyCode is (column, row), in that order, not
                    // (row, column).
                    source.Add(new LightElement { StartPosition = new(columnPositions[column], yPos), Size = new(columnWidths[column], keyHeight), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(keyCode, new(column, row)) });
                    // Relies on the enum's ++ being plain integer arithmetic; the last cell
                    // receives ESC + 107 whether or not a named member has that value.
                    keyCode++;
                }
            }

            return source;
        }

        /// <summary>
        /// Returns the same black image for every country code and SKU color.
        /// </summary>
        public Bitmap GetLightLayoutImage(CountryCode countryCode, SKUColor skuColor)
        {
            return Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Microphones/QuadCast2S/Lights_Black.png"));
        }

        /// <summary>
        /// Builds a new collection on each call holding nine effect types in a fixed order, which
        /// is also the order callers see.
        /// </summary>
        public  ObservableCollection<EffectType> GetSupportSWEffects()
        {
            return new ObservableCollection<EffectType>
            {
                EffectType.UserDefined,
                EffectType.Off,
                EffectType.Solid,
                EffectType.Breathing,
                EffectType.Blinking,
                EffectType.Cycle,
                EffectType.RippleVertical,
                EffectType.MusicFlux,
                EffectType.MusicShine,
            };
        }

        /// <summary>
        /// Together with the two endpoint IDs below, this tells the audio engine which device
        /// endpoints to use; both input and output report the same product ID.
        /// </summary>
        public bool AudioEngineIsMicOnlyMode => true;

        public ushort AudioOutputEndpointProductId => 0x0D84;

        public ushort AudioInputEndpointProductId => 0x0D84;

        /// <summary>
        /// Like the light image, the result does not depend on skuColor.
        /// </summary>
        public Bitmap GetAudioLayoutImage(SKUColor skuColor)
        {
            return Extension.GetBitmap(new Uri("avares://BELDATIX.Assets/Microphones/QuadCast2S/Audios_black.png"));
        }

        /// <summary>
        /// Returns 54 elements, six columns by nine rows, written out by hand instead of computed
        /// in a loop.
        /// </summary>
        public ObservableCollection<LightElement> GetAudioLightLayout()
        {
            var strokeSizeRate = 3;

            // Columns start at 239, 273, 368, 499, 630 and 725, with widths 34, 95, 131, 131, 95
            // and 34 (ending at 759). Rows start at 119 + 104·r and have no gap. Row 0 uses the
            // named codes ESC and F1 to F5. Rows 1 to 8 use ESC + 12·r + column, the same codes
            // that columns 0 to 5 of GetLightKeyLayout assign; keep both in step if either
            // changes.
            return new ObservableCollection<LightElement>
            {
                new LightElement { StartPosition = new(239, 119), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC,  new(0, 0)) },
                new LightElement { StartPosition = new(273, 119), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.F1,   new(1, 0)) },
                new LightElement { StartPosition = new(368, 119), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.F2,   new(2, 0)) },
                new LightElement { StartPosition = new(499, 119), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.F3,   new(3, 0)) },
                new LightElement { StartPosition = new(630, 119), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.F4,   new(4, 0)) },
                new LightElement { StartPosition = new(725, 119), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.F5,   new(5, 0)) },

                new LightElement { StartPosition = new(239, 223), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 12, new(0, 1)) },
                new LightElement { StartPosition = new(273, 223), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 13, new(1, 1)) },
                new LightElement { StartPosition = new(368, 223), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 14, new(2, 1)) },
                new LightElement { StartPosition = new(499, 223), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 15, new(3, 1)) },
                new LightElement { StartPosition = new(630, 223), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 16, new(4, 1)) },
                new LightElement { StartPosition = new(725, 223), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 17, new(5, 1)) },

                new LightElement { StartPosition = new(239, 327), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 24, new(0, 2)) },
                new LightElement { StartPosition = new(273, 327), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 25, new(1, 2)) },
                new LightElement { StartPosition = new(368, 327), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 26, new(2, 2)) },
                new LightElement { StartPosition = new(499, 327), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 27, new(3, 2)) },
                new LightElement { StartPosition = new(630, 327), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 28, new(4, 2)) },
                new LightElement { StartPosition = new(725, 327), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 29, new(5, 2)) },

                new LightElement { StartPosition = new(239, 431), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 36, new(0, 3)) },
                new LightElement { StartPosition = new(273, 431), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 37, new(1, 3)) },
                new LightElement { StartPosition = new(368, 431), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 38, new(2, 3)) },
                new LightElement { StartPosition = new(499, 431), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 39, new(3, 3)) },
                new LightElement { StartPosition = new(630, 431), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 40, new(4, 3)) },
                new LightElement { StartPosition = new(725, 431), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 41, new(5, 3)) },

                new LightElement { StartPosition = new(239, 535), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 48, new(0, 4)) },
                new LightElement { StartPosition = new(273, 535), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 49, new(1, 4)) },
                new LightElement { StartPosition = new(368, 535), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 50, new(2, 4)) },
                new LightElement { StartPosition = new(499, 535), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 51, new(3, 4)) },
                new LightElement { StartPosition = new(630, 535), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 52, new(4, 4)) },
                new LightElement { StartPosition = new(725, 535), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 53, new(5, 4)) },

                new LightElement { StartPosition = new(239, 639), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 60, new(0, 5)) },
                new LightElement { StartPosition = new(273, 639), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 61, new(1, 5)) },
                new LightElement { StartPosition = new(368, 639), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 62, new(2, 5)) },
                new LightElement { StartPosition = new(499, 639), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 63, new(3, 5)) },
                new LightElement { StartPosition = new(630, 639), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 64, new(4, 5)) },
                new LightElement { StartPosition = new(725, 639), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 65, new(5, 5)) },

                new LightElement { StartPosition = new(239, 743), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 72, new(0, 6)) },
                new LightElement { StartPosition = new(273, 743), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 73, new(1, 6)) },
                new LightElement { StartPosition = new(368, 743), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 74, new(2, 6)) },
                new LightElement { StartPosition = new(499, 743), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 75, new(3, 6)) },
                new LightElement { StartPosition = new(630, 743), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 76, new(4, 6)) },
                new LightElement { StartPosition = new(725, 743), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 77, new(5, 6)) },

                new LightElement { StartPosition = new(239, 847), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 84, new(0, 7)) },
                new LightElement { StartPosition = new(273, 847), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 85, new(1, 7)) },
                new LightElement { StartPosition = new(368, 847), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 86, new(2, 7)) },
                new LightElement { StartPosition = new(499, 847), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 87, new(3, 7)) },
                new LightElement { StartPosition = new(630, 847), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 88, new(4, 7)) },
                new LightElement { StartPosition = new(725, 847), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 89, new(5, 7)) },

                new LightElement { StartPosition = new(239, 951), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 96, new(0, 8)) },
                new LightElement { StartPosition = new(273, 951), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 97, new(1, 8)) },
                new LightElement { StartPosition = new(368, 951), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 98, new(2, 8)) },
                new LightElement { StartPosition = new(499, 951), Size = new(131, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 99, new(3, 8)) },
                new LightElement { StartPosition = new(630, 951), Size = new(95, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 100, new(4, 8)) },
                new LightElement { StartPosition = new(725, 951), Size = new(34, 104), FillColorSizeRate = strokeSizeRate, Context = new LightKeyCode(LedKeyCode.ESC + 101, new(5, 8)) },
            };
        }

        /// <summary>
        /// Only the two input equalizer types have entries, so indexing the dictionary with any
        /// other EqualizerType throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public Dictionary<EqualizerType, ObservableCollection<int>> GetSupportedEqualizerGainRanges()
        {
            // Both types get the same five gains, ordered from +8 down to -8 in steps of 4, with 0
            // in the middle; each type gets its own collection instance.
            return new()
            {
                {EqualizerType.InputSimple, new ObservableCollection<int> { 8, 4, 0, -4, -8 } },
                {EqualizerType.InputParametric, new ObservableCollection<int> { 8, 4, 0, -4, -8 } },
            };
        }

        /// <summary>
        /// Always pure red (255, 0, 0), whatever colorCode is passed.
        /// </summary>
        public Color GetMuteIndicatorColor(SKUColor colorCode)
        {
            return Color.FromRgb(255, 0, 0);
        }

        /// <summary>
        /// Unlike the other image getters, this uses CommonUtils.DecodeBitmapFromAsset and passes
        /// the requested height along with the asset URI.
        /// </summary>
        public Bitmap GetVirtualDemoImage(int height)
        {
            return CommonUtils.DecodeBitmapFromAsset(new Uri("avares://BELDATIX.Assets/Microphones/QuadCast2S/RGB.png"), height);
        }
    }
}
