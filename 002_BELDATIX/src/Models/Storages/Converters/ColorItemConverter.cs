using System;
using System.Collections.ObjectModel;
using BELDATIX.Controls.Colors;
using Newtonsoft.Json;

namespace BELDATIX.Models.Storages.Converters;

/// <summary>
/// A class that provides functionality to convert a <see cref="ColorItem"/> to and from JSON. 
/// This avoids the major UI elements from getting serialized recursively.
/// </summary>
class ColorItemConverter : JsonConverter<ColorItem?>
{
    /// <summary>
    /// The only fields persisted for a ColorItem, which keeps the UI objects it holds out of the
    /// JSON.
    /// </summary>
    private class EntrySurrogate
    {
        public ColorType ColorType { get; set; }
        public ObservableCollection<ColorStop> Colors { get; set; } = [];
    }

    public override ColorItem? ReadJson(JsonReader reader, Type objectType, ColorItem? existingValue, bool hasExistingValue,
        JsonSerializer serializer)
    {
        // A JSON null gives a null item.
        var surrogate = serializer.Deserialize<EntrySurrogate?>(reader);
        if (surrogate is null) return null;
        return new ColorItem(surrogate.ColorType, surrogate.Colors);
    }

    public override void WriteJson(JsonWriter writer, ColorItem? value, JsonSerializer serializer)
    {
        // A null item is written as a flat color with no stops, so it reads back as a non-null
        // item.
        var surrogate = new EntrySurrogate { ColorType = value?.ColorType ?? ColorType.Solid, Colors = value?.Colors ?? [] };
        serializer.Serialize(writer, surrogate);
    }
}
