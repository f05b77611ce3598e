/*
 * Routes string-keyed events to callbacks of zero to three typed arguments through one dictionary
 * shared by every Messenger class. Each key holds a single multicast delegate. MessengerInternal
 * hooks run before adding a listener, before and after removing one, and before each broadcast.
 * Broadcasting an absent key does nothing here, while an entry of another delegate type raises the
 * exception built by MessengerInternal. A key must therefore be added, removed and broadcast
 * through the same Messenger type and argument types.
 */
using System.Collections.Generic;

/// <summary>
/// Manager multiCast callback.(message transmit)
/// </summary>
static public class Messenger
{
    /// <summary>
    /// Passed on to MessengerInternal.OnBroadcasting; the overloads without a mode use
    /// MessengerInternal.DEFAULT_MODE.
    /// </summary>
    public enum MsgMode
    {
        DONT_REQUIRE_LISTENER,
        REQUIRE_LISTENER,
    }

    /// <summary>
    /// Holds the same dictionary reference as MessengerInternal.eventTable, read once when this
    /// class is initialized.
    /// </summary>
    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;

    static public void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The indexer read throws KeyNotFoundException if the key is absent, so the key must
        // already be in the table; a null entry plus the handler yields just the handler, and an
        // entry of another delegate type throws InvalidCastException on the cast.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Subtraction removes the last matching handler; removing the only one leaves null in the
        // entry before OnListenerRemoved runs.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        System.Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // A null entry also gives null here and so throws, just as a mismatched delegate type
            // does.
            Callback callback = d as Callback;

            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }

            // Invokes every combined listener in the order added; an exception in one stops those
            // after it.
            callback();
        }
    }
}

/// <summary>
/// Each closed generic type has its own static field, but all take the same dictionary, so keys are
/// shared across arities.
/// </summary>
static public class Messenger<T>
{
    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;

    static public void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // Same rules as the no-argument AddListener, with Callback<T> as the required entry type.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        System.Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // Yields null for a delegate of another type, e.g. a key added as Callback<int> but
            // broadcast through Messenger<float>.
            Callback<T> callback = d as Callback<T>;

            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }

            callback(arg1);
        }
    }

}

static public class Messenger<T, U>
{

    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;

    static public void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        System.Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T, U> callback = d as Callback<T, U>;

            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }

            callback(arg1, arg2);
        }
    }
}

static public class Messenger<T, U, V>
{

    static private Dictionary<string, System.Delegate> eventTable = MessengerInternal.eventTable;
    static public void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, Messenger.MsgMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        System.Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T, U, V> callback = d as Callback<T, U, V>;

            if (callback == null)
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }

            callback(arg1, arg2, arg3);
        }
    }
}
