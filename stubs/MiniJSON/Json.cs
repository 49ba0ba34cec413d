// Stand-in for MiniJSON.Json: JSON text <-> Dictionary<string, object>, List<object>, string, long, double,
// bool and null. Parsing is handed on to System.Text.Json's JsonDocument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>
    /// Turns JSON text into nested values and back. A JSON number that fits a long comes back as a
    /// long, and any other number as a double. Serialize writes dictionary keys and values of any
    /// unlisted type as their ToString text.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToValue(document.RootElement);
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        table[property.Name] = ToValue(property.Value);
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.Add(ToValue(item));
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    if (element.TryGetInt64(out whole))
                        return whole;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            SerializeValue(obj, builder);
            return builder.ToString();
        }

        private static void SerializeValue(object value, StringBuilder builder)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string || value is char)
            {
                SerializeString(value.ToString(), builder);
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary table = (IDictionary)value;
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in table)
                {
                    if (!first)
                        builder.Append(',');
                    SerializeString(entry.Key.ToString(), builder);
                    builder.Append(':');
                    SerializeValue(entry.Value, builder);
                    first = false;
                }
                builder.Append('}');
            }
            else if (value is IList)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IList)value)
                {
                    if (!first)
                        builder.Append(',');
                    SerializeValue(item, builder);
                    first = false;
                }
                builder.Append(']');
            }
            else if (value is float)
            {
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double || value is decimal)
            {
                builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int
                || value is uint || value is long || value is ulong)
            {
                builder.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                SerializeString(value.ToString(), builder);
            }
        }

        private static void SerializeString(string str, StringBuilder builder)
        {
            builder.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            builder.Append(c);
                        break;
                }
            }
            builder.Append('"');
        }
    }
}
