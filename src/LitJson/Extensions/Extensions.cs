/*
 * Shorthands for writing one named JSON property: each overload writes the name and then the value
 * on the given JsonWriter, so one call adds one whole member.
 */
namespace LitJson.Extensions
{
    public static class Extensions
    {
        public static void WriteProperty(this JsonWriter w, string name, long value)
        {
            // The name must come first, because the value written next becomes that property's
            // value.
            w.WritePropertyName(name);
            w.Write(value);
        }

        public static void WriteProperty(this JsonWriter w, string name, string value)
        {
            w.WritePropertyName(name);
            w.Write(value);
        }

        public static void WriteProperty(this JsonWriter w, string name, bool value)
        {
            w.WritePropertyName(name);
            w.Write(value);
        }

        public static void WriteProperty(this JsonWriter w, string name, double value)
        {
            w.WritePropertyName(name);
            w.Write(value);
        }
    }
}
