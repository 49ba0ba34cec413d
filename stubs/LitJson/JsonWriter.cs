// Stand-in for LitJson.JsonWriter (the game's LitJson fork): writes JSON text into a string through a
// Newtonsoft.Json text writer; TypeHinting makes JsonMapper write the concrete type of each object.
using System.Globalization;
using System.IO;

namespace LitJson
{
    public class JsonWriter
    {
        private readonly StringWriter text;
        internal readonly Newtonsoft.Json.JsonTextWriter writer;

        public bool TypeHinting { get; set; }

        public JsonWriter()
        {
            text = new StringWriter(CultureInfo.InvariantCulture);
            writer = new Newtonsoft.Json.JsonTextWriter(text);
        }

        internal string Text
        {
            get
            {
                writer.Flush();
                return text.ToString();
            }
        }

        public void WritePropertyName(string name)
        {
            writer.WritePropertyName(name);
        }

        public void Write(long number)
        {
            writer.WriteValue(number);
        }

        public void Write(string str)
        {
            writer.WriteValue(str);
        }

        public void Write(bool boolean)
        {
            writer.WriteValue(boolean);
        }

        public void Write(double number)
        {
            writer.WriteValue(number);
        }
    }
}
