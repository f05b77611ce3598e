/*
 * Keeps one combined delegate per event name in a shared static table and validates every change
 * to it. OnListenerAdding and OnListenerRemoving run checks, OnListenerRemoved prunes an emptied
 * entry, and OnBroadcasting checks the mode. A failed check throws ListenerException or
 * BroadcastException and never alters a handler already stored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The event table and the checks shared by every Messenger arity. An event name keeps one
/// signature; a broadcast in REQUIRE_LISTENER mode needs a listener.
/// </summary>
static public class MessengerInternal
{
    static public Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    /// <summary>
    /// A broadcast nobody listens to passes quietly.
    /// </summary>
    static public readonly Messenger.MsgMode DEFAULT_MODE = Messenger.MsgMode.DONT_REQUIRE_LISTENER;

    static public void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            // A null placeholder lets the caller index the entry afterwards, and lets the first
            // listener of any delegate type pass the check below.
            eventTable.Add(eventType, null);
        }
        Delegate d = eventTable[eventType];
        // Types must match exactly: a Callback<int> added under a name that holds Callback<float>
        // listeners throws.
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    static public void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        Delegate d;
        // An entry left holding null also counts as unknown.
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            throw new ListenerException(string.Format("Attempting to remove listener for type {0} but Messenger doesn't know about this event type.", eventType));
        }
        if (d.GetType() != listenerBeingRemoved.GetType())
        {
            throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
        }
        // Delegate equality means the same method and the same target, so a handler bound to a
        // different instance is not found.
        if (Array.IndexOf(d.GetInvocationList(), listenerBeingRemoved) < 0)
        {
            throw new ListenerException(string.Format("Attempting to remove a listener that is not registered for event type {0}.", eventType));
        }
    }

    /// <summary>
    /// An entry whose last handler is gone leaves the table.
    /// </summary>
    static public void OnListenerRemoved(string eventType)
    {
        // The name must still be in the table, because the indexer throws otherwise.
        if (eventTable[eventType] == null)
        {
            eventTable.Remove(eventType);
        }
    }

    static public void OnBroadcasting(string eventType, Messenger.MsgMode mode)
    {
        // Only the key is checked, so an entry holding null still passes.
        if (mode == Messenger.MsgMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }

    /// <summary>
    /// The exception is returned, not thrown, so the caller decides where to throw it.
    /// </summary>
    static public BroadcastException CreateBroadcastSignatureException(string eventType)
    {
        return new BroadcastException(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
    }

    public class BroadcastException : Exception
    {
        public BroadcastException(string msg) : base(msg)
        {
        }
    }

    public class ListenerException : Exception
    {
        public ListenerException(string msg) : base(msg)
        {
        }
    }
}
