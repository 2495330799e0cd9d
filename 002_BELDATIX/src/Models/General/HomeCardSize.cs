/*
 * Three size steps for a home card, with Small as the default.
 */
namespace BELDATIX.Models.General;

public enum HomeCardSize
{
    Small,
    Medium,
    Large,
}
