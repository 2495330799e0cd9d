using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BELDATIX.Models.Keys;

/// <summary>
/// A macro as the app edits and sends it: its steps in playback order and how it plays.
/// GroupId is the number the device knows it by, given anew each time the macros are sent.
/// A change of Name is notified, so an editor can pass a rename on.
/// </summary>
public partial class MacroConfig : ObservableObject
{
    public Guid Id { get; set; }
    public byte GroupId { get; set; }

    [ObservableProperty]
    private string _name = string.Empty;

    public List<MacroAction> Actions { get; set; } = new();
    public CommunicationHub.MacroPlayAction MacroPlayAction { get; set; }
    public byte RepeatTime { get; set; }
    public bool IsExpanded { get; set; }
    public bool IsStandardTiming { get; set; }
    public uint StandardTime { get; set; }
}

/// <summary>
/// One macro step: a key pressed (MakeCode) or released (BreakCode), then a delay in milliseconds.
/// </summary>
public class MacroAction
{
    public uint DelayTime { get; set; }
    public UnifiedKey Key { get; set; }
    public CommunicationHub.PressAction PressAction { get; set; }
}

/// <summary>
/// Storage form of a MacroConfig: each step's key keeps its type name beside its value so that
/// the enum can be rebuilt after the JSON is read back.
/// </summary>
public class MacroStorageConfig
{
    public Guid Id { get; set; }
    public byte GroupId { get; set; }
    public string Name { get; set; } = string.Empty;
    public List<MacroStorageAction> Actions { get; set; } = new();
    public CommunicationHub.MacroPlayAction MacroPlayAction { get; set; }
    public byte RepeatTime { get; set; }
    public bool IsExpanded { get; set; }
    public bool IsStandardTiming { get; set; }
    public uint StandardTime { get; set; }
}

/// <summary>
/// Storage form of a MacroAction.
/// </summary>
public class MacroStorageAction
{
    public uint DelayTime { get; set; }
    public BELDATIX.Models.Storages.Keys.KeyStorageUnifiedKey Key { get; set; }
    public CommunicationHub.PressAction PressAction { get; set; }
}
