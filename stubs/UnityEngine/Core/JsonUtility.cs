// Stand-in for UnityEngine.JsonUtility: the engine's field serializer, handed on to System.Text.Json (fields only).
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields reach System.Text.Json here, so private fields marked just with
        /// [SerializeField], which Unity's JsonUtility writes and reads, are left out.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object)
                        {
                            return;
                        }
                        foreach (JsonPropertyInfo p in info.Properties.ToList())
                        {
                            if (!(p.AttributeProvider is FieldInfo))
                            {
                                info.Properties.Remove(p);
                            }
                        }
                    }
                }
            }
        };

        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
