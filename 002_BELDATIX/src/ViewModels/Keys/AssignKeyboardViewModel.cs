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
            Name = Resources.AlphanumericKeys, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(KeyboardKeyCode.KeyboardA),
                new UnifiedKey(KeyboardKeyCode.KeyboardB),
                new UnifiedKey(KeyboardKeyCode.KeyboardC),
                new UnifiedKey(KeyboardKeyCode.KeyboardD),
                new UnifiedKey(KeyboardKeyCode.KeyboardE),
                new UnifiedKey(KeyboardKeyCode.KeyboardF),
                new UnifiedKey(KeyboardKeyCode.KeyboardG),
                new UnifiedKey(KeyboardKeyCode.KeyboardH),
                new UnifiedKey(KeyboardKeyCode.KeyboardI),
                new UnifiedKey(KeyboardKeyCode.KeyboardJ),
                new UnifiedKey(KeyboardKeyCode.KeyboardK),
                new UnifiedKey(KeyboardKeyCode.KeyboardL),
                new UnifiedKey(KeyboardKeyCode.KeyboardM),
                new UnifiedKey(KeyboardKeyCode.KeyboardN),
                new UnifiedKey(KeyboardKeyCode.KeyboardO),
                new UnifiedKey(KeyboardKeyCode.KeyboardP),
                new UnifiedKey(KeyboardKeyCode.KeyboardQ),
                new UnifiedKey(KeyboardKeyCode.KeyboardR),
                new UnifiedKey(KeyboardKeyCode.KeyboardS),
                new UnifiedKey(KeyboardKeyCode.KeyboardT),
                new UnifiedKey(KeyboardKeyCode.KeyboardU),
                new UnifiedKey(KeyboardKeyCode.KeyboardV),
                new UnifiedKey(KeyboardKeyCode.KeyboardW),
                new UnifiedKey(KeyboardKeyCode.KeyboardX),
                new UnifiedKey(KeyboardKeyCode.KeyboardY),
                new UnifiedKey(KeyboardKeyCode.KeyboardZ),
                new UnifiedKey(KeyboardKeyCode.Keyboard1),
                new UnifiedKey(KeyboardKeyCode.Keyboard2),
                new UnifiedKey(KeyboardKeyCode.Keyboard3),
                new UnifiedKey(KeyboardKeyCode.Keyboard4),
                new UnifiedKey(KeyboardKeyCode.Keyboard5),
                new UnifiedKey(KeyboardKeyCode.Keyboard6),
                new UnifiedKey(KeyboardKeyCode.Keyboard7),
                new UnifiedKey(KeyboardKeyCode.Keyboard8),
                new UnifiedKey(KeyboardKeyCode.Keyboard9),
                new UnifiedKey(KeyboardKeyCode.Keyboard0),
                new UnifiedKey(KeyboardKeyCode.KeyboardMinusUnderscore),
                new UnifiedKey(KeyboardKeyCode.KeyboardEqualsPlus),
                new UnifiedKey(KeyboardKeyCode.KeyboardOpenBracketBrace),
                new UnifiedKey(KeyboardKeyCode.KeyboardCloseBracketBrace),
                new UnifiedKey(KeyboardKeyCode.KeyboardBackslashAndPipe),
                new UnifiedKey(KeyboardKeyCode.KeyboardSlashAndQuestionMark),
                new UnifiedKey(KeyboardKeyCode.KeyboardSemicolonColon),
                new UnifiedKey(KeyboardKeyCode.KeyboardSingleAndDoubleQuote),
                new UnifiedKey(KeyboardKeyCode.KeyboardGraveAccentAndTilde),
                new UnifiedKey(KeyboardKeyCode.KeyboardCommaAndLess),
                new UnifiedKey(KeyboardKeyCode.KeyboardPeriodAndGreater)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.SpecialKeys, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(KeyboardKeyCode.KeyboardEscape),
                new UnifiedKey(KeyboardKeyCode.KeyboardTab),
                new UnifiedKey(KeyboardKeyCode.KeyboardCapsLock),
                new UnifiedKey(KeyboardKeyCode.KeyboardBackspace),
                new UnifiedKey(KeyboardKeyCode.KeyboardSpacebar),
                new UnifiedKey(KeyboardKeyCode.KeyboardEnter),
                new UnifiedKey(KeyboardKeyCode.KeyboardLeftControl),
                new UnifiedKey(KeyboardKeyCode.KeyboardLeftShift),
                new UnifiedKey(KeyboardKeyCode.KeyboardLeftAlt),
                new UnifiedKey(KeyboardKeyCode.KeyboardLeftGUI),
                new UnifiedKey(KeyboardKeyCode.KeyboardRightControl),
                new UnifiedKey(KeyboardKeyCode.KeyboardRightShift),
                new UnifiedKey(KeyboardKeyCode.KeyboardRightAlt),
                new UnifiedKey(KeyboardKeyCode.KeyboardApplication),
                new UnifiedKey(KeyboardKeyCode.KeyboardPrintScreen),
                new UnifiedKey(KeyboardKeyCode.KeyboardScrollLock),
                new UnifiedKey(KeyboardKeyCode.KeyboardPause),
                new UnifiedKey(KeyboardKeyCode.KeyboardInsert),
                new UnifiedKey(KeyboardKeyCode.KeyboardDelete),
                new UnifiedKey(KeyboardKeyCode.KeyboardHome),
                new UnifiedKey(KeyboardKeyCode.KeyboardEnd),
                new UnifiedKey(KeyboardKeyCode.KeyboardPageUp),
                new UnifiedKey(KeyboardKeyCode.KeyboardPageDown),
                new UnifiedKey(KeyboardKeyCode.KeyboardUpArrow),
                new UnifiedKey(KeyboardKeyCode.KeyboardDownArrow),
                new UnifiedKey(KeyboardKeyCode.KeyboardLeftArrow),
                new UnifiedKey(KeyboardKeyCode.KeyboardRightArrow),
                new UnifiedKey(KeyboardKeyCode.KeyboardNumLock),
                new UnifiedKey(KeyboardKeyCode.KeypadDivide),
                new UnifiedKey(KeyboardKeyCode.KeypadMultiply),
                new UnifiedKey(KeyboardKeyCode.KeypadMinus),
                new UnifiedKey(KeyboardKeyCode.KeypadPlus),
                new UnifiedKey(KeyboardKeyCode.KeypadPeriodAndDelete),
                new UnifiedKey(KeyboardKeyCode.KeypadEnter),
                new UnifiedKey(KeyboardKeyCode.Keypad1),
                new UnifiedKey(KeyboardKeyCode.Keypad2),
                new UnifiedKey(KeyboardKeyCode.Keypad3),
                new UnifiedKey(KeyboardKeyCode.Keypad4),
                new UnifiedKey(KeyboardKeyCode.Keypad5),
                new UnifiedKey(KeyboardKeyCode.Keypad6),
                new UnifiedKey(KeyboardKeyCode.Keypad7),
                new UnifiedKey(KeyboardKeyCode.Keypad8),
                new UnifiedKey(KeyboardKeyCode.Keypad9),
                new UnifiedKey(KeyboardKeyCode.Keypad0),
                new UnifiedKey(KeyboardKeyCode.KeyboardF1),
                new UnifiedKey(KeyboardKeyCode.KeyboardF2),
                new UnifiedKey(KeyboardKeyCode.KeyboardF3),
                new UnifiedKey(KeyboardKeyCode.KeyboardF4),
                new UnifiedKey(KeyboardKeyCode.KeyboardF5),
                new UnifiedKey(KeyboardKeyCode.KeyboardF6),
                new UnifiedKey(KeyboardKeyCode.KeyboardF7),
                new UnifiedKey(KeyboardKeyCode.KeyboardF8),
                new UnifiedKey(KeyboardKeyCode.KeyboardF9),
                new UnifiedKey(KeyboardKeyCode.KeyboardF10),
                new UnifiedKey(KeyboardKeyCode.KeyboardF11),
                new UnifiedKey(KeyboardKeyCode.KeyboardF12)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.MediaKeys,
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-keyboard.svg",
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(ConsumerKeyCode.PlayOrPause),
                new UnifiedKey(ConsumerKeyCode.PreviousTrack),
                new UnifiedKey(ConsumerKeyCode.NextTrack),
                new UnifiedKey(ConsumerKeyCode.StopPlayback),
                new UnifiedKey(ConsumerKeyCode.VolumeUp),
                new UnifiedKey(ConsumerKeyCode.VolumeDown),
                new UnifiedKey(ConsumerKeyCode.Mute)
            }
        },
        new KeysCategoryItem
        {
            Name = Resources.MouseButtons, 
            IconPath = "avares://BELDATIX/Assets/Icons/icon-device-mouse.svg", 
            DisplayKeyCodes = new ObservableCollection<object>
            {
                new UnifiedKey(MouseKeyCode.Button1),
                new UnifiedKey(MouseKeyCode.Button2),
                new UnifiedKey(MouseKeyCode.Button3),
                new UnifiedKey(MouseKeyCode.Button4),
                new UnifiedKey(MouseKeyCode.Button5),
                new UnifiedKey(MouseWheelCode.MouseWheelUp),
                new UnifiedKey(MouseWheelCode.MouseWheelDown),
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
        // At run time this constructor leaves BaseId at 0 until a caller sets it, as Create does.
        if (Design.IsDesignMode)
        {
            // Fixed design-time id, so the previewer has a non-zero device id.
            BaseId = 7799076;
        }
    }

    /// <summary>
    /// Constructor with Device Configuration
    /// </summary>
    public AssignKeyboardViewModel(Products deviceModel)
    {
        // The initializer for Categories runs before this body, so the full lists already exist
        // here. This branch only trims them for one model, and every other model keeps all four
        // categories.
        if (deviceModel == Products.KBD1)
        {
            // Remove Mouse Buttons
            var mouseCategory = Categories.FirstOrDefault(x => Resources.MouseButtons.Equals(x.Name));
            // Categories are found by their localized display name, so the lookup only works while
            // Name was set from the same Resources string in this culture. A null result just
            // skips the step.
            if (mouseCategory != null) Categories.Remove(mouseCategory);
            
            // Remove Keys of Another Platform 
            var specialKeys = Categories.FirstOrDefault(x => Resources.SpecialKeys.Equals(x.Name));
            // Remove relies on UnifiedKey equality, so a fresh instance only matches if UnifiedKey
            // compares by value; if it compares by reference nothing is removed. A key that is
            // absent is silently skipped, and the list is left as it was.
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardLeftShift));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardLeftAlt));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardLeftControl));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardLeftGUI));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardRightShift));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardRightAlt));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardRightControl));
            specialKeys?.DisplayKeyCodes.Remove(new UnifiedKey(KeyboardKeyCode.KeyboardRightGUI));

            // Remove Keys of Another Platform
            var mediaKeys = Categories.FirstOrDefault(x => Resources.MediaKeys.Equals(x.Name));
            // The media list keeps only play/pause and the track keys for this model. Removing a
            // key that is not in the list does nothing.
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.StopPlayback));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.VolumeUp));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.VolumeDown));
            mediaKeys?.DisplayKeyCodes.Remove(new UnifiedKey(ConsumerKeyCode.Mute));
        }
    }
    
    /// <summary>
    /// Create ViewModel from deviceId
    /// </summary>
    public static AssignKeyboardViewModel Create(ulong baseId)
    {
        // The device is looked up by sending a request on the channel keyed by baseId. If no
        // recipient replies, HasReceivedResponse is false and the parameterless constructor is
        // used, so every category stays in place.
        var message = WeakReferenceMessenger.Default.Send<DeviceMessage>(new DeviceMessage(), baseId);
        // BaseId is set by the object initializer after the constructor runs. Because of that, the
        // constructor body can never read a real BaseId.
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
        // This toggles the manual expand state. The next search change overwrites it.
        item.IsExpand = !item.IsExpand;
    }
    
    /// <summary>
    /// Filtering keyboard keys
    /// </summary>
    partial void OnSearchTextChanged(string? value)
    {
        bool hasSearchText = !string.IsNullOrEmpty(value);
        foreach (var categoryItem in Categories)
        {
            bool isAnyMatch = false;
            
            // Filter Keyboard Key
            foreach (var item in categoryItem.DisplayKeyCodes)
            {
                // DisplayKeyCodes holds plain objects, so entries that are not UnifiedKey are
                // never filtered and stay as they are.
                if (item is UnifiedKey unifiedKey)
                {
                    if (hasSearchText)
                    {
                        // The match is tested against the enum name of Target, not a localized
                        // label, and ignores case. For example "arrow" matches KeyboardUpArrow and
                        // the three other arrows. A null ToString counts as no match.
                        unifiedKey.IsVisibility = unifiedKey.Target.ToString()?.Contains(value!, System.StringComparison.OrdinalIgnoreCase) ?? false;
                        // Only one visible key in a category is needed to mark it, so the flag is
                        // not cleared again once it is set.
                        if(!isAnyMatch && unifiedKey.IsVisibility) isAnyMatch=true;
                    }
                    else
                    {
                        // Empty or null search text shows every key again. isAnyMatch stays false,
                        // so every category collapses.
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
        // Anything that is not a UnifiedKey, including null, is ignored and nothing is sent.
        if (target is UnifiedKey key)
        {
            // The message is sent on the BaseId channel, so only recipients registered for this
            // device get it. With BaseId 0 from the plain constructor, it goes to whoever listens
            // on 0.
            WeakReferenceMessenger.Default.Send(new KeyAssignmentMessage(key), BaseId);
        }
    }
}
