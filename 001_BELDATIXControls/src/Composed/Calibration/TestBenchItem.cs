/*
 * Holds one test bench entry's name, pressed flag and integer interval, with no validation or
 * behavior.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using BELDATIX.Controls;

namespace BELDATIX.Controls.Composed.Calibration
{
    public class TestBenchItem
    {
        public string Name { get; set; }
        public bool IsPressed { get; set; }
        public int Interval { get; set; }
    }
}
