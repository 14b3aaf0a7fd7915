using System.Collections.Generic;
using System.Reflection;

namespace Events
{
    /// <summary>
    /// Calls the methods marked with Listen by the name of the event that is triggered.
    /// </summary>
    public static class EventManager
    {
        static Dictionary<string, List<KeyValuePair<object, MethodInfo>>> listeners;

        /// <summary>
        /// Starts an empty table of listeners.
        /// </summary>
        public static void Initialize()
        {
            listeners = new Dictionary<string, List<KeyValuePair<object, MethodInfo>>>();
        }

        /// <summary>
        /// Registers every method of the listener that carries a Listen attribute.
        /// </summary>
        public static void Initialize(object listener)
        {
            foreach (var method in listener.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (Listen listen in method.GetCustomAttributes(typeof(Listen), true))
                {
                    if (!listeners.ContainsKey(listen.name))
                    {
                        listeners[listen.name] = new List<KeyValuePair<object, MethodInfo>>();
                    }
                    listeners[listen.name].Add(new KeyValuePair<object, MethodInfo>(listener, method));
                }
            }
        }

        /// <summary>
        /// Calls the listeners of the name with the parameters as one object array. Listeners whose
        /// object has been destroyed are dropped.
        /// </summary>
        public static void Trigger(string name, params object[] parameters)
        {
            List<KeyValuePair<object, MethodInfo>> named;
            if (!listeners.TryGetValue(name, out named))
            {
                return;
            }
            named.RemoveAll(l => l.Key is UnityEngine.Object && (UnityEngine.Object) l.Key == null);
            foreach (var listener in named.ToArray())
            {
                listener.Value.Invoke(listener.Key, new object[] { parameters });
            }
        }
    }
}
