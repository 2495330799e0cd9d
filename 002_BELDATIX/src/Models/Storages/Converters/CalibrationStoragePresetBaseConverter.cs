/*
 * Lets a property typed as CalibrationStoragePresetBase round-trip as its concrete subclass.
 * WriteJson serializes the value with an inner serializer and adds an assembly-qualified $type
 * field. ReadJson reads that field back, falls back to CalibrationStoragePreset when it cannot be
 * used, then creates and populates the instance. Both go through BuildInnerSerializer, which
 * copies the outer settings and every converter except this one.
 */
using System;
using BELDATIX.Models.Storages.Calibration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BELDATIX.Models.Storages.Converters
{
    public class CalibrationStoragePresetBaseConverter : JsonConverter<CalibrationStoragePresetBase>
    {
        public override CalibrationStoragePresetBase ReadJson(
            JsonReader reader,
            Type objectType,
            CalibrationStoragePresetBase existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var jo = JObject.Load(reader);

            // This is the default when $type is absent or empty, or names a type that Type.GetType
            // cannot resolve.
            Type actualType = typeof(CalibrationStoragePreset);
            var typeToken = jo["$type"];
            if (typeToken != null)
            {
                var typeStr = typeToken.Value<string?>();
                if (!string.IsNullOrEmpty(typeStr))
                {
                    actualType = Type.GetType(typeStr) ?? typeof(CalibrationStoragePreset);
                }
            }
            // A resolved type is also rejected if it lacks a public parameterless constructor or
            // does not derive from the base, because Activator.CreateInstance and the cast below
            // need both.
            if (actualType.GetConstructor(Type.EmptyTypes) is null
                || !typeof(CalibrationStoragePresetBase).IsAssignableFrom(actualType))
            {
                actualType = typeof(CalibrationStoragePreset);
            }

            var instance = (CalibrationStoragePresetBase)Activator.CreateInstance(actualType);
            var inner = BuildInnerSerializer(serializer);
            // Populate fills the existing instance instead of creating one, so the chosen subclass
            // is kept.
            inner.Populate(jo.CreateReader(), instance);
            return instance;
        }

        public override void WriteJson(
            JsonWriter writer,
            CalibrationStoragePresetBase value,
            JsonSerializer serializer)
        {
            if (value is null)
            {
                writer.WriteNull();
                return;
            }

            var inner = BuildInnerSerializer(serializer);
            var jo = JObject.FromObject(value, inner);
            // Set after FromObject, so it replaces any $type the inner serializer may have
            // written.
            jo["$type"] = value.GetType().AssemblyQualifiedName;
            jo.WriteTo(writer);
        }

        /// <summary>
        /// Leaving this converter out stops FromObject and Populate from calling back into it for
        /// the same value and recursing without end. Only the listed settings carry over; the rest
        /// take JsonSerializer defaults.
        /// </summary>
        private static JsonSerializer BuildInnerSerializer(JsonSerializer serializer)
        {
            var inner = new JsonSerializer
            {
                TypeNameHandling = serializer.TypeNameHandling,
                ObjectCreationHandling = serializer.ObjectCreationHandling,
                NullValueHandling = serializer.NullValueHandling,
                DefaultValueHandling = serializer.DefaultValueHandling,
                MissingMemberHandling = serializer.MissingMemberHandling,
                ReferenceLoopHandling = serializer.ReferenceLoopHandling,
                DateFormatHandling = serializer.DateFormatHandling,
                DateTimeZoneHandling = serializer.DateTimeZoneHandling,
                Culture = serializer.Culture,
            };

            foreach (var c in serializer.Converters)
            {
                if (c is CalibrationStoragePresetBaseConverter) continue;
                inner.Converters.Add(c);
            }

            return inner;
        }
    }
}
