// Stand-in for DeltaDNA.Engagement (an engagement request of the DeltaDNA SDK): a decision point and its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Engagement
    {
        public string DecisionPoint { get; private set; }
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public Engagement(string decisionPoint)
        {
            DecisionPoint = decisionPoint;
        }

        public Engagement AddParam(string key, object value)
        {
            parameters[key] = value;
            return this;
        }
    }
}
