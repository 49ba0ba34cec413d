// Stand-in for DeltaDNA.GameEvent (an analytics event of the DeltaDNA SDK): a name and its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    /// <summary>
    /// Keeps an event name and its parameters; ToString gives "Name {key=value, ...}" for the log.
    /// </summary>
    public class GameEvent
    {
        public string Name { get; private set; }
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public GameEvent(string name)
        {
            Name = name;
        }

        public GameEvent AddParam(string key, object value)
        {
            parameters[key] = value;
            return this;
        }

        public override string ToString()
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> pair in parameters)
                values.Add(pair.Key + "=" + pair.Value);
            return Name + " {" + string.Join(", ", values) + "}";
        }
    }
}
