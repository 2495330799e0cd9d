/*
 * Drives a firmware-update panel from a single State value: whenever State changes,
 * OnPropertyChanged calls UpdateState, which resets the subtitle, button and image parts and then
 * fills in the title, button text, button enabled flag and subtitle for that state. Title,
 * ButtonText and ButtonIsEnabled are written through their styled properties, while the subtitle
 * text and the visibility of the button and image are set directly on the named parts. A tap
 * handler then acts on the current state, either hiding the panel after a finished update or
 * opening a support page in the browser after a failed one.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Input;
using Avalonia.VisualTree;
using BELDATIX.Commons;
using System.Diagnostics;
using System.Windows.Input;
using Serilog;

namespace BELDATIX.Controls
{
    public partial class UpdateFirmwarePanel : UserControl
    {
        /// <summary>
        /// The default state is Unkown, and assigning a property its current value raises no
        /// change, so UpdateState does not run until State is first set to another value; until
        /// then the parts keep their XAML values.
        /// </summary>
        public static readonly StyledProperty<UpdateFirmwareState> StateProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, UpdateFirmwareState>(nameof(State), UpdateFirmwareState.Unkown);
        public static readonly StyledProperty<string?> ButtonTextProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, string?>(nameof(ButtonText));
        public static readonly StyledProperty<bool> ButtonIsEnabledProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, bool>(nameof(ButtonIsEnabled), true);
        /// <summary>
        /// Command and CommandParameter are exposed here for binding only; no code in this class
        /// invokes them.
        /// </summary>
        public static readonly StyledProperty<ICommand?> CommandProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, ICommand?>(nameof(Command));
        public static readonly StyledProperty<object?> CommandParameterProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, object?>(nameof(CommandParameter));
        public static readonly StyledProperty<string?> TitleProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, string?>(nameof(Title));
        /// <summary>
        /// Subtitle is declared for binding, but UpdateState writes the subtitle text straight to
        /// PART_Subtitle rather than to this property.
        /// </summary>
        public static readonly StyledProperty<string?> SubtitleProperty = AvaloniaProperty.Register<UpdateFirmwarePanel, string?>(nameof(Subtitle));

        public UpdateFirmwareState State
        {
            get => GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public string? ButtonText
        {
            get => GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public bool ButtonIsEnabled
        {
            get => GetValue(ButtonIsEnabledProperty);
            set => SetValue(ButtonIsEnabledProperty, value);
        }

        public ICommand? Command
        {
            get => GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object? CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string? Title
        {
            get => GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string? Subtitle
        {
            get => GetValue(SubtitleProperty);
            set => SetValue(SubtitleProperty, value);
        }

        public UpdateFirmwarePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a change of State triggers UpdateState. The Title, ButtonText and ButtonIsEnabled
        /// writes made inside UpdateState re-enter this override but fail the check, so there is no
        /// recursion.
        /// </summary>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == StateProperty)
            {
                UpdateState();
            }
        }

        private void UpdateState()
        {
            // This reset is shared by every state. It clears the plain text and any inline runs
            // left by UpdateFailed, shows the button and hides the image, so each case only sets
            // what differs. A State outside the switch gets just this reset and keeps the previous
            // Title and button text.
            PART_Subtitle.Text = "";
            PART_Subtitle.Inlines = null;
            PART_Button.IsVisible = true;
            PART_Image.IsVisible = false;

            switch (State)
            {
                case UpdateFirmwareState.FirmwareAvailable:
                    ButtonIsEnabled = true;
                    ButtonText = "Update Firmware";
                    Title = "Update Available!";
                    PART_Subtitle.Text = "Looks like your device is primed and ready for some updates. \r\nThey just grow up so fast, don't they? 🥲";
                    break;
                // PlugInDongle is the only state that shows the image; the other cases either hide
                // it again or rely on the reset above.
                case UpdateFirmwareState.PlugInDongle:
                    PART_Image.IsVisible = true;
                    ButtonIsEnabled = false;
                    ButtonText = "Waiting...";
                    Title = "Even more firmware incoming...";
                    PART_Subtitle.Text = "Insert your device’s dongle directly into your \r\ncomputer to continue.";
                    break;
                case UpdateFirmwareState.PlugInWirelessProduct:
                    PART_Image.IsVisible = false;
                    ButtonIsEnabled = false;
                    ButtonText = "Waiting...";
                    Title = "Even more firmware incoming...";
                    PART_Subtitle.Text = "Insert your wireless device directly into your \r\ncomputer to continue.";
                    break;
                case UpdateFirmwareState.RequiresElevation:
                    ButtonIsEnabled = false;
                    ButtonText = "Update Firmware";
                    Title = "Administrator Required";
                    PART_Subtitle.Text = "This firmware update requires administrator privileges. \r\nPlease close and relaunch the app as an administrator to continue.";
                    break;
                case UpdateFirmwareState.UpdatingDongle:
                    PART_Image.IsVisible = false;
                    ButtonIsEnabled = false;
                    ButtonText = "Updating...";
                    Title = "Updating Firmware...";
                    PART_Subtitle.Text = "This may take a few minutes, but hang in there \r\n(and please, do *not* disconnect your device)!";
                    break;
                case UpdateFirmwareState.UpdatingWirelessProduct:
                    PART_Image.IsVisible = false;
                    ButtonIsEnabled = false;
                    ButtonText = "Updating...";
                    Title = "Updating Firmware...";
                    PART_Subtitle.Text = "This may take a few minutes, but hang in there \r\n(and please, do *not* disconnect your device)!";
                    break;
                case UpdateFirmwareState.UpdatingWiredProduct:
                    ButtonIsEnabled = false;
                    ButtonText = "Updating...";
                    Title = "Updating Firmware...";
                    PART_Subtitle.Text = "This may take a few minutes, but hang in there \r\n(and please, do *not* disconnect your device).";
                    break;
                // The failure message is built as inlines so that the "support team" run can carry
                // the LinkText class. Assigning Inlines takes the place of the plain Text cleared
                // in the reset.
                case UpdateFirmwareState.UpdateFailed:
                    ButtonIsEnabled = true;
                    ButtonText = "Retry Update";
                    Title = "Update Failed";

                    var subtitle = new InlineCollection();
                    subtitle.Add(new Run("Sorry about that! Try running the update again, and be sure your device is connected directly to your PC, not through a dock. Still not working? Reach out to our "));
                    subtitle.Add(new Run { Text = "support team", Classes = { "LinkText" } });
                    subtitle.Add(new Run("."));
                    PART_Subtitle.Inlines = subtitle;
                    break;
                // UpdateComplete hides the button and leaves ButtonText and ButtonIsEnabled at
                // whatever the previous state set.
                case UpdateFirmwareState.UpdateComplete:
                    PART_Button.IsVisible = false;
                    Title = "Update Complete!";
                    PART_Subtitle.Text = "Congratulations, you're the newest owner of some successfully updated devices. You must be so proud. 🥹";
                    break;
            }
        }

        /// <summary>
        /// This tap handler's effect depends on State. After UpdateComplete it hides the whole
        /// panel, after UpdateFailed it starts the browser with the support page, and in any other
        /// state it does nothing.
        /// </summary>
        private void GetSupport(object? sender, TappedEventArgs e)
        {
            if (State == UpdateFirmwareState.UpdateComplete)
            {
                IsVisible = false;
            }

            if (State == UpdateFirmwareState.UpdateFailed)
            {
                // The start-info helper may return null, in which case no process is started.
                var psi = CommonUtils.GetLaunchBrowserProcessStartInfo("https://support.example/pages/support");
                if (psi != null)
                    Process.Start(psi);
            }
        }
    }
}
