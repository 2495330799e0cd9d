/*
 * Wraps one object, passed to the constructor, as the read-only RestoredData.
 */
namespace BELDATIX.Messages.Apps;

public class OnboardProfileSaveMessage
{
    public object? RestoredData { get; }


    public OnboardProfileSaveMessage(object data)
    {
        RestoredData = data;
    }
}
