/*
 * Shows a status toast whose message is rendered as a row of text blocks, with emoji runs kept
 * apart from plain text. The styled properties hold the status, progress, message, button text and
 * two command/parameter pairs for use by the markup. Whenever the template is applied or Message
 * changes, UpdateText empties the content panel and rebuilds it from the segments that
 * EmojiTextSplitter returns. Plain-text segments get the "Message" style class and emoji segments
 * do not, so the two can be styled differently.
 */
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia;
using BELDATIX.Controls.Commons;
using System.Windows.Input;
using Avalonia.Styling;

namespace BELDATIX.Controls.Status;

public partial class ToastStatus : UserControl
{
    /// <summary>
    /// Status defaults to Busy and Progress to 0. The string and command properties are registered
    /// without a default, so they start as null.
    /// </summary>
    public static readonly StyledProperty<StatusIconType> StatusProperty =
        AvaloniaProperty.Register<ToastStatus, StatusIconType>(nameof(Status), StatusIconType.Busy);
    public static readonly StyledProperty<double> ProgressProperty =
        AvaloniaProperty.Register<ToastStatus, double>(nameof(Progress), 0);
    public static readonly StyledProperty<string> MessageProperty =
        AvaloniaProperty.Register<ToastStatus, string>(nameof(Message));
    public static readonly StyledProperty<string> ButtonTextProperty =
        AvaloniaProperty.Register<ToastStatus, string>(nameof(ButtonText));
    public static readonly StyledProperty<ICommand> CommandProperty =
        AvaloniaProperty.Register<ToastStatus, ICommand>(nameof(Command));
    public static readonly StyledProperty<string> CommandParameterProperty =
        AvaloniaProperty.Register<ToastStatus, string>(nameof(CommandParameter));
    public static readonly StyledProperty<ICommand> CloseCommandProperty =
        AvaloniaProperty.Register<ToastStatus, ICommand>(nameof(CloseCommand));
    public static readonly StyledProperty<string> CloseCommandParameterProperty =
        AvaloniaProperty.Register<ToastStatus, string>(nameof(CloseCommandParameter));

    public StatusIconType Status
    {
        get => GetValue(StatusProperty);
        set => SetValue(StatusProperty, value);
    }

    public double Progress
    {
        get => GetValue(ProgressProperty);
        set => SetValue(ProgressProperty, value);
    }

    public string Message
    {
        get => GetValue(MessageProperty);
        set => SetValue(MessageProperty, value);
    }

    public string ButtonText
    {
        get => GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }

    public ICommand Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public string CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public ICommand CloseCommand
    {
        get => GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    public string CloseCommandParameter
    {
        get => GetValue(CloseCommandParameterProperty);
        set => SetValue(CloseCommandParameterProperty, value);
    }

    public ToastStatus()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Rebuilding here covers a Message that was set before the template existed, since no change
    /// notification would rebuild it later.
    /// </summary>
    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);
        UpdateText();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // Only Message changes rebuild the blocks. Changes to any other property leave the panel
        // as it is.
        if (change.Property == MessageProperty)
        {
            UpdateText();
        }
    }

    private void UpdateText()
    {
        // Clearing first makes each call replace the previous blocks instead of adding to them. A
        // null or empty Message therefore leaves the panel empty.
        PART_Content.Children.Clear();

        if (string.IsNullOrEmpty(Message))
        {
            return;
        }

        // Each segment becomes its own TextBlock, added in the order the splitter returns them.
        var segments = EmojiTextSplitter.SplitTextWithEmojis(Message);

        foreach (var segment in segments)
        {
            var textBlock = new TextBlock { Text = segment.Text };
            // Emoji segments skip the class, so styles that select "Message" apply only to the
            // plain text.
            if (!segment.IsEmoji)
            {
                textBlock.Classes.Add("Message");
            }
            PART_Content.Children.Add(textBlock);
        }
    }
}
