/*
 * Avalonia user control that holds a battery's charging status and level as styled properties for
 * its markup to bind to.
 */
using Avalonia;

using Avalonia.Controls;

namespace BELDATIX.Controls.Status
{
    
    public partial class BatteryStatus : UserControl
    {

        /// <summary>
        /// Defaults to NotCharging, is not inherited from parent controls, and binds one-way by
        /// default.
        /// </summary>
        public static readonly StyledProperty<BatteryStatusType> StatusProperty =
            AvaloniaProperty.Register<BatteryStatus, BatteryStatusType>(nameof(Status), BatteryStatusType.NotCharging, false, Avalonia.Data.BindingMode.OneWay);

        public BatteryStatusType Status
        {
            get => GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Starts at 0, is not inherited, and binds one-way; no range check is registered here.
        /// </summary>
        public static readonly StyledProperty<double> LevelProperty =
            AvaloniaProperty.Register<BatteryStatus, double>(nameof(Level), 0, false, Avalonia.Data.BindingMode.OneWay);

        public double Level
        {
            get => GetValue(LevelProperty);
            set => SetValue(LevelProperty, value);
        }

        public BatteryStatus()
        {
            // Loads the paired .axaml markup that builds the control's visual content.
            InitializeComponent();
        }
    }
}
