using Avalonia.Controls;
using Avalonia.Layout;
using BELDATIX.Controls.Localizable;

namespace BELDATIX.Controls
{
    /// <summary>
    /// Stands in a page whose feature is not ready yet: a centred "work in progress" notice.
    /// </summary>
    public class WorkInProgressPanel : Border
    {
        public WorkInProgressPanel()
        {
            var text = new TextBlock
            {
                Text = Localizer.Get("WorkInProgress_Title"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                FontSize = 16,
            };
            text.Bind(TextBlock.ForegroundProperty, text.GetResourceObservable("TextBlockBodyForegroundBrush"));
            Child = text;
        }
    }
}
