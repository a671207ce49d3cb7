/*
 * Static, string-keyed message hub. Listeners subscribe per event name, and fire calls them with a
 * data object. Request calls the single responder registered under a name and returns its result.
 * fire can also store its data in a pool so that a listener registering later still receives it
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager {
    static Dictionary<string, List<Action<object>>> listEventListener = new Dictionary<string, List<Action<object>>>();
    static Dictionary<string, Func<object, object>> eventResponders = new Dictionary<string, Func<object, object>>();
    static Dictionary<string, object> eventPool = new Dictionary<string, object>();

    public static void fire(string eventName, object data = null,bool storeInPool = false) {
        List<Action<object>> listeners = null;
        // Firing an unknown event creates an empty list, which also counts toward GetEventCount.
        if (!listEventListener.ContainsKey(eventName)) {
            listeners = new List<Action<object>>();
            listEventListener.Add(eventName, listeners);
        }
        else {
            listeners = listEventListener[eventName];
        }
        // Listeners run in registration order; one that adds or removes listeners for this event
        // during the loop changes the list being enumerated, which List<T> rejects by throwing.
        foreach (Action<object> a in listeners) {
            a(data);
        }
        if (storeInPool) {
            eventPool[eventName] = data;
        }
    }
    public static void registerIfNotRegister(string eventType, Action<object> listener) {
        List<Action<object>> listeners = null;
        if (!listEventListener.ContainsKey(eventType)) {
            listeners = new List<Action<object>>();
            listEventListener.Add(eventType, listeners);
        }
        else {
            listeners = listEventListener[eventType];
        }
        // Duplicates are found by delegate equality, so the same method on the same object is kept
        // once.
        if (listeners.Contains(listener)) {
            return;
        }
        listeners.Add(listener);

        if (eventPool.ContainsKey(eventType)) {
            object pooled = eventPool[eventType];
            // Delivery is deferred through Invoker.invokeLaterFrame, after which the data leaves
            // the pool and later registrations no longer get it.
            Invoker.invokeLaterFrame(() => {
                listener(pooled);
                eventPool.Remove(eventType);
            });
        }
    }
    public static void removeListener(string eventType, Action<object> actionToRemove) {
        if (!listEventListener.ContainsKey(eventType)) {
            Debug.LogError("can not remove event " +  eventType);
            return;
        }
        List<Action<object>> listeners = listEventListener[eventType];
        listeners.Remove(actionToRemove);
    }

    internal static int GetEventCount() {
        return listEventListener.Count;
    }
    public static T Request<T>(string eventName, object data = null) {
        if (!eventResponders.ContainsKey(eventName)) {
            Debug.LogWarning("Request " + eventName + " does not have responder");
            return default(T);
        }
        // The responder's result is cast to T, so a mismatched type throws InvalidCastException.
        return (T)eventResponders[eventName](data);
    }
    public static void RegisterResponse(string eventName, Func<object, object> responsFunc) {
        if (eventResponders.ContainsKey(eventName)) {
            Debug.LogError("Request " + eventName + " already have responders");
            return;
        }
        eventResponders.Add(eventName, responsFunc);
    }
    public static void RemoveResponse(string eventName) {
        eventResponders.Remove(eventName);
    }
}
