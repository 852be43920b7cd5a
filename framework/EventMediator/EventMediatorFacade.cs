using System;

namespace Torrimex.Obdatra.EventMediator
{
    public static class EventMediatorFacade
    {
        public static void Subscribe(object subscriber, bool flag) { }
        public static void Unsubscribe(object subscriber) { }
        public static void Publish(EventArgs e) { }
    }
}
