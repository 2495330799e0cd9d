using System;
using Avalonia.Input;

namespace BELDATIX.Controls.Text
{
    /// <summary>
    /// A text box that reports each key press and release before the box itself handles it, so a
    /// handler can still see keys such as Escape or Enter that the box would consume.
    /// </summary>
    public class TextBox : Avalonia.Controls.TextBox
    {
        public event EventHandler<KeyEventArgs>? PreKeyDown;

        public event EventHandler<KeyEventArgs>? PreKeyUp;

        /// <summary>
        /// A plain text box takes the theme's TextBox look; derived boxes keep their own styles.
        /// </summary>
        protected override Type StyleKeyOverride =>
            GetType() == typeof(TextBox) ? typeof(Avalonia.Controls.TextBox) : base.StyleKeyOverride;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            PreKeyDown?.Invoke(this, e);
            if (!e.Handled)
                base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            PreKeyUp?.Invoke(this, e);
            if (!e.Handled)
                base.OnKeyUp(e);
        }
    }
}
