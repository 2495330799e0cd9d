using Avalonia;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;

namespace BELDATIX.Controls.Previews.Models
{
    /// <summary>
    /// Key preview configuration, supporting background image and multiple key preview elements.
    /// </summary>
    public partial class KeysPreviewConfig : ObservableObject
    {
        /// <summary>
        /// Resource colors used when vector graphics are rendered in color mode.
        /// </summary>
        public KeyPreviewColors ColorResource { get; set; } = ResourceCache.KeyboardResource;

        /// <summary>
        /// Background image; null until assigned.
        /// </summary>
        [ObservableProperty]
        private Bitmap _image;

        /// <summary>
        /// Base font size for key labels when no other size applies.
        /// </summary>
        [ObservableProperty]
        private int _defaultFontSize = 12;

        /// <summary>
        /// Swapping the collection notifies listeners; edits to items inside notify only through
        /// collection events.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<KeyElement> _keyLayouts = new ObservableCollection<KeyElement>();

        /// <summary>
        /// When true, vector graphics are drawn with color resources; when false, drawn in white.
        /// </summary>
        public bool IsDrawWithColor { get; set; }

        /// <summary>
        /// Invoked only through RaiseKeyPressed, which is internal, so code outside the assembly
        /// can subscribe but not raise it.
        /// </summary>
        public event Action<KeyPressAction, KeyElement> KeyPressed;

        internal void RaiseKeyPressed(KeyPressAction action, KeyElement keyElement)
        {
            // Does nothing when no handler is attached.
            KeyPressed?.Invoke(action, keyElement);
        }
    }
}
