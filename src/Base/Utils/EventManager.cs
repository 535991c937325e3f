using System;
using System.Collections.Generic;

namespace Base.Utils
{
    /// <summary>
    /// Topics that parts of the game subscribe to and raise, such as CLOSE_FEATURE_POPUP, which every
    /// open feature popup closes on (on logout or a login elsewhere).
    /// </summary>
    public class EventManager
    {
        public const string CLOSE_FEATURE_POPUP = "CLOSE_FEATURE_POPUP";

        public static readonly EventManager Instance = new EventManager();

        readonly Dictionary<string, List<Action>> topics = new Dictionary<string, List<Action>>();

        public void SubscribeTopic(string topic, Action handler)
        {
            List<Action> handlers;
            if (!topics.TryGetValue(topic, out handlers))
            {
                handlers = new List<Action>();
                topics[topic] = handlers;
            }
            handlers.Add(handler);
        }

        /// <summary>
        /// Removes the handler; one that was never subscribed is ignored.
        /// </summary>
        public void UnSubscribeTopic(string topic, Action handler)
        {
            List<Action> handlers;
            if (topics.TryGetValue(topic, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        /// <summary>
        /// Calls the topic's handlers; a handler may unsubscribe itself while they run.
        /// </summary>
        public void RaiseEventInTopic(string topic)
        {
            List<Action> handlers;
            if (!topics.TryGetValue(topic, out handlers))
            {
                return;
            }
            foreach (Action handler in handlers.ToArray())
            {
                if (handlers.Contains(handler)) handler();
            }
        }
    }
}
