using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// Key preview element with background types (transparent, inaccessible, disabled, icon path),
    /// detail-text visibility control, and a guide line for the detail popup.
    /// </summary>
    public partial class KeyElement : RenderElementBase
    {
        /// <summary>
        /// Marks a key that cannot be reached; shown with its own background type.
        /// </summary>
        [ObservableProperty]
        private bool _isInaccessible;

        /// <summary>
        /// Disabled state; whether the user may change it is governed by CanToggleDisable.
        /// </summary>
        [ObservableProperty]
        private bool _isDisable;

        [ObservableProperty]
        private string _iconPath;

        /// <summary>
        /// Leader line to the detail popup; null when the key has no guide line.
        /// </summary>
        [ObservableProperty]
        private GuidePathSegment _guidePath;

        [ObservableProperty]
        private string _displayName = string.Empty;

        /// <summary>
        /// Whether the key sits under the background image rather than on top of it.
        /// </summary>
        [ObservableProperty]
        private bool _isUnderImage;

        [ObservableProperty]
        private bool _isSelected;

        /// <summary>
        /// Whether the key already has an assignment.
        /// </summary>
        [ObservableProperty]
        private bool _isAssigned;

        /// <summary>
        /// Whether the disable toggle is offered for this key.
        /// </summary>
        [ObservableProperty]
        private bool _canToggleDisable = true;

        /// <summary>
        /// Explicit constructor only forwards to the base, so base initialisation always runs.
        /// </summary>
        public KeyElement() : base()
        {
        }
    }
}
