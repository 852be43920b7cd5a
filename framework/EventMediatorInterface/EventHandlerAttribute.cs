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
            _EventArgsType = eventArgsType;
            _InvokeOnUIThread = invokeOnUIThread;
        }

        private readonly Type _EventArgsType;
        public Type EventArgsType
        {
            get { return _EventArgsType; }
        }

        private readonly bool _InvokeOnUIThread;
        public bool InvokeOnUIThread
        {
            get { return _InvokeOnUIThread; }
        }
    }
}
