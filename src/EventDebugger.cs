/*
 * Copies the logEvents setting into the static EventHandler when this component wakes, and exposes
 * EventHandler's subscriber table, keyed by enum value. SubscribedMember records one subscriber,
 * either a MonoBehaviour or a callback, with a priority and a one-shot flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventDebugger : MonoBehaviour
{
    public bool logEvents;
    public EventDebugger() { }

    public Dictionary<Enum, List<SubscribedMember>> subscribedMembers => EventHandler.subscribedMembers;

    private void Awake()
    {
        EventHandler.logEvents = logEvents;
    }
}

public class SubscribedMember
{
    public MonoBehaviour subscribedMono;
    public Action<object> subscribedFunction;
    public int invokePriority;
    public bool unsubscribeWhenReceive;

    /// <summary>
    /// Sets only subscribedMono, leaving subscribedFunction null; the other constructor does the
    /// reverse.
    /// </summary>
    public SubscribedMember(MonoBehaviour mono, int invokePriority, bool unsubscribeWhenReceive)
    {
        subscribedMono = mono;
        this.invokePriority = invokePriority;
        this.unsubscribeWhenReceive = unsubscribeWhenReceive;
    }

    public SubscribedMember(Action<object> func, int invokePriority, bool unsubscribeWhenReceive)
    {
        subscribedFunction = func;
        this.invokePriority = invokePriority;
        this.unsubscribeWhenReceive = unsubscribeWhenReceive;
    }
}
