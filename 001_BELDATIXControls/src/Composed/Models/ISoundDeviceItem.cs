/*
 * Requires a settable title and icon path for each sound device entry.
 */
namespace BELDATIX.Controls.Composed.Models;

public interface ISoundDeviceItem
{
    string Title { get; set; }
    string IconPath { get; set; }
}
