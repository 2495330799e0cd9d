using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Input;
using System.Windows.Input;
using BELDATIX.Controls.Buttons;
namespace BELDATIX.Controls.Containers;
public class HeaderedOverlay : ContentControl
{
    public static readonly StyledProperty<string> HeaderProperty = AvaloniaProperty.Register<HeaderedOverlay, string>(
        nameof(Header),
        enableDataValidation: true);
    public string Header 
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public static readonly StyledProperty<string> PrimaryTextProperty = AvaloniaProperty.Register<HeaderedOverlay, string>(
        nameof(PrimaryText),
        enableDataValidation: true);
    public string PrimaryText
    {
        get => GetValue(PrimaryTextProperty);
        set => SetValue(PrimaryTextProperty, value);
    }

    public static readonly StyledProperty<string> SecondaryTextProperty = AvaloniaProperty.Register<HeaderedOverlay, string>(
        nameof(SecondaryText),
        enableDataValidation: true);
    public string SecondaryText
    {
        get => GetValue(SecondaryTextProperty);
        set => SetValue(SecondaryTextProperty, value);
    }

    public static readonly StyledProperty<string> SearchTextProperty = AvaloniaProperty.Register<HeaderedOverlay, string>(
        nameof(SearchText),
        defaultBindingMode: Avalonia.Data.BindingMode.TwoWay,
        enableDataValidation: true);
    public string SearchText
    {
        get => GetValue(SearchTextProperty);
        set => SetValue(SearchTextProperty, value);
    }

    public static readonly StyledProperty<ICommand> PrimaryCommandProperty = AvaloniaProperty.Register<HeaderedOverlay, ICommand>(
            nameof(PrimaryCommand));
    public ICommand PrimaryCommand
    {
        get => GetValue(PrimaryCommandProperty);
        set => SetValue(PrimaryCommandProperty, value);
    }

    public static readonly StyledProperty<object> PrimaryCommandParameterProperty = AvaloniaProperty.Register<HeaderedOverlay, object>(
            nameof(PrimaryCommandParameter));
    public object PrimaryCommandParameter
    {
        get => GetValue(PrimaryCommandParameterProperty);
        set => SetValue(PrimaryCommandParameterProperty, value);
    }

    public static readonly StyledProperty<ICommand> SecondaryCommandProperty = AvaloniaProperty.Register<HeaderedOverlay, ICommand>(
            nameof(SecondaryCommand));
    public ICommand SecondaryCommand
    {
        get => GetValue(SecondaryCommandProperty);
        set => SetValue(SecondaryCommandProperty, value);
    }

    public static readonly StyledProperty<object> SecondaryCommandParameterProperty = AvaloniaProperty.Register<HeaderedOverlay, object>(
            nameof(SecondaryCommandParameter));
    public object SecondaryCommandParameter
    {
        get => GetValue(SecondaryCommandParameterProperty);
        set => SetValue(SecondaryCommandParameterProperty, value);
    }

    public static readonly StyledProperty<bool> SearchBoxIsVisibleProperty = AvaloniaProperty.Register<HeaderedOverlay, bool>(
            nameof(SearchBoxIsVisible),
            defaultValue: true);
    
    public bool SearchBoxIsVisible 
    {
        get => GetValue(SearchBoxIsVisibleProperty);
        set => SetValue(SearchBoxIsVisibleProperty, value);
    }


    private TextBox _PART_HeaderText;
    private StackPanel _PART_HeaderLabel;
    private ActionIcon _PART_HeaderEdit;
    private BELDATIX.Controls.Text.TinyTextBox _PART_SearchBox;
    private string _headerBeforeEdit;

    public HeaderedOverlay()
    {
        InitializeComponent();
    }

    protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
    {
        base.OnApplyTemplate(e);

        _PART_HeaderEdit = e.NameScope.Find<ActionIcon>("PART_HeaderEdit");
        _PART_HeaderText = e.NameScope.Find<TextBox>("PART_HeaderText");
        _PART_HeaderLabel = e.NameScope.Find<StackPanel>("PART_HeaderLabel");
        _PART_SearchBox = e.NameScope.Find<BELDATIX.Controls.Text.TinyTextBox>("PART_SearchBox");

        if(_PART_HeaderEdit is null || _PART_HeaderLabel is null || _PART_HeaderText is null || _PART_SearchBox is null)
        {
            return;
        }

        _PART_SearchBox.RightIconClicked += (s, a) =>
        {
            SearchText = string.Empty;
        };

        _PART_HeaderEdit.Click += (s, b) =>
        {
            _headerBeforeEdit = Header;
            _PART_HeaderText.Text = Header;
            SetHeaderEditMode(true);
        };

        _PART_HeaderLabel.DoubleTapped += (s, c) =>
        {
            _headerBeforeEdit = Header;
            _PART_HeaderText.Text = Header;
            SetHeaderEditMode(true);
        };

        _PART_HeaderLabel.PointerEntered += (s, f) =>
        {
            if(_PART_HeaderEdit != null)
            {
                _PART_HeaderEdit.IsVisible = true;
            }
        };

        _PART_HeaderLabel.PointerExited += (s, h) =>
        {
            if (_PART_HeaderEdit != null)
            {
                _PART_HeaderEdit.IsVisible = false;
            }
        };

        _PART_HeaderText.TextChanged += (s, m) =>
        {
            var text = _PART_HeaderText.Text?.Trim();
            if(!string.IsNullOrEmpty(text))
            {
                Header = text;
            }
        };

        _PART_HeaderText.KeyUp += (s, o) =>
        {
            if (o.Key == Key.Enter)
            {
                var text = _PART_HeaderText.Text?.Trim();
                if(string.IsNullOrEmpty(text))
                {
                    return;
                }
                Header = text;
                SetHeaderEditMode(false);
            }
            if (o.Key == Key.Escape)
            {
                Header = _headerBeforeEdit;
                SetHeaderEditMode(false);
            }
        };
               
    }

    private void SetHeaderEditMode(bool editing)
    {
        if (_PART_HeaderText != null && _PART_HeaderLabel != null && _PART_HeaderEdit != null)
        {
            _PART_HeaderText.IsVisible = editing;
            _PART_HeaderLabel.IsVisible = !editing;
            _PART_HeaderEdit.IsVisible = false;
        }
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
