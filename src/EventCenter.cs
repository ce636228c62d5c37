using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心：按事件类型登记监听并广播，监听跨场景保留
/// </summary>
public static class EventCenter
{
    private static Dictionary<EventType, Delegate> eventTable = new Dictionary<EventType, Delegate>();

    private static void OnListenerAdding(EventType eventType, Delegate callback)
    {
        Delegate current;
        eventTable.TryGetValue(eventType, out current);
        // 同一个方法只登记一次，状态反复进入时不会重复响应
        if (current != null && Array.IndexOf(current.GetInvocationList(), callback) >= 0)
        {
            return;
        }
        eventTable[eventType] = Delegate.Combine(current, callback);
    }

    private static void OnListenerRemoving(EventType eventType, Delegate callback)
    {
        Delegate current;
        if (eventTable.TryGetValue(eventType, out current))
        {
            current = Delegate.Remove(current, callback);
            if (current == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = current;
            }
        }
    }

    public static void AddListener(EventType eventType, Callback callback)
    {
        OnListenerAdding(eventType, callback);
    }

    public static void AddListener<T>(EventType eventType, Callback<T> callback)
    {
        OnListenerAdding(eventType, callback);
    }

    public static void RemoveListener(EventType eventType, Callback callback)
    {
        OnListenerRemoving(eventType, callback);
    }

    public static void RemoveListener<T>(EventType eventType, Callback<T> callback)
    {
        OnListenerRemoving(eventType, callback);
    }

    /// <summary>
    /// 广播时调用的是当时的监听列表，回调里增删监听不影响这次广播
    /// </summary>
    public static void Broadcast(EventType eventType)
    {
        Delegate current;
        if (eventTable.TryGetValue(eventType, out current))
        {
            Callback callback = current as Callback;
            if (callback != null)
            {
                callback();
            }
        }
    }

    public static void Broadcast<T>(EventType eventType, T arg)
    {
        Delegate current;
        if (eventTable.TryGetValue(eventType, out current))
        {
            Callback<T> callback = current as Callback<T>;
            if (callback != null)
            {
                callback(arg);
            }
        }
    }
}
