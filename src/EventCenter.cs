/*
 * Keeps one combined CallBack delegate per EventType in a static table. AddListener adds a
 * callback to that type's delegate, and Broadcast invokes every callback added for the type, doing
 * nothing when none exists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件中心
/// </summary>
public static class EventCenter
{
    private static Dictionary<EventType, Delegate> mEventTable = new Dictionary<EventType, Delegate>();

    /// <summary>
    /// 添加监听
    /// </summary>
    public static void AddListener(EventType eventType, CallBack callBack)
    {
        mEventTable.TryGetValue(eventType, out Delegate d);
        mEventTable[eventType] = (CallBack)d + callBack;
    }

    /// <summary>
    /// 广播事件
    /// </summary>
    public static void Broadcast(EventType eventType)
    {
        if (mEventTable.TryGetValue(eventType, out Delegate d))
        {
            ((CallBack)d)?.Invoke();
        }
    }
}
