// Stand-in for the rest of the one-file SimpleJson library (src/SimpleJson holds two of its files);
// no registry serves it. The work goes to System.Text.Json: objects map to and from their public
// fields; parsed objects become JsonObject, arrays JsonArray, strings string, whole numbers long and
// other numbers double.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public Dictionary<string, object> GetDictionary()
        {
            return this;
        }
    }

    public static class SimpleJson
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static string SerializeObject(object json)
        {
            return JsonSerializer.Serialize(json, s_Options);
        }

        public static T DeserializeObject<T>(string json)
        {
            if (typeof(T) == typeof(JsonObject) || typeof(T) == typeof(JsonArray) || typeof(T) == typeof(object))
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return (T)ToObject(doc.RootElement);
                }
            }
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj[p.Name] = ToObject(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        array.Add(ToObject(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
