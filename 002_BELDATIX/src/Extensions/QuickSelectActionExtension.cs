/*
 * Describes the quick-select actions offered for keyboard keys: each action has a fixed label, and
 * each keyboard group expands to the list of key codes it selects. GetName covers all seven
 * actions, while GetQuickSelectKeyCodes covers only the five keyboard groups.
 */
using System;
using System.Collections.Generic;
using CommunicationHub;
using BELDATIX.ViewModels;

namespace BELDATIX.Extensions;

public static class QuickSelectActionExtension
{
    /// <summary>
    /// Labels are literals, not Resources strings, so they are not translated. Any other action
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    internal static string GetName(this QuickSelectAction quickSelectAction)
    {
        return quickSelectAction switch
        {
            QuickSelectAction.Reset => "Reset",
            QuickSelectAction.All => "All",
            QuickSelectAction.KeyboardWASD => "WASD",
            QuickSelectAction.KeyboardQWER => "QWER",
            QuickSelectAction.KeyboardNumbers => "Numbers",
            QuickSelectAction.KeyboardArrows => "Arrows",
            QuickSelectAction.KeyboardFunctions => "Functions",
            _ => throw new ArgumentOutOfRangeException(nameof(quickSelectAction), $"No name defined for {quickSelectAction}")
        };
    }

    /// <summary>
    /// Reset and All have no key list and fall to the discard arm, which throws
    /// NotImplementedException, so callers must handle those two actions before calling this. Each
    /// call builds a new list, so a caller may change it without affecting later calls, and the key
    /// codes are boxed into object. Keys keep the order written; for example, KeyboardNumbers gives
    /// ten codes from E0 to E9 and KeyboardFunctions gives twelve from F1 to F12.
    /// </summary>
    internal static List<object> GetQuickSelectKeyCodes(this QuickSelectAction quickSelectAction)
    {
        return quickSelectAction switch
        {
            QuickSelectAction.KeyboardWASD =>
			[
				KeyboardKeyCode.W,
				KeyboardKeyCode.A,
				KeyboardKeyCode.S,
				KeyboardKeyCode.D
			],
            QuickSelectAction.KeyboardQWER =>
            [
                KeyboardKeyCode.Q,
                KeyboardKeyCode.W,
                KeyboardKeyCode.E,
                KeyboardKeyCode.R
            ],
            QuickSelectAction.KeyboardNumbers =>
            [
                KeyboardKeyCode.E0,
                KeyboardKeyCode.E1,
                KeyboardKeyCode.E2,
                KeyboardKeyCode.E3,
                KeyboardKeyCode.E4,
                KeyboardKeyCode.E5,
                KeyboardKeyCode.E6,
                KeyboardKeyCode.E7,
                KeyboardKeyCode.E8,
                KeyboardKeyCode.E9
            ],
            QuickSelectAction.KeyboardArrows =>
            [
                KeyboardKeyCode.Up,
                KeyboardKeyCode.Down,
                KeyboardKeyCode.Left,
                KeyboardKeyCode.Right
            ],
            QuickSelectAction.KeyboardFunctions =>
            [
                KeyboardKeyCode.F1,
                KeyboardKeyCode.F2,
                KeyboardKeyCode.F3,
                KeyboardKeyCode.F4,
                KeyboardKeyCode.F5,
                KeyboardKeyCode.F6,
                KeyboardKeyCode.F7,
                KeyboardKeyCode.F8,
                KeyboardKeyCode.F9,
                KeyboardKeyCode.F10,
                KeyboardKeyCode.F11,
                KeyboardKeyCode.F12
            ],
            _ => throw new NotImplementedException(
                $"No key codes defined for {quickSelectAction}")
        };
    }
}
