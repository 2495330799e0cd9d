using System;
using System.Collections.Generic;
using CommunicationHub;

namespace BELDATIX.Models.Keys;

/// <summary>
/// A key of a preview layout and what it does on each layer: its original key, and per layer an
/// assigned key or macro, a disabled flag and whether the layer can be changed at all.
/// </summary>
public class KeyAssignment
{
    public UnifiedKey OriginalKey { get; }

    public Dictionary<SwitchLayer, KeyAssignmentState> KeyStatus { get; } = new();

    public KeyAssignment(UnifiedKey originalKey, bool isBaseLayerInaccessible = false, bool isFnLayerInaccessible = false,
        string fnLayerName = "", string? fnLayerIconPath = null)
    {
        OriginalKey = originalKey;
        foreach (var layer in Enum.GetValues<SwitchLayer>())
        {
            KeyStatus[layer] = layer == SwitchLayer.Base
                ? new KeyAssignmentState { IsInaccessible = isBaseLayerInaccessible }
                : new KeyAssignmentState { IsInaccessible = isFnLayerInaccessible, CustomName = fnLayerName, CustomIconPath = fnLayerIconPath };
        }
    }

    public void SetAssignedKey(SwitchLayer layer, UnifiedKey? key)
    {
        if (KeyStatus.TryGetValue(layer, out var state))
        {
            state.AssignedKey = key;
        }
    }

    public void SetMacro(SwitchLayer layer, MacroConfig? macro)
    {
        if (KeyStatus.TryGetValue(layer, out var state))
        {
            state.AssignedMacro = macro;
        }
    }

    public void SetKeyDisable(SwitchLayer layer, bool isDisable)
    {
        if (KeyStatus.TryGetValue(layer, out var state))
        {
            state.IsDisable = isDisable;
        }
    }
}

/// <summary>
/// What one key does on one layer. On a layer with a fixed function (such as Fn) the custom name
/// and icon stand for the key until a key is assigned there.
/// </summary>
public class KeyAssignmentState
{
    public UnifiedKey? AssignedKey { get; set; }
    public MacroConfig? AssignedMacro { get; set; }
    public bool IsDisable { get; set; }
    public bool IsInaccessible { get; set; }
    public string CustomName { get; set; } = string.Empty;
    public string? CustomIconPath { get; set; }

    public string GetCustomName(bool isShowShortName)
    {
        if (AssignedKey != null)
        {
            return isShowShortName ? AssignedKey.GetShortName() : AssignedKey.GetNormalName();
        }
        return CustomName;
    }

    public string? GetCustomIconPath() => AssignedKey != null ? AssignedKey.GetIconPath() : CustomIconPath;
}
