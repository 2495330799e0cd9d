/*
 * Manages a list of SOCD key-pair bindings for a calibration screen and mirrors them onto a shared
 * key-layout preview. Create supplies the shared edit state and the item collection. Activation
 * pushes the bindings' key codes to the preview and subscribes to its key presses; deactivation
 * calls RestoreSocdBindingsFromKeyLayouts and unsubscribes. CreateBinding appends a pending item,
 * and the next two accepted preview key selections fill its two keys. Changing the behaviour while
 * an item is pending relabels its chosen keys, and deleting an item clears its keys on the preview
 * first.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Input;
using CommunicationHub;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BELDATIX.Commons;
using BELDATIX.Common.Items;
using BELDATIX.Controls.Previews.Models;
using BELDATIX.Extensions;
using BELDATIX.Models.Calibration;

namespace BELDATIX.ViewModels.Calibration;

public partial class SOCDViewModel : ObservableRecipient
{
    #region Binding Property

    /// <summary>
    /// The binding still waiting for keys; non-null from CreateBinding until OnKeyPressed assigns
    /// its second key and resets it to null.
    /// </summary>
    [ObservableProperty] private SOCDBindingItem? _newSOCD;
    /// <summary>
    /// CreateBinding does nothing once the list already holds this many items.
    /// </summary>
    private const int MAX_SOCD_BINDINGS = 10;
    /// <summary>
    /// Set only through Create; while null, activation, deactivation, deletion and behaviour
    /// changes leave the preview untouched.
    /// </summary>
    private CalibrationEditState? _editState;

    [RelayCommand]
    public void CreateBinding()
    {
        if (SocdItems.Count >= MAX_SOCD_BINDINGS)
            return;

        NewSOCD = new SOCDBindingItem
        {
            IsNew = true,
            Behaviour = CurrentBehaviour
        };
        // Appended at the end because OnKeyPressed fills whichever item is last in the list.
        SocdItems.Add(NewSOCD);
    }

    [RelayCommand]
    public void DeleteBinding(object? item)
    {
        if (item is SOCDBindingItem binding && SocdItems.Contains(binding))
        {
            // Xóa trước khi restore trong deactive.
            if (_editState != null)
            {
                // The helper takes a list, so the single binding is wrapped; it yields zero, one
                // or two key codes depending on how many keys are set.
                var keyCodes = GetKeyboardKeyCodeMaps([binding]);
                foreach (var key in keyCodes.Keys)
                {
                    // Linear search over the preview layout; only the first element whose context
                    // parses to this key code is cleared.
                    var element = _editState.PreviewConfig.KeyLayouts.FirstOrDefault(x =>
                        x.Context.TryParseKeyboardKeyCode(out var k) && k == key);
                    if (element != null)
                    {
                        element.BindingText = string.Empty;
                        element.IsBinding = false;
                    }
                }
            }

            SocdItems.Remove(binding);
        }
    }

    [ObservableProperty] private ObservableCollection<SOCDBindingItem> _socdItems = [];
    [ObservableProperty] private SOCDBehaviour _currentBehaviour = SOCDBehaviour.LastInputPriority;

    public SOCDViewModel()
    {
        // Sample rows for the designer only; at runtime the collection comes from Create.
        if (Design.IsDesignMode)
        {
            SocdItems = new ObservableCollection<SOCDBindingItem>
            {
                new()
                {
                    IsNew = false,
                    Key1 = PhysicalKey.G,
                    Key2 = PhysicalKey.F,
                    Behaviour = SOCDBehaviour.FirstInputPriority
                },
                new()
                {
                    IsNew = false,
                    Key1 = PhysicalKey.A,
                    Key2 = PhysicalKey.B,
                    Behaviour = SOCDBehaviour.Neutral
                },
                new()
                {
                    IsNew = false,
                    Key1 = PhysicalKey.ScrollLock,
                    Key2 = PhysicalKey.F1,
                    Behaviour = SOCDBehaviour.Neutral
                }
            };
        }
    }

    #endregion

    #region Handle

    protected override void OnActivated()
    {
        base.OnActivated();
        if (_editState == null) return;

        var keyCodes = GetKeyboardKeyCodeMaps(SocdItems);
        // The preview is updated with the existing bindings before key presses are listened to.
        _editState.ApplySocdBindingsToKeyLayouts(keyCodes);

        _editState.PreviewConfig.KeyPressed += OnKeyPressed;
    }

    /// <summary>
    /// Keys that are null or None are skipped, and a key used by several items keeps the behaviour
    /// of the last one, since the indexer overwrites. Example: (G,F,Neutral) then
    /// (A,null,FirstInputPriority) gives {G:Neutral, F:Neutral, A:FirstInputPriority}.
    /// </summary>
    private Dictionary<KeyboardKeyCode, SOCDBehaviour> GetKeyboardKeyCodeMaps(IList<SOCDBindingItem> socdItems)
    {
        var keyboardKeyCodes = new Dictionary<KeyboardKeyCode, SOCDBehaviour>();
        foreach (var socdItem in socdItems)
        {
            if (socdItem.Key1 != null && socdItem.Key1 != PhysicalKey.None)
            {
                var key = CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(socdItem.Key1.Value);
                keyboardKeyCodes[key] = socdItem.Behaviour;
            }

            if (socdItem.Key2 != null && socdItem.Key2 != PhysicalKey.None)
            {
                var key = CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(socdItem.Key2.Value);
                keyboardKeyCodes[key] = socdItem.Behaviour;
            }
        }

        return keyboardKeyCodes;
    }

    protected override void OnDeactivated()
    {
        if (_editState == null) return;

        _editState.RestoreSocdBindingsFromKeyLayouts();
        // Removes the handler added in OnActivated so a later activation does not attach it twice.
        _editState.PreviewConfig.KeyPressed -= OnKeyPressed;

        base.OnDeactivated();
    }

    private void OnKeyPressed(KeyPressAction pressAction, CalibrationElement? element)
    {
        // Only Select presses count, and only while a binding is pending.
        if (NewSOCD is { } newSOCD && pressAction == KeyPressAction.Select)
        {
            if (SocdItems.LastOrDefault() is { } socdItem && element != null)
            {
                var key = GetPhysicalKeyData(element);
                // Elements that do not parse as a key, map to None, or are already used by any
                // binding, including the pending one's first key, are ignored, so a pair never
                // repeats a key.
                if (key != null && key != PhysicalKey.None && !IsPhysicalKeyBindingExist((PhysicalKey)key))
                {
                    // The first accepted key fills Key1; the second fills Key2 and completes the
                    // binding, so later presses are ignored until CreateBinding runs again.
                    if (socdItem.Key1 == null)
                    {
                        element.IsBinding = true;
                        element.BindingText = socdItem.Behaviour.GetDisplayName();
                        socdItem.Key1 = key;
                    }
                    else if (socdItem.Key2 == null)
                    {
                        element.IsBinding = true;
                        element.BindingText = socdItem.Behaviour.GetDisplayName();
                        socdItem.Key2 = key;
                        socdItem.IsNew = false;
                        NewSOCD = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every item, finished and pending alike.
    /// </summary>
    private bool IsPhysicalKeyBindingExist(PhysicalKey key)
    {
        foreach (var items in SocdItems)
        {
            if ((items.Key1 != null && items.Key1 == key) ||
                (items.Key2 != null && items.Key2 == key))
            {
                return true;
            }
        }

        return false;
    }

    private PhysicalKey? GetPhysicalKeyData(CalibrationElement element)
    {
        // Returns null when the element's context is not a keyboard key code.
        if (element.Context.TryParseKeyboardKeyCode(out var keyboardKeyCode))
        {
            return CommonUtils.ConvertKeyboardKeyCodeToPhysicalKey(keyboardKeyCode);
        }

        return null;
    }

    #endregion

    #region Create

    /// <summary>
    /// The passed collection itself becomes SocdItems, so additions and removals here show up in
    /// the caller's collection.
    /// </summary>
    internal static SOCDViewModel Create(CalibrationEditState editState,
        ObservableCollection<SOCDBindingItem> socdBindingItems) => new SOCDViewModel
    {
        _editState = editState,
        SocdItems = socdBindingItems
    };

    #endregion

#nullable disable
    /// <summary>
    /// Generated hook run when CurrentBehaviour changes; only the pending binding follows it, and
    /// any keys it already has get the new label on the preview.
    /// </summary>
    partial void OnCurrentBehaviourChanged(SOCDBehaviour value)
    {
        if (NewSOCD is { } newSocd)
        {
            newSocd.Behaviour = value;
            var keyCodes = GetKeyboardKeyCodeMaps([newSocd]);

            if (_editState != null)
            {
                foreach (var key in keyCodes.Keys)
                {
                    var element = _editState.PreviewConfig.KeyLayouts.FirstOrDefault(x =>
                        x.Context.TryParseKeyboardKeyCode(out var k) && k == key);
                    if (element != null)
                    {
                        element.BindingText = value.GetDisplayName();
                    }
                }
            }
        }
    }
}
