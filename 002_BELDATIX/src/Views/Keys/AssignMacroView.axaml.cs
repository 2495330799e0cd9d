using System.Collections.Generic;
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using BELDATIX.Commons;
using BELDATIX.Controls.Macros;
using BELDATIX.ViewModels.Keys;

namespace BELDATIX.Views.Keys;

/// <summary>
/// Macro panel: while IsRecording, each key press and release becomes a step of Macros with the
/// time since the step before; stopping the recording hands them on (MacrosUpdatedCommand).
/// </summary>
public partial class AssignMacroView : UserControl
{
    private readonly Stopwatch _sinceLastStep = new();
    private readonly HashSet<KeyCode> _held = [];

    public AssignMacroView()
    {
        InitializeComponent();
        // Tunnelling, so keys reach the recording before a focused button acts on them.
        AddHandler(KeyDownEvent, (_, e) => Record(e, MacroActionType.Down), RoutingStrategies.Tunnel);
        AddHandler(KeyUpEvent, (_, e) => Record(e, MacroActionType.Up), RoutingStrategies.Tunnel);
    }

    private void Record(KeyEventArgs e, MacroActionType action)
    {
        if (DataContext is not AssignMacroViewModel { IsRecording: true } viewModel)
            return;

        e.Handled = true;
        var key = (KeyCode)CommonUtils.ConvertPhysicalKeyToKeyboardKeyCode(e.PhysicalKey);
        // A held key repeats its press: only the first press and the release are steps.
        if (key == KeyCode.None || (action == MacroActionType.Down ? !_held.Add(key) : !_held.Remove(key)))
            return;

        var time = viewModel.Macros.Count == 0 ? 0 : (int)_sinceLastStep.ElapsedMilliseconds;
        _sinceLastStep.Restart();
        viewModel.Macros.Add(new MacroItem { Key = key, Action = action, Time = time });
    }

    private void Delay_ValueChanged(object? sender, NumericUpDownValueChangedEventArgs e)
    {
        // The first value is the binding filling the box in, not an edit.
        if (e.OldValue is null || e.NewValue is not { } value || DataContext is not AssignMacroViewModel viewModel)
            return;

        if (sender is NumericUpDown { DataContext: MacroItem item })
            item.Time = (int)value;
        viewModel.MacrosUpdatedCommand.Execute(null);
    }
}
