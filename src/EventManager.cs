/*
 * The global event hub holds a ParamEvent for every EVENT_TYPE from the start, so the start, stop
 * and trigger methods index the table directly and never meet a missing key. A trigger without a
 * param passes null, and each listener casts the object itself, as ChangingNumber does with an
 * int.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// 全局事件: one ParamEvent per EVENT_TYPE; a listener gets the trigger's single argument.
/// </summary>
public class EventManager
{
    private static Dictionary<EVENT_TYPE, ParamEvent> eventDictionary = CreateEvents();

    private static Dictionary<EVENT_TYPE, ParamEvent> CreateEvents()
    {
        Dictionary<EVENT_TYPE, ParamEvent> events = new Dictionary<EVENT_TYPE, ParamEvent>();
        foreach (EVENT_TYPE type in Enum.GetValues(typeof(EVENT_TYPE)))
        {
            events.Add(type, new ParamEvent());
        }
        return events;
    }

    public static void StartListening(EVENT_TYPE eventType, UnityAction<object> listener)
    {
        eventDictionary[eventType].AddListener(listener);
    }

    public static void StopListening(EVENT_TYPE eventType, UnityAction<object> listener)
    {
        eventDictionary[eventType].RemoveListener(listener);
    }

    public static void TriggerEvent(EVENT_TYPE eventType, object param = null)
    {
        eventDictionary[eventType].Invoke(param);
    }
}
