/*
 * Supplies scale and offset settings for two preview placements, notification and card.
 */
namespace BELDATIX.Configurations;

public interface IInstantPairConfiguration
{
    PreviewProperty NotificationPreveiwProperty { get; }
    PreviewProperty CardPreveiwProperty { get; }
}
