/*
 * Deep-copies an object through a Newtonsoft JSON round trip, so only members the serializer
 * writes and reads survive the copy.
 */
using BELDATIX.Models.Storages.Converters;
using Newtonsoft.Json;

namespace BELDATIX.Extensions;

public static class DeepCloneExtensions
{
    public static T DeepClone<T>(this T source)
    {
        if (source == null)
            return default;

        // Auto writes type names where runtime and declared types differ, which keeps derived
        // types; Replace makes constructor-created collections get replaced rather than appended
        // to.
        var settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new ColorItemConverter(), new LightKeyCodeBoolDictionaryConverter() }
        };

        var json = JsonConvert.SerializeObject(source, settings);
        return JsonConvert.DeserializeObject<T>(json, settings);
    }
}
