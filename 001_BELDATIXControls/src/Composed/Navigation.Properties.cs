/*
 * Declares the bindable surface of the Navigation control: flags, header texts, commands, item
 * collections for the general, profile, device, paired-device and app sections, sound-device lists
 * and a settings entry. Scalar values are styled properties kept in Avalonia's value store, so
 * styles, templates and bindings can all set them through GetValue and SetValue. Collections and
 * selections are direct properties backed by private fields, and their wrappers call SetAndRaise
 * so a change notification fires only when a different value is assigned. Each section pairs a
 * public source collection with a private Visible collection of the same item type.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using BELDATIX.Controls.Composed.Models;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BELDATIX.Controls.Composed
{
    public partial class Navigation
        : UserControl
    {
        /// <summary>
        /// Registered without a default, so it reads false until a style, binding or setter changes
        /// it. The nameof argument keeps the registered name in step with the wrapper below, which
        /// XAML and bindings resolve by name.
        /// </summary>
        public static readonly StyledProperty<bool> IsCollapsedProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(IsCollapsed));

        /// <summary>
        /// enableDataValidation lets a binding on this property pass validation errors back to the
        /// control instead of dropping them. Flags registered without it, such as IsCollapsed, take
        /// no part in that.
        /// </summary>
        public static readonly StyledProperty<bool> IsBetaProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(IsBeta), enableDataValidation: true);

        /// <summary>
        /// Command and CommandParameter are separate styled properties, so a binding can replace
        /// either one on its own. Each reads null until set.
        /// </summary>
        public static readonly StyledProperty<ICommand> CommandProperty =
            AvaloniaProperty.Register<Navigation, ICommand>(nameof(Command));

        public static readonly StyledProperty<object> CommandParameterProperty =
            AvaloniaProperty.Register<Navigation, object>(nameof(CommandParameter));

        /// <summary>
        /// The accessors read and write the instance's SelectedItem. Because the default mode is
        /// TwoWay, a plain XAML binding pushes a selection made in the control back to its source
        /// without asking for Mode=TwoWay.
        /// </summary>
        public static readonly DirectProperty<Navigation, INavigationItem> SelectedItemProperty =
            AvaloniaProperty.RegisterDirect<Navigation, INavigationItem>(nameof(SelectedItem), o => o.SelectedItem, (o, v) => o.SelectedItem = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// Collections are direct rather than styled properties, so the reference lives in a field
        /// and a style setter cannot supply it. TwoWay is the default here as well, so a new
        /// collection assigned from inside the control flows back to a bound source.
        /// </summary>
        public static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> GeneralItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(GeneralItems), o => o.GeneralItems, (o, v) => o.GeneralItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// Registered as a private field with private accessors, so code outside Navigation cannot
        /// read or assign this property through them. Outside callers work with the public
        /// GeneralItems instead.
        /// </summary>
        private static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> VisibleGeneralItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(VisibleGeneralItems), o => o.VisibleGeneralItems, (o, v) => o.VisibleGeneralItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// Unlike IsCollapsed, the ShowProfile, ShowDevices and ShowApps toggles default to true
        /// and read true until they are set otherwise.
        /// </summary>
        public static readonly StyledProperty<bool> ShowProfileProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(ShowProfile), defaultValue: true);

        /// <summary>
        /// Header texts are plain styled strings with fixed defaults. A local value, binding or
        /// style replaces the default; clearing that value brings the default back.
        /// </summary>
        public static readonly StyledProperty<string> ProfileHeaderTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(ProfileHeaderText), defaultValue: "PROFILE", enableDataValidation: true);

        public static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> ProfileItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(ProfileItems), o => o.ProfileItems, (o, v) => o.ProfileItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        private static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> VisibleProfileItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(VisibleProfileItems), o => o.VisibleProfileItems, (o, v) => o.VisibleProfileItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        public static readonly StyledProperty<bool> ShowDevicesProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(ShowDevices), defaultValue: true);

        public static readonly StyledProperty<string> DevicesHeaderTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(DevicesHeaderText), defaultValue: "DEVICES", enableDataValidation: true);

        public static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> DeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(DeviceItems), o => o.DeviceItems, (o, v) => o.DeviceItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        private static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> VisibleDeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(VisibleDeviceItems), o => o.VisibleDeviceItems, (o, v) => o.VisibleDeviceItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// No defaultValue is given, so ShowPairedDevices reads false, while the other three
        /// section toggles read true.
        /// </summary>
        public static readonly StyledProperty<bool> ShowPairedDevicesProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(ShowPairedDevices));

        public static readonly StyledProperty<string> PairedDevicesHeaderTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(PairedDevicesHeaderText), defaultValue: "INSTANT PAIR DEVICE", enableDataValidation: true);

        public static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> PairedDeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(PairedDeviceItems), o => o.PairedDeviceItems, (o, v) => o.PairedDeviceItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// Unlike the other Visible collections, this one is registered without defaultBindingMode
        /// or enableDataValidation. Bindings to it therefore fall back to OneWay and do not report
        /// validation errors.
        /// </summary>
        private static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> VisiblePairedDeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(VisiblePairedDeviceItems), o => o.VisiblePairedDeviceItems, (o, v) => o.VisiblePairedDeviceItems = v)!;

        public static readonly StyledProperty<bool> ShowAppsProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(ShowApps), defaultValue: true);

        public static readonly StyledProperty<string> AppsHeaderTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(AppsHeaderText), defaultValue: "APPS", enableDataValidation: true);

        public static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> AppItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(AppItems), o => o.AppItems, (o, v) => o.AppItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        private static readonly DirectProperty<Navigation, ObservableCollection<INavigationItem>> VisibleAppItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<INavigationItem>>(nameof(VisibleAppItems), o => o.VisibleAppItems, (o, v) => o.VisibleAppItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// The sound entry has its own text, icon path and visibility, apart from the
        /// collection-driven sections. IsSoundItemVisible is given an explicit false default.
        /// </summary>
        public static readonly StyledProperty<string> SoundItemTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(SoundItemText), defaultValue: "Sound", enableDataValidation: true);

        public static readonly StyledProperty<string> SoundItemIconPathProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(SoundItemIconPath), defaultValue: string.Empty, enableDataValidation: true);

        public static readonly StyledProperty<bool> IsSoundItemVisibleProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(IsSoundItemVisible), defaultValue: false, enableDataValidation: true);

        /// <summary>
        /// The output and input selections are independent direct properties, each TwoWay by
        /// default. A selection is stored exactly as given, whether or not it appears in the
        /// matching device collection.
        /// </summary>
        public static readonly DirectProperty<Navigation, ISoundDeviceItem> SelectedOutputSoundDeviceItemProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ISoundDeviceItem>(nameof(SelectedOutputSoundDeviceItem), o => o.SelectedOutputSoundDeviceItem, (o, v) => o.SelectedOutputSoundDeviceItem = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        public static readonly DirectProperty<Navigation, ISoundDeviceItem> SelectedInputSoundDeviceItemProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ISoundDeviceItem>(nameof(SelectedInputSoundDeviceItem), o => o.SelectedInputSoundDeviceItem, (o, v) => o.SelectedInputSoundDeviceItem = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// These collections hold ISoundDeviceItem rather than INavigationItem, so they are typed
        /// apart from the navigation sections and cannot be swapped with them.
        /// </summary>
        public static readonly DirectProperty<Navigation, ObservableCollection<ISoundDeviceItem>> OutputSoundDeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<ISoundDeviceItem>>(nameof(OutputSoundDeviceItems), o => o.OutputSoundDeviceItems, (o, v) => o.OutputSoundDeviceItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        public static readonly DirectProperty<Navigation, ObservableCollection<ISoundDeviceItem>> InputSoundDeviceItemsProperty =
            AvaloniaProperty.RegisterDirect<Navigation, ObservableCollection<ISoundDeviceItem>>(nameof(InputSoundDeviceItems), o => o.InputSoundDeviceItems, (o, v) => o.InputSoundDeviceItems = v, defaultBindingMode: BindingMode.TwoWay, enableDataValidation: true)!;

        /// <summary>
        /// The settings entry mirrors the sound entry's text and icon-path pair. Its visibility
        /// flag below is registered without a default, so it reads false.
        /// </summary>
        public static readonly StyledProperty<string> SettingsItemTextProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(SettingsItemText), defaultValue: "Settings", enableDataValidation: true);

        public static readonly StyledProperty<string> SettingsItemIconPathProperty =
            AvaloniaProperty.Register<Navigation, string>(nameof(SettingsItemIconPath), defaultValue: string.Empty, enableDataValidation: true);

        public static readonly StyledProperty<bool> IsSettingsItemVisibleProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(IsSettingsItemVisible), enableDataValidation: true);

        public static readonly StyledProperty<bool> IsAttentionNeededForSettingsProperty =
            AvaloniaProperty.Register<Navigation, bool>(nameof(IsAttentionNeededForSettings), enableDataValidation: true);

        /// <summary>
        /// This command pair is separate from Command and CommandParameter, so settings clicks can
        /// target a different command and parameter than the general one.
        /// </summary>
        public static readonly StyledProperty<ICommand> SettingsClickedCommandProperty =
            AvaloniaProperty.Register<Navigation, ICommand>(nameof(SettingsClickedCommand));

        public static readonly StyledProperty<object> SettingsClickedCommandParameterProperty =
            AvaloniaProperty.Register<Navigation, object>(nameof(SettingsClickedCommandParameter));
    

        /// <summary>
        /// Reading returns the effective value after styles, bindings and local values are applied.
        /// Assigning sets a local value, which takes priority over style setters.
        /// </summary>
        public bool IsCollapsed
        {
            get => GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        public bool IsBeta
        {
            get => GetValue(IsBetaProperty);
            set => SetValue(IsBetaProperty, value);
        }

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

        /// <summary>
        /// Backing field for GeneralItems. Assign it only through the wrapper below, because
        /// writing the field directly skips the change notification that bindings depend on.
        /// </summary>
        private ObservableCollection<INavigationItem> _generalItems;

        /// <summary>
        /// SetAndRaise compares the old and new reference, so assigning the same collection again
        /// raises nothing. Adding or removing items raises CollectionChanged on the collection
        /// itself, not a property change here.
        /// </summary>
        public ObservableCollection<INavigationItem> GeneralItems
        {
            get => _generalItems;
            set => SetAndRaise(GeneralItemsProperty, ref _generalItems, value);
        }

        private ObservableCollection<INavigationItem> _visibleGeneralItems;

        /// <summary>
        /// This private wrapper matches the private registration. Assigning through it raises the
        /// change, so the control's own bindings see the new collection.
        /// </summary>
        private ObservableCollection<INavigationItem> VisibleGeneralItems
        {
            get => _visibleGeneralItems;
            set => SetAndRaise(VisibleGeneralItemsProperty, ref _visibleGeneralItems, value);
        }

        public bool ShowProfile
        {
            get => GetValue(ShowProfileProperty);
            set => SetValue(ShowProfileProperty, value);
        }

        public string ProfileHeaderText
        {
            get => GetValue(ProfileHeaderTextProperty);
            set => SetValue(ProfileHeaderTextProperty, value);
        }

        private ObservableCollection<INavigationItem> _profileItems;

        /// <summary>
        /// Same pattern as GeneralItems: replacing the instance notifies through
        /// ProfileItemsProperty, while editing it in place notifies only through the collection's
        /// own events.
        /// </summary>
        public ObservableCollection<INavigationItem> ProfileItems
        {
            get => _profileItems;
            set => SetAndRaise(ProfileItemsProperty, ref _profileItems, value);
        }

        private ObservableCollection<INavigationItem> _visibleProfileItems;

        /// <summary>
        /// Assign through this setter rather than the field, so the private property's change
        /// notification is raised.
        /// </summary>
        private ObservableCollection<INavigationItem> VisibleProfileItems
        {
            get => _visibleProfileItems;
            set => SetAndRaise(VisibleProfileItemsProperty, ref _visibleProfileItems, value);
        }

        public bool ShowDevices
        {
            get => GetValue(ShowDevicesProperty);
            set => SetValue(ShowDevicesProperty, value);
        }

        public string DevicesHeaderText
        {
            get => GetValue(DevicesHeaderTextProperty);
            set => SetValue(DevicesHeaderTextProperty, value);
        }

        private ObservableCollection<INavigationItem> _deviceItems;

        /// <summary>
        /// Follows the same rule: replacing DeviceItems notifies, and mutating the existing
        /// instance does not raise a property change.
        /// </summary>
        public ObservableCollection<INavigationItem> DeviceItems
        {
            get => _deviceItems;
            set => SetAndRaise(DeviceItemsProperty, ref _deviceItems, value);
        }

        private ObservableCollection<INavigationItem> _visibleDeviceItems;

        private ObservableCollection<INavigationItem> VisibleDeviceItems
        {
            get => _visibleDeviceItems;
            set => SetAndRaise(VisibleDeviceItemsProperty, ref _visibleDeviceItems, value);
        }

        /// <summary>
        /// Reads false unless set, because the registration gives no default.
        /// </summary>
        public bool ShowPairedDevices
        {
            get => GetValue(ShowPairedDevicesProperty);
            set => SetValue(ShowPairedDevicesProperty, value);
        }

        public string PairedDevicesHeaderText
        {
            get => GetValue(PairedDevicesHeaderTextProperty);
            set => SetValue(PairedDevicesHeaderTextProperty, value);
        }

        private ObservableCollection<INavigationItem> _pairedDeviceItems;

        public ObservableCollection<INavigationItem> PairedDeviceItems
        {
            get => _pairedDeviceItems;
            set => SetAndRaise(PairedDeviceItemsProperty, ref _pairedDeviceItems, value);
        }

        private ObservableCollection<INavigationItem> _visiblePairedDeviceItems;

        /// <summary>
        /// This wrapper sits over the OneWay-default registration. Assigning through it still
        /// raises a change notification, like the other Visible setters.
        /// </summary>
        private ObservableCollection<INavigationItem> VisiblePairedDeviceItems
        {
            get => _visiblePairedDeviceItems;
            set => SetAndRaise(VisiblePairedDeviceItemsProperty, ref _visiblePairedDeviceItems, value);
        }

        public bool ShowApps
        {
            get => GetValue(ShowAppsProperty);
            set => SetValue(ShowAppsProperty, value);
        }

        public string AppsHeaderText
        {
            get => GetValue(AppsHeaderTextProperty);
            set => SetValue(AppsHeaderTextProperty, value);
        }

        private ObservableCollection<INavigationItem> _appItems;

        /// <summary>
        /// Replacing AppItems raises a change only when the new reference differs from the old one.
        /// </summary>
        public ObservableCollection<INavigationItem> AppItems
        {
            get => _appItems;
            set => SetAndRaise(AppItemsProperty, ref _appItems, value);
        }

        private ObservableCollection<INavigationItem> _visibleAppItems;

        private ObservableCollection<INavigationItem> VisibleAppItems
        {
            get => _visibleAppItems;
            set => SetAndRaise(VisibleAppItemsProperty, ref _visibleAppItems, value);
        }

        public string SoundItemText
        {
            get => GetValue(SoundItemTextProperty);
            set => SetValue(SoundItemTextProperty, value);
        }

        public string SoundItemIconPath
        {
            get => GetValue(SoundItemIconPathProperty);
            set => SetValue(SoundItemIconPathProperty, value);
        }

        /// <summary>
        /// Reads the explicit false default until a style, binding or setter changes it.
        /// </summary>
        public bool IsSoundItemVisible
        {
            get => GetValue(IsSoundItemVisibleProperty);
            set => SetValue(IsSoundItemVisibleProperty, value);
        }

        private ISoundDeviceItem _selectedOutputSoundDeviceItem;

        /// <summary>
        /// SetAndRaise stores the value as given. Assigning null clears the selection and raises a
        /// change if a device was selected before.
        /// </summary>
        public ISoundDeviceItem SelectedOutputSoundDeviceItem
        {
            get => _selectedOutputSoundDeviceItem;
            set => SetAndRaise(SelectedOutputSoundDeviceItemProperty, ref _selectedOutputSoundDeviceItem, value);
        }

        private ISoundDeviceItem _selectedInputSoundDeviceItem;

        /// <summary>
        /// This is updated independently of SelectedOutputSoundDeviceItem. Changing one never
        /// touches the other.
        /// </summary>
        public ISoundDeviceItem SelectedInputSoundDeviceItem
        {
            get => _selectedInputSoundDeviceItem;
            set => SetAndRaise(SelectedInputSoundDeviceItemProperty, ref _selectedInputSoundDeviceItem, value);
        }

        private ObservableCollection<ISoundDeviceItem> _outputSoundDeviceItems;

        /// <summary>
        /// Replacing this list does not change SelectedOutputSoundDeviceItem; the selection and the
        /// list are updated separately.
        /// </summary>
        public ObservableCollection<ISoundDeviceItem> OutputSoundDeviceItems
        {
            get => _outputSoundDeviceItems;
            set => SetAndRaise(OutputSoundDeviceItemsProperty, ref _outputSoundDeviceItems, value);
        }

        private ObservableCollection<ISoundDeviceItem> _inputSoundDeviceItems;

        public ObservableCollection<ISoundDeviceItem> InputSoundDeviceItems
        {
            get => _inputSoundDeviceItems;
            set => SetAndRaise(InputSoundDeviceItemsProperty, ref _inputSoundDeviceItems, value);
        }

        public string SettingsItemText
        {
            get => GetValue(SettingsItemTextProperty);
            set => SetValue(SettingsItemTextProperty, value);
        }

        public string SettingsItemIconPath
        {
            get => GetValue(SettingsItemIconPathProperty);
            set => SetValue(SettingsItemIconPathProperty, value);
        }

        public bool IsSettingsItemVisible
        {
            get => GetValue(IsSettingsItemVisibleProperty);
            set => SetValue(IsSettingsItemVisibleProperty, value);
        }

        /// <summary>
        /// Reads false by default and is independent of IsSettingsItemVisible, so it can be true
        /// while the entry's visibility flag is false.
        /// </summary>
        public bool IsAttentionNeededForSettings
        {
            get => GetValue(IsAttentionNeededForSettingsProperty);
            set => SetValue(IsAttentionNeededForSettingsProperty, value);
        }

        /// <summary>
        /// This command is held as a styled value like any other; assigning a different command
        /// raises a property change on SettingsClickedCommandProperty.
        /// </summary>
        public ICommand SettingsClickedCommand
        {
            get => GetValue(SettingsClickedCommandProperty);
            set => SetValue(SettingsClickedCommandProperty, value);
        }

        /// <summary>
        /// The parameter is an object and reads null until set. It is stored as is, with no
        /// conversion or check against the command.
        /// </summary>
        public object SettingsClickedCommandParameter
        {
            get => GetValue(SettingsClickedCommandParameterProperty);
            set => SetValue(SettingsClickedCommandParameterProperty, value);
        }
    }
}
