namespace BELDATIX.Platform.Services.Mouse
{
    public interface IMousePropertiesService
    {
        /// <summary>
        /// Sets the mouse cursor movement speed (sensitivity).
        /// </summary>
        /// <param name="sensitivity">Mouse speed from 1 (slowest) to 20 (fastest)</param>
        /// <returns>True if successful, false otherwise</returns>
        bool SetMouseSensitivity(int sensitivity);

        /// <summary>
        /// Gets the current mouse cursor movement speed (sensitivity).
        /// </summary>
        /// <returns>Current mouse speed from 1 to 20</returns>
        int GetMouseSensitivity();

        /// <summary>
        /// Sets the double-click speed in the mouse properties dialog.
        /// </summary>
        /// <param name="speedLevel">Double-click speed level from 1 to 5</param>
        /// <returns>True if successful, false otherwise</returns>
        bool SetMouseDoubleClickSpeed(int speedLevel);

        /// <summary>
        /// Gets the current double-click speed.
        /// </summary>
        /// <returns>Double-click speed time in milliseconds</returns>
        int GetMouseDoubleClickSpeed();

        /// <summary>
        /// Enables or disables the enhanced pointer precision.
        /// </summary>
        /// <param name="enabled">True to enable, false to disable</param>
        /// <returns>True if successful, false otherwise</returns>
        bool SetEnhancedMousePrecision(bool enabled);

        /// <summary>
        /// Gets whether the enhanced pointer precision is enabled.
        /// </summary>
        /// <returns>True if enabled, false if disabled, null if couldn't be determined</returns>
        bool? GetEnhancedMousePrecision();

        /// <summary>
        /// Opens the Windows Mouse Properties dialog box.
        /// </summary>
        /// <returns>True if the dialog was opened successfully, false otherwise</returns>
        bool OpenMousePropertiesSetting();
    }
}
