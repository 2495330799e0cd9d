using System;
using System.Collections.Generic;
using CommunicationHub;
using BELDATIX.ViewModels;

namespace BELDATIX.Extensions;

/// <summary>
/// Names and key sets for the quick-select buttons used to pick groups of keys.
/// </summary>
public static class QuickSelectActionExtension
{
    /// <summary>
    /// Every action listed here has a name, including Reset and All, but only the keyboard actions
    /// have key sets.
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
    /// Returns a new list for each call, so callers can change it without affecting later calls.
    /// </summary>
    internal static List<object> GetQuickSelectKeyCodes(this QuickSelectAction quickSelectAction)
    {
        // Reset and All reach the throwing arm; callers must handle them before asking for key
        // codes.
        return quickSelectAction switch
        {
            QuickSelectAction.KeyboardWASD =>
			[
				KeyboardKeyCode.KeyboardKey_W,
				KeyboardKeyCode.KeyboardKey_A,
				KeyboardKeyCode.KeyboardKey_S,
				KeyboardKeyCode.KeyboardKey_D
			],
            QuickSelectAction.KeyboardQWER =>
            [
                KeyboardKeyCode.KeyboardKey_Q,
                KeyboardKeyCode.KeyboardKey_W,
                KeyboardKeyCode.KeyboardKey_E,
                KeyboardKeyCode.KeyboardKey_R
            ],
            QuickSelectAction.KeyboardNumbers =>
            [
                KeyboardKeyCode.KeyboardKey_0,
                KeyboardKeyCode.KeyboardKey_1,
                KeyboardKeyCode.KeyboardKey_2,
                KeyboardKeyCode.KeyboardKey_3,
                KeyboardKeyCode.KeyboardKey_4,
                KeyboardKeyCode.KeyboardKey_5,
                KeyboardKeyCode.KeyboardKey_6,
                KeyboardKeyCode.KeyboardKey_7,
                KeyboardKeyCode.KeyboardKey_8,
                KeyboardKeyCode.KeyboardKey_9
            ],
            QuickSelectAction.KeyboardArrows =>
            [
                KeyboardKeyCode.KeyboardKey_Up_Arrow,
                KeyboardKeyCode.KeyboardKey_Down_Arrow,
                KeyboardKeyCode.KeyboardKey_Left_Arrow,
                KeyboardKeyCode.KeyboardKey_Right_Arrow
            ],
            QuickSelectAction.KeyboardFunctions =>
            [
                KeyboardKeyCode.KeyboardKey_F1,
                KeyboardKeyCode.KeyboardKey_F2,
                KeyboardKeyCode.KeyboardKey_F3,
                KeyboardKeyCode.KeyboardKey_F4,
                KeyboardKeyCode.KeyboardKey_F5,
                KeyboardKeyCode.KeyboardKey_F6,
                KeyboardKeyCode.KeyboardKey_F7,
                KeyboardKeyCode.KeyboardKey_F8,
                KeyboardKeyCode.KeyboardKey_F9,
                KeyboardKeyCode.KeyboardKey_F10,
                KeyboardKeyCode.KeyboardKey_F11,
                KeyboardKeyCode.KeyboardKey_F12
            ],
            _ => throw new NotImplementedException(
                $"No key codes defined for {quickSelectAction}")
        };
    }
}
