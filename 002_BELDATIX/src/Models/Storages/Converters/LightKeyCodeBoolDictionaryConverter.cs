/*
 * Stores a dictionary keyed by LightKeyCode as a JSON array. Each pair becomes an entry with its
 * key code, position and selection flag, instead of an object keyed by name, and the dictionary is
 * rebuilt from that array on load.
 */
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Common;
using BELDATIX.Common.Lights;
using Newtonsoft.Json;

namespace BELDATIX.Models.Storages.Converters;

/// <summary>
/// A class inherited from <see cref="JsonConverter&lt;T&gt;"/> that handles <see cref="LightKeyCode"/> and
/// <see cref="bool"/> serialization and deserialization, the surrogate class <see cref="EntrySurrogate"/> carries the data format.
/// </summary>
class LightKeyCodeBoolDictionaryConverter
    : JsonConverter<Dictionary<LightKeyCode, bool>>
{
    /// <summary>
    /// One array element stands for one dictionary pair.
    /// </summary>
    private class EntrySurrogate
    {
        public LedKeyCode KeyCode { get; set; }
        public Point Position { get; set; }
        public bool IsSelected { get; set; }
    }

    public override Dictionary<LightKeyCode, bool>? ReadJson
    (
        JsonReader reader,
        System.Type? objectType,
        Dictionary<LightKeyCode, bool>? existingValue,
        bool hasExistingValue,
        JsonSerializer serializer
    )
    {
        // A null array reads as empty. Two entries that form equal LightKeyCode keys make
        // ToDictionary throw an ArgumentException.
        var list = serializer.Deserialize<List<EntrySurrogate>>(reader) ?? [];
        return list.ToDictionary(
            s => new LightKeyCode(s.KeyCode, s.Position),
            s => s.IsSelected);
    }

    public override void WriteJson
    (
        JsonWriter writer,
        Dictionary<LightKeyCode, bool>? value,
        JsonSerializer serializer
    )
    {
        // A null dictionary is written as an empty array, so it loads back as an empty dictionary
        // rather than null.
        var list = value?.Select(kvp => new EntrySurrogate
        {
            KeyCode = kvp.Key.KeyCode,
            Position = kvp.Key.Position,
            IsSelected = kvp.Value
        }).ToList() ?? [];
        
        serializer.Serialize(writer, list);
    }

}
