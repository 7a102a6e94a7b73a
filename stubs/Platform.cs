// Stand-in for the phone side: UnityEngine.AndroidJavaClass and the Umeng analytics SDK
// (Umeng.Analytics). Each call is printed to stdout as one line and does nothing else.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + mClassName + "." + methodName + Args(args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            // Returns default(T) without calling any Java method, unlike Unity, which returns the
            // result of the static Java method.
            return default(T);
        }

        /// <summary>
        /// Releases nothing in this stub, unlike Unity, which frees its reference to the Java class
        /// here.
        /// </summary>
        public void Dispose()
        {
        }

        // " a b": each argument after a space, an array as its elements joined by ",".
        internal static string Args(object[] args)
        {
            string text = "";
            foreach (object a in args ?? new object[0])
            {
                List<string> items = new List<string>();
                if (a is Array array)
                {
                    foreach (object item in array)
                    {
                        items.Add(Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
                text += " " + (a is Array ? string.Join(",", items) : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
            }
            return text;
        }
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Print("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void Event(string eventId) { Print("Event", eventId); }
        public static void Event(string eventId, string label) { Print("Event", eventId, label); }

        private static void Print(string method, params object[] args)
        {
            Console.WriteLine("[umeng] " + method + UnityEngine.AndroidJavaClass.Args(args));
        }
    }
}
