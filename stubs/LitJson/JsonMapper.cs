// Stand-in for LitJson.JsonMapper (the game's LitJson fork): object <-> JSON text, handed on to Newtonsoft.Json.
// Public fields and public get/set properties are mapped, [JsonIgnore] members skipped; the engine's value
// types (Vector3, Quaternion, Color, ...) map their public fields only. With type hinting every object carries
// its assembly-qualified type ("$type"), so a field declared as a base class comes back as its concrete class.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly MemberResolver resolver = new MemberResolver();

        public static string ToJson(object obj)
        {
            return ToJson(obj, new JsonWriter());
        }

        public static string ToJson(object obj, JsonOptions options)
        {
            return ToJson(obj, new JsonWriter() { TypeHinting = options == JsonOptions.UseTypeHinting });
        }

        public static string ToJson(object obj, JsonWriter writer)
        {
            CreateSerializer(writer.TypeHinting).Serialize(writer.writer, obj);
            return writer.Text;
        }

        public static T ToObject<T>(string json)
        {
            return ToObject<T>(new JsonReader(json));
        }

        public static T ToObject<T>(string json, JsonOptions options)
        {
            return ToObject<T>(new JsonReader(json) { TypeHinting = options == JsonOptions.UseTypeHinting });
        }

        public static T ToObject<T>(JsonReader reader)
        {
            return CreateSerializer(reader.TypeHinting).Deserialize<T>(reader.reader);
        }

        private static Newtonsoft.Json.JsonSerializer CreateSerializer(bool typeHinting)
        {
            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
            serializer.ContractResolver = resolver;
            serializer.EqualityComparer = System.Collections.Generic.ReferenceEqualityComparer.Instance;
            // Members are always given new values, as LitJson builds each object afresh.
            serializer.ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace;
            serializer.TypeNameHandling = typeHinting ? Newtonsoft.Json.TypeNameHandling.Objects : Newtonsoft.Json.TypeNameHandling.None;
            return serializer;
        }

        private class MemberResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (FieldInfo field in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!field.IsDefined(typeof(JsonIgnore), true))
                        members.Add(field);
                }
                // The engine's value types are their fields; their properties (normalized, eulerAngles...) are derived.
                if (objectType.IsValueType && objectType.Namespace == "UnityEngine")
                    return members;
                foreach (PropertyInfo property in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null && property.GetSetMethod() != null
                        && !property.IsDefined(typeof(JsonIgnore), true))
                        members.Add(property);
                }
                return members;
            }
        }
    }
}
