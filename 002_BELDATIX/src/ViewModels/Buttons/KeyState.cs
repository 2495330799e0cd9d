/*
 * An immutable record pairing a source key code with its assigned code and an active flag.
 */
namespace BELDATIX.ViewModels.Buttons;

public record KeyState(object SourceKeyCode, object AssignedKeyCode, bool IsActive);
