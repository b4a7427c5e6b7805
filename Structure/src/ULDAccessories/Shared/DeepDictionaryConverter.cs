/*
 * Serializes a Dictionary<TKey, TValue> as a JSON array of Key/Value objects and reads it back, so
 * keys that cannot become JSON property names, such as List<int>, survive a round trip.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.Shared
{
    public class DeepDictionaryConverter<TKey, TValue> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Dictionary<TKey, TValue>);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var actualValue = (Dictionary<TKey, TValue>)value;
            serializer.Serialize(writer, actualValue.ToList());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var keyValuePairs = serializer.Deserialize<KeyValuePair<TKey, TValue>[]>(reader);
            // Two array entries with the same key make ToDictionary throw.
            return keyValuePairs.ToDictionary(kv => kv.Key, kv => kv.Value);
        }
    }
}
