namespace BELDATIX.Common;

/// <summary>
/// Implicit values: High 0, Medium 1, Low 2. A lower number means higher priority, and the default
/// is High.
/// </summary>
public enum ToastPriority { High, Medium, Low }
