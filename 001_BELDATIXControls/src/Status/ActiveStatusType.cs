/*
 * Declares three activity states. Inactive comes first, so it is the default value.
 */
namespace BELDATIX.Controls.Status;

public enum ActiveStatusType
{
    Inactive,
    Occupied,
    Active
}
