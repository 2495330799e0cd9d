using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using BELDATIX.Commons;
using BELDATIX.Common.Views;
using Serilog;
using System;
using System.Text.RegularExpressions;

namespace BELDATIX.Views.General;

/// <summary>
/// Displays release notes with enhanced formatting capabilities including headers,
/// bullet points, and clickable links.
/// 
/// <para>
/// Supports three link formats:
/// - Markdown format: [Link Text](URL)
/// - Legacy format: LinkText property matching
/// - Default survey link opened by the legacy format
/// </para>
/// </summary>
public partial class ReleaseNotesView : UserControl
{
    #region Constants

    private const string DefaultSurveyUrl = "https://feedback.example/survey";

    #endregion

    #region Static Fields

    /// <summary>
    /// Regex pattern to match Markdown links: [Text](URL)
    /// </summary>
    private static readonly Regex LinkPattern = new(@"\[([^\]]+)\]\(([^\)]+)\)", RegexOptions.Compiled);

    #endregion

    #region Instance Fields

    private TextBlock? _txtSupportLink;
    
    #endregion

    #region Dependency Properties

    /// <summary>
    /// Release notes content in plain text format (supports Markdown-style formatting)
    /// </summary>
    public static readonly StyledProperty<string> ReleaseNotesProperty =
        AvaloniaProperty.Register<ReleaseNotesView, string>(nameof(ReleaseNotes));

    public string ReleaseNotes
    {
        get => GetValue(ReleaseNotesProperty);
        set => SetValue(ReleaseNotesProperty, value);
    }

    /// <summary>
    /// Legacy link text for backward compatibility (optional)
    /// </summary>
    public static readonly StyledProperty<string> LinkTextProperty =
        AvaloniaProperty.Register<ReleaseNotesView, string>(nameof(LinkText));

    public string LinkText
    {
        get => GetValue(LinkTextProperty);
        set => SetValue(LinkTextProperty, value);
    }

    #endregion

    #region Constructor

    public ReleaseNotesView()
    {
        InitializeComponent();
        ViewModelActivationBehavior.SetEnableAutoIsActive(this, true);
    }

    #endregion

    #region Lifecycle

    /// <summary>
    /// Cleans up event handlers when the control is unloaded
    /// </summary>
    protected override void OnUnloaded(RoutedEventArgs e)
    {
        base.OnUnloaded(e);
        // The legacy handler is detached on unload. Markdown link lambdas are not tracked, so they
        // live as long as their TextBlocks.
        if (_txtSupportLink != null)
        {
            _txtSupportLink.PointerPressed -= SupportLink_PointerPressed;
        }
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        if (_txtSupportLink != null)
        {
            _txtSupportLink.PointerPressed -= SupportLink_PointerPressed;
            _txtSupportLink.PointerPressed += SupportLink_PointerPressed;
        }
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // A new DataContext rebinds both properties to that object. LinkText is bound first so
        // that it is already set when a ReleaseNotes change triggers parsing with it.
        if (change.Property == DataContextProperty)
        {
            BindProperty("LinkTextContent", LinkTextProperty);
            BindProperty("ReleaseNotesContent", ReleaseNotesProperty);
            return;
        }

        // Only a ReleaseNotes change triggers a reparse. A later LinkText change alone leaves the
        // rendered notes as they are.
        if (change.Property == ReleaseNotesProperty)
        {
            // This runs again on every ReleaseNotes change, and each run rebuilds the panel from
            // scratch.
            ParseMarkdownText(ReleaseNotes, LinkText);
        }
    }

    private void BindProperty(string sourcePath, StyledProperty<string> targetProperty)
    {
        // The Source is the DataContext at this moment, not a DataContext-relative binding. That
        // is why it must be rebuilt every time DataContext changes.
        var binding = new Binding { Source = DataContext, Path = sourcePath };
        Bind(targetProperty, binding);
    }

    #endregion

    #region Markdown Parsing

    /// <summary>
    /// Parses markdown-style text and converts it to Avalonia controls with support for:
    /// - Headers: #### Header Text
    /// - Header bullet points: - #### Bullet text
    /// - Nested bullets: "  - Nested bullet text"
    /// - Regular text with clickable Markdown links or legacy LinkText matching
    /// </summary>
    public void ParseMarkdownText(string markdownText, string linkText)
    {
        // Null or blank notes return before the old content is cleared, so the previous notes stay
        // on screen.
        if (string.IsNullOrWhiteSpace(markdownText))
        {
            return;
        }

        // Cleanup previous event handlers
        CleanupSupportLink();

        // Clear existing content
        spReleaseNotes.Children.Clear();

        // Split text by line breaks and process each line
        var lines = markdownText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
        // Each blank line adds 20 to the top margin of the next non-blank line. For example, two
        // blank lines give a 40 margin. Blank lines at the very end add spacing to nothing.
        double nextLineMarginTop = 0;

        foreach (var line in lines)
        {
            // Skip empty lines but add spacing
            if (string.IsNullOrWhiteSpace(line))
            {
                nextLineMarginTop += 20;
                continue;
            }

            Control control;

            // Header detection (4 "#" characters at the start)
            if (line.StartsWith("#### "))
            {
                var headerContent = line.Substring(5);
                control = CreateTextBlock(headerContent, linkText, isHeader: true, marginTop: nextLineMarginTop);
            }
            // Bullet header detection
            else if (line.StartsWith("- #### "))
            {
                // "- #### " is seven characters. For "- #### New", the text kept is "New".
                var bulletContent = line.Substring(7); // Remove "- #### "
                control = CreateBulletPoint(bulletContent, linkText, isHeader: true, marginTop: nextLineMarginTop);
            }
            // Nested bullet detection (2 spaces and a dash at start)
            else if (line.StartsWith("  - "))
            {
                var bulletContent = line.Substring(4); // Remove "  - " (2 spaces + dash + space)
                // Nested bullets are recognised only with exactly two leading spaces. Other
                // indentation falls through to plain text.
                control = CreateBulletPoint(bulletContent, linkText, isHeader: false, marginTop: nextLineMarginTop, leftMargin: 16);
            }
            // Regular text - could contain links
            else
            {
                control = ParseLineWithLinks(line, linkText, marginTop: nextLineMarginTop);
            }

            spReleaseNotes.Children.Add(control);
            nextLineMarginTop = 0; // Reset margin for next line
        }
    }

    /// <summary>
    /// Cleans up event handlers and references to prevent memory leaks
    /// </summary>
    private void CleanupSupportLink()
    {
        if (_txtSupportLink != null)
        {
            _txtSupportLink.PointerPressed -= SupportLink_PointerPressed;
            _txtSupportLink = null;
        }
    }

    #region Control Creation Helpers

    /// <summary>
    /// Creates a text block for headers or regular text
    /// </summary>
    private TextBlock CreateTextBlock(string text, string linkText, bool isHeader, double marginTop)
    {
        var textBlock = ParseLineWithLinks(text, linkText, marginTop);
        
        if (isHeader)
        {
            textBlock.Classes.Add("HeaderText");
        }

        return textBlock;
    }

    /// <summary>
    /// Creates a bullet point grid with bullet symbol and text
    /// </summary>
    private Grid CreateBulletPoint(string text, string linkText, bool isHeader, double marginTop, double leftMargin = 0)
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("16, *"),
            Margin = new Thickness(leftMargin, marginTop, 0, 0)
        };

        // Bullet symbol
        var bulletBlock = new TextBlock
        {
            Text = "•",
            VerticalAlignment = VerticalAlignment.Top,
            TextAlignment = TextAlignment.Center,
            Classes = { "PlainText" }
        };

        if (isHeader)
        {
            bulletBlock.Classes.Add("HeaderText");
        }

        grid.Children.Add(bulletBlock);

        // Content
        var textBlock = ParseLineWithLinks(text, linkText, marginTop: 0);
        
        if (isHeader)
        {
            textBlock.Classes.Add("HeaderText");
        }

        Grid.SetColumn(textBlock, 1);
        grid.Children.Add(textBlock);

        return grid;
    }

    /// <summary>
    /// Parses a line of text for Markdown links and creates a TextBlock with clickable hyperlinks
    /// </summary>
    private TextBlock ParseLineWithLinks(string line, string legacyLinkText, double marginTop)
    {
        var textBlock = new TextBlock
        {
            Classes = { "PlainText" },
            Margin = new Thickness(0, marginTop, 0, 0)
        };

        // Check for Markdown links: [Text](URL)
        var matches = LinkPattern.Matches(line);

        // Markdown links take priority. A line that has any [Text](URL) is never checked for the
        // legacy phrase.
        if (matches.Count > 0)
        {
            ParseMarkdownLinks(textBlock, line, matches);
        }
        // Backward compatibility: Check legacy LinkText property
        else if (!string.IsNullOrEmpty(legacyLinkText) && line.Contains(legacyLinkText, StringComparison.OrdinalIgnoreCase))
        {
            ParseLegacyLink(textBlock, line, legacyLinkText);
        }
        else
        {
            textBlock.Text = line;
        }

        return textBlock;
    }

    /// <summary>
    /// Parses Markdown-style links [Text](URL) within a line
    /// </summary>
    private void ParseMarkdownLinks(TextBlock textBlock, string line, MatchCollection matches)
    {
        var lastIndex = 0;

        foreach (Match match in matches)
        {
            // Add text before the link
            if (match.Index > lastIndex)
            {
                var beforeText = line.Substring(lastIndex, match.Index - lastIndex);
                textBlock.Inlines.Add(new Run(beforeText));
            }

            // Extract link text and URL
            var linkDisplayText = match.Groups[1].Value;
            var url = match.Groups[2].Value;

            // Create clickable link
            var hyperlinkRun = new Run { Text = linkDisplayText, Classes = { "LinkText" } };

            var clickableTextBlock = new TextBlock
            {
                Cursor = new Cursor(StandardCursorType.Hand),
                Height = 16,
                ClipToBounds = false
            };
            // Each link is its own TextBlock inside an InlineUIContainer so it can take a hand
            // cursor and its own pointer handler, which a Run cannot. The lambda captures this
            // match's url, so every link opens its own target.
            clickableTextBlock.Inlines?.Add(hyperlinkRun);
            clickableTextBlock.PointerPressed += (s, e) => OpenUrl(url);

            var hyperlinkContainer = new InlineUIContainer(clickableTextBlock)
            {
                BaselineAlignment = BaselineAlignment.Baseline
            };
            textBlock.Inlines.Add(hyperlinkContainer);

            // Text between matches is emitted as plain Runs. Matches come back in order and do not
            // overlap, so lastIndex only moves forward.
            lastIndex = match.Index + match.Length;
        }

        // Add remaining text after the last link
        if (lastIndex < line.Length)
        {
            textBlock.Inlines.Add(new Run(line.Substring(lastIndex)));
        }
    }

    /// <summary>
    /// Parses legacy link format (backward compatibility)
    /// </summary>
    private void ParseLegacyLink(TextBlock textBlock, string line, string legacyLinkText)
    {
        // The search ignores case, the same as the Contains check that sent the line here. So
        // linkIndex is never -1, and the shown text keeps the line's own casing.
        var linkIndex = line.IndexOf(legacyLinkText, StringComparison.OrdinalIgnoreCase);

        // Text before the link
        if (linkIndex > 0)
        {
            textBlock.Inlines.Add(new Run(line.Substring(0, linkIndex)));
        }

        // Clickable link (default survey URL)
        var hyperlinkRun = new Run { Text = line.Substring(linkIndex, legacyLinkText.Length), Classes = { "LinkText" } };
        textBlock.Inlines.Add(hyperlinkRun);

        // Text after the link
        if (linkIndex + legacyLinkText.Length < line.Length)
        {
            textBlock.Inlines.Add(new Run(line.Substring(linkIndex + legacyLinkText.Length))); 
        }

        // Enable pointer events for the entire TextBlock
        _txtSupportLink = textBlock;
        // The handler is on the whole line's TextBlock, so a click anywhere on the line opens the
        // survey, not just a click on the matched phrase.
        _txtSupportLink.PointerPressed += SupportLink_PointerPressed;
    }

    /// <summary>
    /// Opens a URL in the default system browser
    /// </summary>
    private void OpenUrl(string url)
    {
        try
        {
            var startInfo = CommonUtils.GetLaunchBrowserProcessStartInfo(url);
            // A null start info is logged rather than thrown. Any exception from starting the
            // process is also logged and swallowed, so a bad URL never crashes the view.
            if (startInfo != null)
            {
                System.Diagnostics.Process.Start(startInfo);
            }
            else
            {
                Log.Error($"Failed to create ProcessStartInfo: {url}");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"Failed to open link: {url}");
        }
    }

    /// <summary>
    /// Handles legacy link clicks (backward compatibility)
    /// </summary>
    private void SupportLink_PointerPressed(object? sender, PointerPressedEventArgs e) => OpenUrl(DefaultSurveyUrl);

    #endregion

    #endregion
}
