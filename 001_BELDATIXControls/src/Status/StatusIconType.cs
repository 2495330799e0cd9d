/*
 * Declares five status icon kinds. Busy comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Status;

public enum StatusIconType
{
    Busy,
    Unchanged,
    Success,
    Warning,
    Fail
}
