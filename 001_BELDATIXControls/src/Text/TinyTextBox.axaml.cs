/*
 * Extends a text box with optional icon paths, a recording flag and a compact mode, and turns a
 * press on the right icon into a command call plus an event. IsRecording and IsTiny are mirrored
 * into the ":recording" and ":tiny" pseudo-classes for styling. The template supplies a Border
 * named PART_RightIcon, which is looked up after the template is applied. Presses are then
 * hit-tested against a 16 by 16 square at that border's top-left corner, and only while the box
 * holds text.
 */
using Avalonia;
using Avalonia.Controls.Metadata;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using BELDATIX.Controls.Dialogs;
using System;
using System.Windows.Input;

namespace BELDATIX.Controls.Text
{
    [PseudoClasses(":recording", ":tiny")]
    public partial class TinyTextBox : TextBox
    {
        public static readonly StyledProperty<string> LeftIconPathProperty =
                    AvaloniaProperty.Register<TinyTextBox, string>(nameof(LeftIconPath));
        public static readonly StyledProperty<string> RightIconPathProperty =
                    AvaloniaProperty.Register<TinyTextBox, string>(nameof(RightIconPath));
        public static readonly StyledProperty<bool> IsRecordingProperty =
            AvaloniaProperty.Register<TinyTextBox, bool>(nameof(IsRecording));
        public static readonly StyledProperty<string> RightIconTipProperty =
                    AvaloniaProperty.Register<TinyTextBox, string>(nameof(RightIconTip));
        public static readonly StyledProperty<ICommand> CommandProperty =
            AvaloniaProperty.Register<TinyTextBox, ICommand>(nameof(Command));
        public static readonly StyledProperty<object> CommandParameterProperty =
            AvaloniaProperty.Register<TinyTextBox, object>(nameof(CommandParameter));
        /// <summary>
        /// Defaults to true, so ":tiny" is set from construction unless a style or binding clears
        /// it.
        /// </summary>
        public static readonly StyledProperty<bool> IsTinyProperty =
            AvaloniaProperty.Register<TinyTextBox, bool>(nameof(IsTiny), true);

        /// <summary>
        /// Raised after the command step on every accepted right-icon press, even when Command is
        /// null or CanExecute returns false.
        /// </summary>
        public event EventHandler RightIconClicked;

        // Refs
        private Border _PART_RightIcon;

        // Public properties
        public string LeftIconPath
        {
            get => GetValue(LeftIconPathProperty);
            set => SetValue(LeftIconPathProperty, value);
        }
        public string RightIconPath
        {
            get => GetValue(RightIconPathProperty);
            set => SetValue(RightIconPathProperty, value);
        }
        public string RightIconTip
        {
            get => GetValue(RightIconTipProperty);
            set => SetValue(RightIconTipProperty, value);
        }

        /// <summary>
        /// Property for the method to call when the icon is clicked.
        /// </summary>
        public ICommand Command
        {
            get => GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
        public bool IsRecording
        {
            get => GetValue(IsRecordingProperty);
            set => SetValue(IsRecordingProperty, value);
        }
        public bool IsTiny
        {
            get => GetValue(IsTinyProperty);
            set => SetValue(IsTinyProperty, value);
        }

        public TinyTextBox()
        {
            InitializeComponent();
            // Needed because default values raise no change notification, so the default IsTiny of
            // true would not otherwise reach the ":tiny" pseudo-class.
            UpdatePseudoClasses();
        }

        private void UpdatePseudoClasses()
        {
            PseudoClasses.Set(":recording", IsRecording);
            PseudoClasses.Set(":tiny", IsTiny);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Only these two properties affect pseudo-classes; other changes are left to the base
            // class.
            if (change.Property == IsRecordingProperty ||
                change.Property == IsTinyProperty)
            {
                UpdatePseudoClasses();
            }
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            // Set refs
            _PART_RightIcon = e.NameScope.Find<Border>("PART_RightIcon");
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            // Base handling runs first, so normal text box behaviour happens whether or not the
            // icon is hit.
            base.OnPointerPressed(e);

            // check if the pointer is inside part_righticon.
            if (_PART_RightIcon == null || string.IsNullOrEmpty(Text))
                return;
            // The position is relative to the icon border's top-left corner.
            var pointerPoint = e.GetCurrentPoint(_PART_RightIcon);
            // The 16 bound is fixed, not the border's size: a press at (8, 8) passes, while (20,
            // 5) fails on X and is ignored.
            if (pointerPoint.Position.X < 0 ||
                pointerPoint.Position.Y < 0 ||
                pointerPoint.Position.X > 16 ||
                pointerPoint.Position.Y > 16)
            {
                return;
            }

            // The command runs only when CanExecute accepts the current CommandParameter.
            if (Command != null && Command.CanExecute(CommandParameter)) {
                Command.Execute(CommandParameter);
            }

            RightIconClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
