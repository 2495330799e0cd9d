/*
 * Saves any IEqualizerPreset as an EqualizerPresetDTO and, on load, rebuilds it as a
 * GeneralEqualizerPreset, with the equalizer type stored as an int.
 */
using System;
using BELDATIX.Models.Audio;
using BELDATIX.Models.Storages.Audios;
using Newtonsoft.Json;

namespace BELDATIX.Models.Storages.Converters
{
    public class EqualizerPresetDTOConverter : JsonConverter<IEqualizerPreset>
    {
        public override IEqualizerPreset? ReadJson(JsonReader reader, Type objectType, IEqualizerPreset? existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null preset.
            if (reader.TokenType == JsonToken.Null) return null;

            var dto = serializer.Deserialize<EqualizerPresetDTO>(reader);
            if (dto == null) return null;

            var eqType = EqualizerType.None;
            // An int outside the defined EqualizerType members becomes EqualizerType.None.
            if (Enum.IsDefined(typeof(EqualizerType), dto.EqualizerType)) eqType = (EqualizerType)dto.EqualizerType;

            // Whatever concrete preset type was saved, loading always creates a
            // GeneralEqualizerPreset, since the DTO keeps no type name.
            return new GeneralEqualizerPreset
            {
                Guid = dto.Guid,
                Name = dto.Name,
                EqualizerType = eqType,
                SelectedBandCollectionIndex = dto.SelectedBandCollectionIndex,
                BandsCollection = dto.BandsCollection
            };
        }

        public override void WriteJson(JsonWriter writer, IEqualizerPreset? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            var dto = new EqualizerPresetDTO
            {
                Guid = value.Guid,
                Name = value.Name,
                EqualizerType = (int)value.EqualizerType,
                SelectedBandCollectionIndex = value.SelectedBandCollectionIndex,
                BandsCollection = value.BandsCollection
            };

            // The DTO carries the Guid, name, selected band collection index and band collection,
            // so these values survive a round trip.
            serializer.Serialize(writer, dto);
        }
    }
}
