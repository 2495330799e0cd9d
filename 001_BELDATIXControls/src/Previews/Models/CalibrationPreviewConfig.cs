using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// Calibration preview configuration, supports three rendering modes (KeyCode is never displayed):
    /// 1. Normal keys: shows DisplayName (Key Name)
    /// 2. Keys with labels: when KeyCode has 3+ printable chars, bottom-left of image handler
    ///    shows up to 4 chars; DisplayName remains Key Name
    /// 3. Controller images: no text; shows actuation point bar + icon only
    /// </summary>
    public partial class CalibrationPreviewConfig : ObservableObject
    {
        /// <summary>
        /// Device image behind the elements; it stays null until assigned, so consumers must handle
        /// a missing image.
        /// </summary>
        [ObservableProperty]
        private Bitmap _image;

        /// <summary>
        /// When true, clicking any area of the device outline creates a free (unsnapped) element.
        /// When false, clicking samples a radius circle and snaps to configured key/controller zones.
        /// </summary>
        [ObservableProperty]
        private bool _freeSelectionMode = false;

        /// <summary>
        /// Base font size for element text, in the same units as Avalonia font sizes.
        /// </summary>
        [ObservableProperty]
        private int _defaultFontSize = 12;

        /// <summary>
        /// Replacing the whole collection raises a property change; adding or removing items raises
        /// only collection events.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<CalibrationElement> _keyLayouts = new ObservableCollection<CalibrationElement>();

        /// <summary>
        /// Raised through RaiseKeyPressed with the action and the element it applies to.
        /// </summary>
        public event Action<KeyPressAction, CalibrationElement> KeyPressed;

        internal void RaiseKeyPressed(KeyPressAction action, CalibrationElement keyElement)
        {
            // Null-conditional call, so raising with no subscribers does nothing.
            KeyPressed?.Invoke(action, keyElement);
        }
    }
}
