/*
 * Holds one multicast delegate per event name: Register combines a handler into it, UnRegister
 * removes it, and Send casts it to Action or Action<T> before invoking it. A name with no handlers
 * calls nothing, and so does a Send whose argument type differs from the registered one.
 */
using System;
using System.Collections.Generic;

namespace QFramework
{
    /// <summary>
    /// 按名字注册、注销与发送的事件，可不带参数或带一个参数。
    /// </summary>
    public static class EventManager
    {
        private static readonly Dictionary<string, Delegate> mEvents = new Dictionary<string, Delegate>();

        #region 注册
        public static void Register(string eventName, Action handler)
        {
            Add(eventName, handler);
        }

        public static void Register<T>(string eventName, Action<T> handler)
        {
            Add(eventName, handler);
        }

        public static void UnRegister(string eventName, Action handler)
        {
            Remove(eventName, handler);
        }

        public static void UnRegister<T>(string eventName, Action<T> handler)
        {
            Remove(eventName, handler);
        }

        private static void Add(string eventName, Delegate handler)
        {
            mEvents.TryGetValue(eventName, out Delegate handlers);
            // Combine with a null first argument returns the handler alone. Combining an Action
            // with an Action<T> under one name throws, because the delegate types must match.
            mEvents[eventName] = Delegate.Combine(handlers, handler);
        }

        private static void Remove(string eventName, Delegate handler)
        {
            if (mEvents.TryGetValue(eventName, out Delegate handlers))
            {
                // Removing the last handler stores null, which Send treats as no handlers.
                mEvents[eventName] = Delegate.Remove(handlers, handler);
            }
        }
        #endregion

        #region 发送
        public static void Send(string eventName)
        {
            mEvents.TryGetValue(eventName, out Delegate handlers);
            (handlers as Action)?.Invoke();
        }

        public static void Send<T>(string eventName, T arg)
        {
            mEvents.TryGetValue(eventName, out Delegate handlers);
            (handlers as Action<T>)?.Invoke(arg);
        }
        #endregion
    }
}
