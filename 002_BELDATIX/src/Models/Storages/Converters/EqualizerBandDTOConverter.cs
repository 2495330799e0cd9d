/*
 * Saves an EqualizerBand as an EqualizerBandDTO and rebuilds the band from it on load. The band
 * type is stored as an int and QFactor is stored under BandWidth.
 */
using System;
using BELDATIX.Controls.Composed.Audio;
using BELDATIX.Models.Storages.Audios;
using Newtonsoft.Json;

namespace BELDATIX.Models.Storages.Converters
{
    public class EqualizerBandDTOConverter : JsonConverter<EqualizerBand>
    {
        public override EqualizerBand? ReadJson(JsonReader reader, Type objectType, EqualizerBand? existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null band without calling the serializer.
            if (reader.TokenType == JsonToken.Null) return null;

            var dto = serializer.Deserialize<EqualizerBandDTO>(reader);
            if (dto == null) return null;

            var bandType = EqualizerBandType.Bell;
            // A stored number that is not a defined EqualizerBandType member falls back to Bell
            // instead of producing an undefined enum value.
            if (Enum.IsDefined(typeof(EqualizerBandType), dto.BandType)) bandType = (EqualizerBandType)dto.BandType;

            return new EqualizerBand
            {
                Frequency = dto.Frequency,
                Gain = dto.Gain,
                QFactor = dto.BandWidth,
                BandType = bandType,
                Color = dto.Color
            };
        }

        public override void WriteJson(JsonWriter writer, EqualizerBand? value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            var dto = new EqualizerBandDTO
            {
                Frequency = value.Frequency,
                Gain = value.Gain,
                BandWidth = value.QFactor,
                BandType = (int)value.BandType,
                Color = value.Color
            };

            // Serializing the DTO rather than the band keeps this converter from being entered
            // again for the same object.
            serializer.Serialize(writer, dto);
        }
    }
}
