/*
 * Quick-selection choices: reset, all, or one of five keyboard key groups.
 */
namespace BELDATIX.ViewModels;

public enum QuickSelectAction
{
    Reset,
    All,
    KeyboardWASD,
    KeyboardQWER,
    KeyboardNumbers,
    KeyboardArrows,
    KeyboardFunctions
}
