namespace BELDATIX.Common;

/// <summary>
/// Implicit values: High 0, Medium 1, Low 2. A lower number means higher priority, and the default
/// is High. DeviceRenamed and DeviceAdded mark device notices that flag the device in the
/// navigation list.
/// </summary>
public enum ToastPriority { High, Medium, Low, DeviceRenamed, DeviceAdded }
