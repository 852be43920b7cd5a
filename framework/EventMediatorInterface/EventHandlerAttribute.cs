using System;

namespace Torrimex.Obdatra.EventMediatorInterface
{
    /// <summary>
    /// Marks a method that receives the published events of the given type; the event's
    /// Values are handed to the method's parameters in order. With invokeOnUIThread the
    /// method runs on the thread of the subscribing Control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class EventHandlerAttribute : System.Attribute
    {
        public EventHandlerAttribute(Type eventArgsType) : this(eventArgsType, false)
        {
        }

        public EventHandlerAttribute(Type eventArgsType, bool invokeOnUIThread)
        {
            EventArgsType = eventArgsType;
            InvokeOnUIThread = invokeOnUIThread;
        }

        public Type EventArgsType { get; }

        public bool InvokeOnUIThread { get; }
    }
}
