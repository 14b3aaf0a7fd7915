using System;

namespace Events
{
    /// <summary>
    /// Marks a method as a listener for a named event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class Listen : Attribute
    {
        /// <summary>
        /// The name must match the string given to EventManager.Trigger. Listeners receive its
        /// arguments as an object array.
        /// </summary>
        string m_Name;
        /// <summary>
        /// Add a listen attribute to subscribe to events by name
        /// </summary>
        /// <param name="name">The name of the event</param>
        public Listen(string name)
        {
            m_Name = name;
        }
        /// <summary>
        /// Gets the name of the event this method subscribes to
        /// </summary>
        public string name {
            get {return m_Name;}
        }
    }
}
