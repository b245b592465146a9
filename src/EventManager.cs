using System;
using System.Collections.Generic;

namespace Utility
{
    public enum EventID
    {
        TimePass,
        PlaceAlter,
        PlayerLevelUp,
        PlayerUseElixir,
        RecipeAlter,
        RecipeComplate,
        BoxCollect,
    }

    /// <summary>
    /// Game-wide events: listeners run in the order they were added and get the sender's parameters.
    /// </summary>
    public class EventManager : Singleton<EventManager>
    {
        private Dictionary<EventID, List<Action<object[]>>> m_listeners = new Dictionary<EventID, List<Action<object[]>>>();

        public void AddEventListener(EventID id, Action<object[]> listener)
        {
            if (!m_listeners.ContainsKey(id))
            {
                m_listeners.Add(id, new List<Action<object[]>>());
            }
            m_listeners[id].Add(listener);
        }

        public void RemoveEventListener(EventID id, Action<object[]> listener)
        {
            if (m_listeners.ContainsKey(id))
            {
                m_listeners[id].Remove(listener);
            }
        }

        /// <summary>
        /// Runs over a copy, so a listener may add or remove listeners while the event is sent.
        /// </summary>
        public void DispatchEvent(EventID id, params object[] args)
        {
            if (!m_listeners.ContainsKey(id))
            {
                return;
            }
            foreach (var listener in m_listeners[id].ToArray())
            {
                listener(args);
            }
        }
    }
}
