/*
 * Lazily created single registry that maps event names to UnityEvents, so callers subscribe,
 * unsubscribe and fire by string without referencing each other. All three static methods go
 * through Instance, so the registry exists from first use.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class EventManager
{
    public static EventManager instance;
    private readonly Dictionary<string, UnityEvent> eventDictionary;

    private EventManager()
    {
        eventDictionary = new Dictionary<string, UnityEvent>();
    }

    public static EventManager Instance
    {
        get
        {
            return instance ?? (instance = new EventManager());
        }
    }

    public static void AddEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        // The first listener for a name creates its UnityEvent; later listeners join that same
        // event.
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void RemoveEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent = null;
        // Firing a name nobody subscribed to does nothing, just as removing from an unknown name
        // does.
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
