using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace BELDATIX.Controls.Composed.Audio;

public class AudioDriverInstallationModule : UserControl
{
    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    internal StackPanel StackPanelButtons;

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    internal StackPanel StackPanelInformation;

    public static readonly StyledProperty<string> TitleProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("Title", defaultValue: "Title");

    public static readonly StyledProperty<string> SubtitleProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("Subtitle", defaultValue: "Subtitle");

    public static readonly StyledProperty<double> ProgressProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, double>("Progress", defaultValue: 0.0);

    public static readonly StyledProperty<string> InformationProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("Information", defaultValue: "Information");

    public static readonly StyledProperty<string> InformationProgressProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("InformationProgress", defaultValue: "0%");

    public static readonly StyledProperty<AudioDriverInstallationState> StateProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, AudioDriverInstallationState>("State", defaultValue: AudioDriverInstallationState.Installing);

    public static readonly StyledProperty<string> Button1TextProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("Button1Text", defaultValue: null);

    public static readonly StyledProperty<string> Button2TextProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, string>("Button2Text", defaultValue: null);

    public static readonly StyledProperty<ICommand> Button1CommandProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, ICommand>("Button1Command", defaultValue: null);

    public static readonly StyledProperty<ICommand> Button2CommandProperty = AvaloniaProperty.Register<AudioDriverInstallationModule, ICommand>("Button2Command", defaultValue: null);

    public string Title
    {
        get { return GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }

    public string Subtitle
    {
        get { return GetValue(SubtitleProperty); }
        set { SetValue(SubtitleProperty, value); }
    }

    public double Progress
    {
        get { return GetValue(ProgressProperty); }
        set { SetValue(ProgressProperty, value); }
    }

    public string Information
    {
        get { return GetValue(InformationProperty); }
        set { SetValue(InformationProperty, value); }
    }

    public string InformationProgress
    {
        get { return GetValue(InformationProgressProperty); }
        set { SetValue(InformationProgressProperty, value); }
    }

    public AudioDriverInstallationState State
    {
        get { return GetValue(StateProperty); }
        set { SetValue(StateProperty, value); }
    }

    public string Button1Text
    {
        get { return GetValue(Button1TextProperty); }
        set { SetValue(Button1TextProperty, value); }
    }

    public string Button2Text
    {
        get { return GetValue(Button2TextProperty); }
        set { SetValue(Button2TextProperty, value); }
    }

    public ICommand Button1Command
    {
        get { return GetValue(Button1CommandProperty); }
        set { SetValue(Button1CommandProperty, value); }
    }

    public ICommand Button2Command
    {
        get { return GetValue(Button2CommandProperty); }
        set { SetValue(Button2CommandProperty, value); }
    }

    public AudioDriverInstallationModule()
    {
        InitializeComponent();
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == StateProperty)
        {
            StackPanelInformation.IsVisible = State == AudioDriverInstallationState.Installing;
            StackPanelButtons.IsVisible = State != AudioDriverInstallationState.Installing;
        }
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "12.0.4.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            AvaloniaXamlLoader.Load(this);
        }
        StackPanelButtons = this.FindNameScope()?.Find<StackPanel>("StackPanelButtons");
        StackPanelInformation = this.FindNameScope()?.Find<StackPanel>("StackPanelInformation");
    }
}
