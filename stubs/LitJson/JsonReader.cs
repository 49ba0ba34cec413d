// Stand-in for LitJson.JsonReader (the game's LitJson fork): reads JSON text through a Newtonsoft.Json
// text reader; TypeHinting makes JsonMapper rebuild each object as the concrete type written in the text.
using System.IO;

namespace LitJson
{
    public class JsonReader
    {
        internal readonly Newtonsoft.Json.JsonTextReader reader;

        public bool TypeHinting { get; set; }

        public JsonReader(string json_text)
        {
            reader = new Newtonsoft.Json.JsonTextReader(new StringReader(json_text));
        }
    }
}
