/*
 * Keeps one global table from event name to listeners, where each listener is an object plus a
 * public method name resolved by reflection. AddListener and RemoveListener edit that table, and
 * Notify calls every registered method in order with the given arguments. All state is static, so
 * every caller in the program shares the same listener lists. Registration must happen before
 * Notify: notifying a name that no one listens to only logs an error.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDispatcher
{
    /// <summary>
    /// One registration. The callback is resolved once when the listener is added, so Notify does
    /// no name lookup.
    /// </summary>
    private struct EventData
    {
        public object obj;
        public string funName;
        public MethodInfo callback;
    }

    /// <summary>
    /// Maps an event name to its listeners in the order they were added, which is also the order
    /// Notify calls them.
    /// </summary>
    private static Dictionary<string, List<EventData>> m_events = new Dictionary<string, List<EventData>>();

    /// <summary>
    /// Adds a listener. The same object and method name pair is refused for the same event, so one
    /// notification never runs a method twice.
    /// </summary>
    public static void AddListener(string eventName, object obj, string funName)
    {
        List<EventData> list;

        if (m_events.TryGetValue(eventName, out list))
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].obj == obj && list[i].funName == funName)
                {
                    Debug.LogError("EventDispatcher AddListener error:" + eventName + " repeat add same function:" + funName + " in " + obj.ToString());
                    return;
                }
            }
        }
        else
        {
            list = new List<EventData>();
            m_events.Add(eventName, list);
        }

        EventData data = new EventData();
        data.obj = obj;
        data.funName = funName;
        // Only public instance or static methods are found here, because GetMethod is called with
        // no binding flags.
        data.callback = obj.GetType().GetMethod(funName);

        list.Add(data);
    }

    /// <summary>
    /// Removes the first listener that matches the object and method name, and logs an error when
    /// either the event or that listener is unknown.
    /// </summary>
    public static void RemoveListener(string eventName, object obj, string funName)
    {
        List<EventData> list;

        if (m_events.TryGetValue(eventName, out list))
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].obj == obj && list[i].funName == funName)
                {
                    list.RemoveAt(i);
                    return;
                }
            }

            Debug.LogError("EventDispatcher RemoveListener error: not has add listen even:" + funName + " in " + obj.ToString());
        }
        else
        {
            Debug.LogError("EventDispatcher RemoveListener error: not has add listen event name:" + eventName);
        }
    }

    /// <summary>
    /// Passes args straight to Invoke, so their count and types must match the listener method's
    /// parameters. A listener that throws is logged and skipped, and the rest are still called.
    /// </summary>
    public static void Notify(string eventName, params object[] args)
    {
        List<EventData> list;

        if (m_events.TryGetValue(eventName, out list))
        {
            // The loop runs over a copy, so a listener that removes itself does not make the next
            // one be skipped.
            list = new List<EventData>(list);
            for (int i = 0; i < list.Count; ++i)
            {
                EventData data = list[i];
                try
                {
                    list[i].callback.Invoke(list[i].obj, args);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("EventDispatcher Notify error: event=" + data.obj.GetType().FullName + ":" + data.funName + "\n" + e.ToString());
                }
            }
        }
        else
        {
            Debug.LogError("EventDispatcher Notify error: not has add listen event name:" + eventName);
        }
    }
}
