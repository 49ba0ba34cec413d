// Stand-in for DeltaDNA.DDNA (the DeltaDNA analytics and engagement SDK): nothing is sent. Recorded events are
// logged and kept in `events`; an engagement is answered with the parameters held in `engagementParameters` for
// its decision point (none unless a host or test put some there).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA : Singleton<DDNA>
    {
        public readonly List<GameEvent> events = new List<GameEvent>();
        public readonly Dictionary<string, Dictionary<string, object>> engagementParameters = new Dictionary<string, Dictionary<string, object>>();

        public string ClientVersion { get; set; }
        public bool HasStarted { get; private set; }

        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            HasStarted = true;
            Debug.Log("DDNA.StartSDK client version " + ClientVersion);
        }

        public void RecordEvent(GameEvent gameEvent)
        {
            events.Add(gameEvent);
            Debug.Log("DDNA.RecordEvent " + gameEvent);
        }

        /// <summary>
        /// Answers at once with {"parameters": {...}} when parameters are held for the decision point, else with an
        /// empty response.
        /// </summary>
        public void RequestEngagement(Engagement engagement, Action<Dictionary<string, object>> callback)
        {
            Debug.Log("DDNA.RequestEngagement " + engagement.DecisionPoint);
            Dictionary<string, object> response = new Dictionary<string, object>();
            if (engagementParameters.ContainsKey(engagement.DecisionPoint))
                response["parameters"] = engagementParameters[engagement.DecisionPoint];
            callback(response);
        }
    }
}
