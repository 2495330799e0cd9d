/*
 * Renders one frame of a moving rainbow wave across a grid of lit keys into a FlatBuffers
 * FramesData table. Each Run call measures wall-clock time since the start of the current cycle,
 * snaps Angle to one of four directions and derives the cycle length from Speed. It then projects
 * every key onto that direction, shifts the result by how far the cycle has run, and picks a color
 * from a fixed seven-stop spectrum. Brightness scales each color's lightness before the color is
 * written with the key's position. The caller animates the wave by calling Run again and again on
 * builders it owns.
 */
using Avalonia;
using Avalonia.Media;
using Google.FlatBuffers;
using BELDATIX.Common.Lights;
using BELDATIX.Controls.Colors;
using BELDATIX.Controls.Commons;
using BELDATIX.Controls.Previews.Models;
using LightEngine;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELDATIX.Platform.Services.Gamepad.Effects
{
    internal class WaveEffect : EffectBase
    {
        public Color[] Colors { get; set; }
        public double Angle { get; set; }
        public double Speed { get; internal set; }

        /// <summary>
        /// Start of the current wave cycle; it is set on construction and reset by Run once a cycle
        /// has run its full length.
        /// </summary>
        private DateTime _startTime = DateTime.Now;

        public WaveEffect() : base()
        {
            Type = LightEngine.Strategy.Wave;
        }

        /// <summary>
        /// Snaps Angle in degrees to 0, 90, 180 or 270 by shifting it 45 degrees and bucketing into
        /// quarters. For example 100 becomes 145, then 1.61, then 90; 315 wraps to 0. A value
        /// exactly on a boundary, such as 45, falls to the lower bucket.
        /// </summary>
        private double GetAngle()
        {
            double angle = Angle;

            angle = (angle + 45) % 360;

            angle /= 90;
            if (angle <= 1)
            {
                angle = 0;
            }
            else if (angle <= 2)
            {
                angle = 90;
            }
            else if (angle <= 3)
            {
                angle = 180;
            }
            else
            {
                angle = 270;
            }

            return angle;
        }

        /// <summary>
        /// Turns Speed into a cycle length in seconds between 1 and 30, where a larger Speed gives
        /// a longer cycle. Values above 8 lose 8, and the result is capped at 116 and scaled to a
        /// percentage. Speed 124 gives 116, then 100, then (100 + 2900) / 100 = 30; Speed 8 gives
        /// about 3.
        /// </summary>
        private double GetDuration()
        {
            double speed = Speed;
            if (Speed > 8)
            {
                speed -= 8;
            }
            if (speed > 116)
            {
                speed = 116;
            }

            speed = speed / 116 * 100;

            speed = (100d + speed * 29) / 100;

            return speed;
        }

        /// <summary>
        /// Builds a new array on every call, so Run's in-place rescaling of positions is applied
        /// once per frame and does not build up across frames.
        /// </summary>
        private ColorStop[] GetSupraSpectrumColors()
        {
            return new ColorStop[]
                    {
                        new ColorStop{
                            Color = Color.FromRgb(255, 0, 0),
                            Position = 0
                        },
                        new ColorStop{
                            Color = Color.FromRgb(255, 102, 0),
                            Position = 0.1667,
                        },
                        new ColorStop{
                            Color = Color.FromRgb(247, 181, 0),
                            Position = 0.333,
                        },
                        new ColorStop{
                            Color = Color.FromRgb(109, 212, 0),
                            Position = 0.5,
                        },
                        new ColorStop{
                            Color = Color.FromRgb(0, 157, 255),
                            Position = 0.6667,
                        },
                        new ColorStop{
                            Color = Color.FromRgb(98, 54, 255),
                            Position = 0.8333,
                        },
                        new ColorStop{
                            Color = Color.FromRgb(182, 32, 224),
                            Position = 1,
                        }
                    };
        }

        public override Offset<LightEngine.FramesData> Run(System.Collections.ObjectModel.ObservableCollection<LightElement> keys, FlatBufferBuilder builder, double brightness = 1)
        {
            var angle = GetAngle();
            var duration = GetDuration();
            // When elapsed passes duration the cycle restarts at zero and drops the overshoot:
            // with a 3 s cycle, 3.2 s becomes 0.
            var elapsed = DateTime.Now.Subtract(_startTime).TotalSeconds;

            if (elapsed > duration)
            {
                _startTime = DateTime.Now;
                elapsed = 0;
            }

            // Calculate the percentage of completion, ranging from [0, 1]
            double completion = elapsed / duration;

            ColorStop[] colors = GetSupraSpectrumColors();

            // Grid size comes from the largest key coordinates, so an empty key collection makes
            // Max throw.
            double width = keys.Max(o => ((LightKeyCode)o.Context).Position.X) + 1;
            double height = keys.Max(o => ((LightKeyCode)o.Context).Position.Y) + 1;

            // Pads each side by a seventh, one share per color stop.
            width += width / colors.Length;
            height += height / colors.Length;

            var cx = width / 2d;
            var cy = height / 2d;

            // Compresses the stops by 6/7, so the last stop sits at about 0.857 and 0.5 moves to
            // about 0.4286. This leaves a gap up to 1 where the last color blends back into the
            // first as the wave wraps.
            if (colors[0].Position == 0 && colors[colors.Length - 1].Position == 1)
            {
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i].Position *= (colors.Length - 1) / (double)colors.Length;
                }
            }

            var offsets = new List<Offset<LightEngine.PositionColorMap>>();

            foreach (LightElement key in keys)
            {
                var context = key.Context as LightKeyCode;

                // Calculate the x and y coordinates of the key relative to the center of the sensor
                var keyX = context.Position.X - cx;
                var keyY = context.Position.Y - cy;

                // Convert the angle for rotation to radians then calculate the parametric distance from the center of the sensor for the rotated key
                var angle_rad = angle * Math.PI / 180;
                // Projects the key onto the wave direction: at 0 degrees this is just keyX, and at
                // 90 degrees just keyY.
                var keyD = keyX * Math.Cos(angle_rad) + keyY * Math.Sin(angle_rad);

                // Get the diameter of a circle that encases the sensor
                var content = Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2));

                // Get the position of the wave front as a percentage (i.e. the color position) which ranges from [0, 1]
                var keyP = ((keyD + content / 2) / content - completion) % 1;
                // C# remainder keeps the sign, so a negative value is shifted into [0, 1). A key
                // at 0.1 with completion 0.3 gives -0.2, which becomes 0.8.
                if (keyP < 0)
                {
                    keyP++;
                }

                // Get the local gradient so we can interpolate between its color stops

                double diff;
                ColorStop colorFrom = colors[0];
                ColorStop colorTo = colors[colors.Length - 1];
                double p = 0;

                if (keyP < colors[0].Position)
                {
                    colorFrom = colors[colors.Length - 1];
                    colorTo = colors[0];

                    diff = (keyP + 1) - colorFrom.Position;

                    p = diff / ((colorTo.Position + 1) - (colorFrom.Position));
                }
                else if (keyP > colors[colors.Length - 1].Position)
                {
                    // Past the last stop the color blends from last to first across the wrap. With
                    // keyP 0.93 the diff is 0.073 over a span of 0.143, so p is about 0.5.
                    colorFrom = colors[colors.Length - 1];
                    colorTo = colors[0];

                    diff = keyP - colorFrom.Position;

                    p = diff / ((colorTo.Position + 1) - (colorFrom.Position));
                }
                else
                {
                    // Finds the pair of stops around keyP. For keyP 0.5 the pair is 0.4286 and
                    // 0.5714, which gives p = 0.5.
                    for (int i = 0; i < colors.Length - 1; i++)
                    {
                        if (keyP >= colors[i].Position && keyP <= colors[i + 1].Position)
                        {
                            colorFrom = colors[i];
                            colorTo = colors[i + 1];

                            diff = keyP - colorFrom.Position;

                            p = diff / (colorTo.Position - colorFrom.Position);
                            break;
                        }
                    }
                }

                var color = new HslColor(ColorUtils.InterpolateColor(colorFrom.Color, colorTo.Color, p));

                // Keeps hue and saturation and multiplies lightness by brightness, so 0.5 halves
                // it, with full alpha.
                color = new HslColor(1, color.H, color.S, brightness * color.L);

                var rgb = color.ToRgb();

                Offset<LightEngine.PositionColorMap>? offset = null;

                PositionColorMap.StartPositionColorMap(builder);
                // FlatBuffers builds downward, so the Position struct fields are written Y then X
                // to be read as X then Y. Struct bytes must be the last thing written before
                // AddPosition, because the library checks that the given offset equals the current
                // one.
                builder.Prep(size: 2, additionalBytes: 4);

                builder.PutUshort((ushort)context.Position.Y);
                builder.PutUshort((ushort)context.Position.X);

                PositionColorMap.AddPosition(builder, new Offset<LightEngine.Position>(builder.Offset));    // Arg 2: Offset of the position struct
                // Color is an inline three-byte struct, written in reverse order like Position:
                // B, G and then R. Its bytes are put here before AddColor takes the current offset.
                builder.Prep(size: 1, additionalBytes: 3);

                builder.PutByte(rgb.B);
                builder.PutByte(rgb.G);
                builder.PutByte(rgb.R);

                PositionColorMap.AddColor(builder, new Offset<global::Common.Color>(builder.Offset));           // Arg 3: Offset of the color struct

                offset = PositionColorMap.EndPositionColorMap(builder);

                offsets.Add(offset.Value);
            }

            // Collects the per-key entries, in key order, into one vector and wraps them in the
            // FramesData table whose offset is returned for the caller to finish.
            var positionColorVector = LightEngine.FramesData.CreatePositionColorVector(builder, offsets.ToArray());
            return LightEngine.FramesData.CreateFramesData(builder, positionColorVector);
        }
    }
}
