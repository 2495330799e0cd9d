using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// Calibration preview element with detail-visibility toggle and binding state.
    /// </summary>
    public partial class CalibrationElement : RenderElementBase
    {
        /// <summary>
        /// Path of the icon drawn with the actuation point; no default is set, so it stays null
        /// until assigned.
        /// </summary>
        [ObservableProperty]
        private string _iconPath;

        /// <summary>
        /// Actuation point (0-100). Null means the icon is not rendered.
        /// </summary>
        [ObservableProperty]
        private double? _actuationPoint;

        /// <summary>
        /// Whether rapid trigger mode is enabled for this key.
        /// </summary>
        [ObservableProperty]
        private bool _isRapidTriggerEnabled;

        /// <summary>
        /// Whether press and release values are synchronized.
        /// </summary>
        [ObservableProperty]
        private bool _syncRapidTriggerPressRelease;

        /// <summary>
        /// Rapid trigger press threshold (0-100).
        /// </summary>
        [ObservableProperty]
        private double _rapidTriggerPress;

        /// <summary>
        /// Rapid trigger release threshold (0-100).
        /// </summary>
        [ObservableProperty]
        private double _rapidTriggerRelease;

        /// <summary>
        /// Rounded corner radius.
        /// </summary>
        [ObservableProperty]
        private double _cornerRadius;

        /// <summary>
        /// Selection state set by the preview; generated change notification lets bound visuals
        /// restyle the key.
        /// </summary>
        [ObservableProperty]
        private bool _isSelected;

        /// <summary>
        /// True when a device key is currently pressed and not yet released.
        /// </summary>
        [ObservableProperty]
        private bool _isBinding;

        /// <summary>
        /// Key name shown on the element; starts empty rather than null so text bindings render
        /// nothing instead of failing.
        /// </summary>
        [ObservableProperty]
        private string _displayName = string.Empty;

        /// <summary>
        /// Whether to show the detail icon and text in overlay.
        /// </summary>
        [ObservableProperty]
        private bool _enableDetail = true;

        /// <summary>
        /// Label shown when this key is in binding or completed state.
        /// </summary>
        [ObservableProperty]
        private string _bindingText;
    }
}
