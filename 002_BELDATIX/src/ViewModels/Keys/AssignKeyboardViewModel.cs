/*
 * Gives the key picker a device ID and a set of key categories, which it trims to match the device
 * and filters as the search text changes. Create asks the messenger for the device model using the
 * ID as the token, then picks a constructor: the parameterless one keeps the full list, while the
 * model constructor drops some categories and keys when the model is Unknown. Search filtering
 * sets each key's visibility and expands only the categories with a match. Choosing a key sends a
 * KeyAssignmentMessage back on the same BaseId token, so whoever handles the assignment must be
 * registered under that ID.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Styling;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using BELDATIX.Assets.Languages;
using BELDATIX.Common.Items;
using BELDATIX.Messages;
using BELDATIX.Messages.Keys;
using BELDATIX.Models.Keys;

namespace BELDATIX.ViewModels.Keys;

public partial class AssignKeyboardViewModel : ObservableObject
{
    // ==========================================================================
    // Properties
    // ==========================================================================

    /// <summary>
    /// Device ID for sending commands
    /// </summary>
    [ObservableProperty]
    private ulong _baseId;

    /// <summary>
    /// Keyboard searching text
    /// </summary>
    [ObservableProperty]
    private string? _searchText;
    
    /// <summary>
    /// Display available keys of device
    /// </summary>
    [ObservableProperty] 
    public ObservableCollection<KeysCategoryItem> _categories = new()
    {
        new KeysCategoryItem
        {
            // Category names come from the localized Resources strings, and the model constructor
            // later finds categories by comparing against those same strings. Each view model
            // instance builds its own collections from this initializer, so removals made for one
            // device never touch another instance's list.
            Name = Resources.AlphanumericKeys, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(KeyboardKeyCode.A),
                new UnifiedKey(KeyboardKeyCode.B),
                new UnifiedKey(KeyboardKeyCode.C),
                new UnifiedKey(KeyboardKeyCode.D),
                new UnifiedKey(KeyboardKeyCode.E),
                new UnifiedKey(KeyboardKeyCode.F),
                new UnifiedKey(KeyboardKeyCode.G),
                new UnifiedKey(KeyboardKeyCode.H),
                new UnifiedKey(KeyboardKeyCode.I),
                new UnifiedKey(KeyboardKeyCode.J),
                new UnifiedKey(KeyboardKeyCode.K),
                new UnifiedKey(KeyboardKeyCode.L),
                new UnifiedKey(KeyboardKeyCode.M),
                new UnifiedKey(KeyboardKeyCode.N),
                new UnifiedKey(KeyboardKeyCode.O),
                new UnifiedKey(KeyboardKeyCode.P),
                new UnifiedKey(KeyboardKeyCode.Q),
                new UnifiedKey(KeyboardKeyCode.R),
                new UnifiedKey(KeyboardKeyCode.S),
                new UnifiedKey(KeyboardKeyCode.T),
                new UnifiedKey(KeyboardKeyCode.U),
                new UnifiedKey(KeyboardKeyCode.V),
                new UnifiedKey(KeyboardKeyCode.W),
                new UnifiedKey(KeyboardKeyCode.X),
                new UnifiedKey(KeyboardKeyCode.Y),
                new UnifiedKey(KeyboardKeyCode.Z),
                new UnifiedKey(KeyboardKeyCode.E1),
                new UnifiedKey(KeyboardKeyCode.E2),
                new UnifiedKey(KeyboardKeyCode.E3),
                new UnifiedKey(KeyboardKeyCode.E4),
                new UnifiedKey(KeyboardKeyCode.E5),
                new UnifiedKey(KeyboardKeyCode.E6),
                new UnifiedKey(KeyboardKeyCode.E7),
                new UnifiedKey(KeyboardKeyCode.E8),
                new UnifiedKey(KeyboardKeyCode.E9),
                new UnifiedKey(KeyboardKeyCode.E0),
                new UnifiedKey(KeyboardKeyCode.Minus),
                new UnifiedKey(KeyboardKeyCode.Equal),
                new UnifiedKey(KeyboardKeyCode.Leftbrace),
                new UnifiedKey(KeyboardKeyCode.Rightbrace),
                new UnifiedKey(KeyboardKeyCode.Backslash),
                new UnifiedKey(KeyboardKeyCode.Slash),
                new UnifiedKey(KeyboardKeyCode.Semicolon),
                new UnifiedKey(KeyboardKeyCode.Apostrophe),
                new UnifiedKey(KeyboardKeyCode.Grave),
                new UnifiedKey(KeyboardKeyCode.Comma),
                new UnifiedKey(KeyboardKeyCode.Dot)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.SpecialKeys, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(KeyboardKeyCode.Esc),
                new UnifiedKey(KeyboardKeyCode.Tab),
                new UnifiedKey(KeyboardKeyCode.Capslock),
                new UnifiedKey(KeyboardKeyCode.Backspace),
                new UnifiedKey(KeyboardKeyCode.Space),
                new UnifiedKey(KeyboardKeyCode.Enter),
                new UnifiedKey(KeyboardKeyCode.Leftctrl),
                new UnifiedKey(KeyboardKeyCode.Leftshift),
                new UnifiedKey(KeyboardKeyCode.Leftalt),
                new UnifiedKey(KeyboardKeyCode.Leftmeta),
                new UnifiedKey(KeyboardKeyCode.Rightctrl),
                new UnifiedKey(KeyboardKeyCode.Rightshift),
                new UnifiedKey(KeyboardKeyCode.Rightalt),
                new UnifiedKey(KeyboardKeyCode.Compose),
                new UnifiedKey(KeyboardKeyCode.Sysrq),
                new UnifiedKey(KeyboardKeyCode.Scrolllock),
                new UnifiedKey(KeyboardKeyCode.Pause),
                new UnifiedKey(KeyboardKeyCode.Insert),
                new UnifiedKey(KeyboardKeyCode.Delete),
                new UnifiedKey(KeyboardKeyCode.Home),
                new UnifiedKey(KeyboardKeyCode.End),
                new UnifiedKey(KeyboardKeyCode.Pageup),
                new UnifiedKey(KeyboardKeyCode.Pagedown),
                new UnifiedKey(KeyboardKeyCode.Up),
                new UnifiedKey(KeyboardKeyCode.Down),
                new UnifiedKey(KeyboardKeyCode.Left),
                new UnifiedKey(KeyboardKeyCode.Right),
                new UnifiedKey(KeyboardKeyCode.Numlock),
                new UnifiedKey(KeyboardKeyCode.Kpslash),
                new UnifiedKey(KeyboardKeyCode.Kpasterisk),
                new UnifiedKey(KeyboardKeyCode.Kpminus),
                new UnifiedKey(KeyboardKeyCode.Kpplus),
                new UnifiedKey(KeyboardKeyCode.Kpdot),
                new UnifiedKey(KeyboardKeyCode.Kpenter),
                new UnifiedKey(KeyboardKeyCode.Kp1),
                new UnifiedKey(KeyboardKeyCode.Kp2),
                new UnifiedKey(KeyboardKeyCode.Kp3),
                new UnifiedKey(KeyboardKeyCode.Kp4),
                new UnifiedKey(KeyboardKeyCode.Kp5),
                new UnifiedKey(KeyboardKeyCode.Kp6),
                new UnifiedKey(KeyboardKeyCode.Kp7),
                new UnifiedKey(KeyboardKeyCode.Kp8),
                new UnifiedKey(KeyboardKeyCode.Kp9),
                new UnifiedKey(KeyboardKeyCode.Kp0),
                new UnifiedKey(KeyboardKeyCode.F1),
                new UnifiedKey(KeyboardKeyCode.F2),
                new UnifiedKey(KeyboardKeyCode.F3),
                new UnifiedKey(KeyboardKeyCode.F4),
                new UnifiedKey(KeyboardKeyCode.F5),
                new UnifiedKey(KeyboardKeyCode.F6),
                new UnifiedKey(KeyboardKeyCode.F7),
                new UnifiedKey(KeyboardKeyCode.F8),
                new UnifiedKey(KeyboardKeyCode.F9),
                new UnifiedKey(KeyboardKeyCode.F10),
                new UnifiedKey(KeyboardKeyCode.F11),
                new UnifiedKey(KeyboardKeyCode.F12)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.MediaKeys,
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg",
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(ConsumerKeyCode.MediaPlay),
                new UnifiedKey(ConsumerKeyCode.MediaPrev),
                new UnifiedKey(ConsumerKeyCode.MediaNext),
                new UnifiedKey(ConsumerKeyCode.MediaStop),
                new UnifiedKey(ConsumerKeyCode.VolumeAdd),
                new UnifiedKey(ConsumerKeyCode.VolumeSub),
                new UnifiedKey(ConsumerKeyCode.VolumeMute)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.MouseButtons, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-mouse.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(MouseKeyCode.LeftButton),
                new UnifiedKey(MouseKeyCode.RightButton),
                new UnifiedKey(MouseKeyCode.MiddleButton),
                new UnifiedKey(MouseKeyCode.BackButton),
                new UnifiedKey(MouseKeyCode.ForwardButton),
                new UnifiedKey(MouseWheelCode.ScrollUp),
                new UnifiedKey(MouseWheelCode.ScrollDown),
            }
        }
    };

    // ==========================================================================
    // Constructors & Factory Methods
    // ==========================================================================

    /// <summary>
    /// Constructor for Avalonia Designer Support
    /// </summary>
    public AssignKeyboardViewModel()
    {
        // The design-time check only gives the designer a sample ID. At run time BaseId stays 0
        // until a caller such as Create sets it through an object initializer, which runs after
        // the constructor.
        if (Design.IsDesignMode)
        {
            BaseId = 7799076;
        }
    }

    /// <summary>
    /// Constructor with Device Configuration
    /// </summary>
    public AssignKeyboardViewModel(Products deviceModel)
    {
        // Only the Unknown model is trimmed. Every other model value keeps the full initial list
        // of four categories.
        if (deviceModel == Products.Unknown)
        {
            // Remove Mouse Buttons
            var mouseCategory = Categories.FirstOrDefault(x => Resources.MouseButtons.Equals(x.Name));
            // The lookup matches by display name, so it removes nothing if no category carries
            // that name.
            if (mouseCategory != null) Categories.Remove(mouseCategory);
            
            // Remove Keys of Another Platform 
            var specialKeys = Categories.FirstOrDefault(x => Resources.SpecialKeys.Equals(x.Name));
            // Each call passes a new UnifiedKey rather than the listed instance, so the collection
            // finds the match through UnifiedKey's equality. Remove returns false and leaves the
            // list unchanged when no equal item exists.
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Leftshift));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Leftalt));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Leftctrl));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Leftmeta));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Rightshift));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Rightalt));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Rightctrl));
            // Rightmeta is never added by the initializer, so the special keys list has no entry
            // for this call to match.
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.Rightmeta));

            // Remove Keys of Another Platform
            var mediaKeys = Categories.FirstOrDefault(x => Resources.MediaKeys.Equals(x.Name));
            // Only MediaStop and the three volume keys are dropped here, so MediaPlay, MediaPrev
            // and MediaNext stay for an Unknown model.
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.MediaStop));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.VolumeAdd));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.VolumeSub));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.VolumeMute));
        }
    }
    
    /// <summary>
    /// Create ViewModel from deviceId
    /// </summary>
    public static AssignKeyboardViewModel Create(ulong baseId)
    {
        // The request reaches only recipients registered with baseId as their token. If none of
        // them replies, HasReceivedResponse is false.
        var message = WeakReferenceMessenger.Default.Send<DeviceMessage, ulong>(new DeviceMessage(), baseId);
        // A reply leads to the model constructor, which trims the lists only for Unknown. Without
        // a reply, the parameterless constructor keeps every category. In both cases the
        // initializer sets BaseId after construction, so it replaces the design-time value.
        return message.HasReceivedResponse ? new AssignKeyboardViewModel(message.Response.DeviceInfo.DeviceModel) { BaseId = baseId } : new AssignKeyboardViewModel() { BaseId = baseId };
    }

    // ==========================================================================
    // Event Handlers & Methods
    // ==========================================================================

    /// <summary>
    /// Command Open Category Item
    /// </summary>
    [RelayCommand]
    public void CategoryItemClick(KeysCategoryItem item)
    {
        // The toggle lasts only until the search text changes, because the filter sets IsExpand on
        // every category.
        item.IsExpand = !item.IsExpand;
    }
    
    /// <summary>
    /// Filtering keyboard keys
    /// </summary>
    partial void OnSearchTextChanged(string? value)
    {
        // Both null and an empty string count as no search, which makes every key visible again.
        bool hasSearchText = !string.IsNullOrEmpty(value);
        foreach (var categoryItem in Categories)
        {
            // The flag is reset for each category, so each category expands or collapses based
            // only on its own keys.
            bool isAnyMatch = false;
            
            // Filter Keyboard Key
            foreach (var item in categoryItem.DisplayKeyCodes)
            {
                // Only UnifiedKey items are filtered. Any other object in DisplayKeyCodes keeps
                // its current visibility and never counts as a match.
                if (item is UnifiedKey unifiedKey)
                {
                    if (hasSearchText)
                    {
                        // The match is a case-insensitive substring test against the name of the
                        // Target's value. For example, "f1" matches F1, F10, F11 and F12 but not F
                        // or E1. A null Target gives a null string, and ?? false hides that key.
                        unifiedKey.IsVisibility = unifiedKey.Target.ToString()?.Contains(value!, System.StringComparison.OrdinalIgnoreCase) ?? false;
                        // Once one key matches, the flag stays true, but the loop still goes on so
                        // every key's visibility is updated.
                        if(!isAnyMatch && unifiedKey.IsVisibility) isAnyMatch=true;
                    }
                    else
                    {
                        // When the search is cleared, isAnyMatch stays false, so this pass makes
                        // all keys visible but collapses every category.
                        unifiedKey.IsVisibility = true;
                    }
                }
            }
            
            // Expand All If Search Keys Contains
            categoryItem.IsExpand = isAnyMatch;
        }
    }
    
    /// <summary>
    /// Command Key Selected
    /// </summary>
    [RelayCommand]
    public void KeyCodeSelected(object? target)
    {
        // Null and non-UnifiedKey arguments are ignored and send nothing.
        if (target is UnifiedKey key)
        {
            // Sending with BaseId as the token means only recipients registered for this device's
            // ID receive the assignment. If BaseId was never set, the token is 0.
            WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(key), BaseId);
        }
    }
}
