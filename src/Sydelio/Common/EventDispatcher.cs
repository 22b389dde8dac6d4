using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// Game-wide events keyed by their class (see GameEvent). A listener takes the event object or
    /// nothing; Dispatch calls the listeners of that class in the order they were added.
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

        public static void AddListener<T>(Action<T> listener)
        {
            Add(typeof(T), listener);
        }

        public static void AddListener<T>(Action listener)
        {
            Add(typeof(T), listener);
        }

        public static void RemoveListener<T>(Action<T> listener)
        {
            Remove(typeof(T), listener);
        }

        public static void RemoveListener<T>(Action listener)
        {
            Remove(typeof(T), listener);
        }

        /// <summary>
        /// Sends a new T made with its parameterless constructor.
        /// </summary>
        public static void Dispatch<T>(bool log = false) where T : new()
        {
            Dispatch(new T(), log);
        }

        /// <summary>
        /// With log set, the event's name is written to the log first.
        /// </summary>
        public static void Dispatch<T>(T evt, bool log = false)
        {
            if (log)
            {
                Debug.Log("EventDispatcher: " + typeof(T).Name);
            }

            List<Delegate> listeners;
            if (!_listeners.TryGetValue(typeof(T), out listeners) || listeners.Count == 0)
            {
                return;
            }

            // A listener may add or remove listeners while it runs, so the calls go through a
            // copy; one removed during this dispatch is not called.
            var copy = listeners.ToArray();
            for (int i = 0; i < copy.Length; i++)
            {
                if (!listeners.Contains(copy[i]))
                {
                    continue;
                }

                var withEvent = copy[i] as Action<T>;
                if (withEvent != null)
                {
                    withEvent(evt);
                }
                else
                {
                    ((Action)copy[i])();
                }
            }
        }

        private static void Add(Type type, Delegate listener)
        {
            if (listener == null)
            {
                return;
            }

            List<Delegate> listeners;
            if (!_listeners.TryGetValue(type, out listeners))
            {
                listeners = new List<Delegate>();
                _listeners.Add(type, listeners);
            }

            // The same method on the same object is added once.
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        private static void Remove(Type type, Delegate listener)
        {
            List<Delegate> listeners;
            if (listener != null && _listeners.TryGetValue(type, out listeners))
            {
                listeners.Remove(listener);
            }
        }
    }
}
