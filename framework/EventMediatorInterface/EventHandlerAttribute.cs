using System;

namespace Torrimex.Obdatra.EventMediatorInterface
{
    public class EventHandlerAttribute : System.Attribute
    {
        public EventHandlerAttribute(Type eventArgsType) { }
        public EventHandlerAttribute(Type eventArgsType, bool flag) { }
    }
}
