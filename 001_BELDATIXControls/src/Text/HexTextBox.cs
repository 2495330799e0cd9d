using System;
using System.Linq;
using Avalonia.Input;

namespace BELDATIX.Controls.Text
{
    /// <summary>
    /// A box for a colour's hex code: up to six characters, hex digits only.
    /// </summary>
    public class HexTextBox : TextBox
    {
        public HexTextBox()
        {
            MaxLength = 6;
        }

        protected override Type StyleKeyOverride => typeof(Avalonia.Controls.TextBox);

        protected override void OnTextInput(TextInputEventArgs e)
        {
            if (e.Text != null && !e.Text.All(Uri.IsHexDigit))
            {
                e.Handled = true;
                return;
            }
            base.OnTextInput(e);
        }
    }
}
