/*
 * Declares an empty class whose instances carry no data beyond their type.
 */
namespace BELDATIX.Messages.Audios;

public class AdvancedSpatialEditCompletedMessage;
