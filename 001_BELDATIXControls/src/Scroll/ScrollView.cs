/*
 * A ScrollViewer subclass whose constructor adds an embedded Avalonia style sheet to each new
 * instance.
 */
using Avalonia.Controls;
using System;

namespace BELDATIX.Controls.Scroll;

public class ScrollView : ScrollViewer
{

    public ScrollView()
    {
        // Styles added here apply to this control and its descendants, not application-wide.
        Styles.Add(new Avalonia.Markup.Xaml.Styling.StyleInclude(new Uri("avares://BELDATIX.Controls/Scroll/Styles/ScrollViewStyles.axaml"))
        {
            Source = new Uri("avares://BELDATIX.Controls/Scroll/Styles/ScrollViewStyles.axaml")
        });
    }
}
