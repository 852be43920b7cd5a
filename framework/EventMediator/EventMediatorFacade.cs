using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.EventMediator
{
    /// <summary>
    /// Delivers published events to the subscribed objects' methods marked [EventHandler(typeof(X))].
    /// </summary>
    public static class EventMediatorFacade
    {
        private class Handler
        {
            public object Subscriber;
            public MethodInfo Method;
            public Type EventArgsType;
            public bool InvokeOnUIThread;
        }

        private static readonly List<Handler> _Handlers = new List<Handler>();

        /// <summary>
        /// Subscribes every [EventHandler] method of the object, its base classes' included.
        /// With invokeOnUIThread all of them run on the thread of the subscriber (if it is a Control),
        /// otherwise only those whose attribute asks for it.
        /// </summary>
        public static void Subscribe(object subscriber, bool invokeOnUIThread)
        {
            var found = new List<Handler>();
            var seen = new HashSet<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = subscriber.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    var attribute = (EventHandlerAttribute)Attribute.GetCustomAttribute(method, typeof(EventHandlerAttribute), false);
                    if (attribute == null || !seen.Add(method.GetBaseDefinition()))
                        continue;
                    found.Add(new Handler
                    {
                        Subscriber = subscriber,
                        Method = method,
                        EventArgsType = attribute.EventArgsType,
                        InvokeOnUIThread = invokeOnUIThread || attribute.InvokeOnUIThread
                    });
                }
            }
            lock (_Handlers)
            {
                _Handlers.AddRange(found);
            }
        }

        public static void Unsubscribe(object subscriber)
        {
            lock (_Handlers)
            {
                _Handlers.RemoveAll(delegate(Handler h) { return ReferenceEquals(h.Subscriber, subscriber); });
            }
        }

        /// <summary>
        /// Calls each method subscribed to the event's type with the event's Values; a handler that
        /// throws does not stop the others (its exception goes to the ExceptionManager).
        /// </summary>
        public static void Publish(EventArgs e)
        {
            var mediatorArgs = e as MediatorEventArgs;
            object[] values = mediatorArgs != null ? mediatorArgs.Values : new object[0];
            Handler[] handlers;
            lock (_Handlers)
            {
                handlers = _Handlers.FindAll(delegate(Handler h) { return h.EventArgsType.IsInstanceOfType(e); }).ToArray();
            }
            foreach (Handler handler in handlers)
            {
                try
                {
                    Deliver(handler, values);
                }
                catch (Exception ex)
                {
                    while (ex is TargetInvocationException && ex.InnerException != null)
                        ex = ex.InnerException;
                    ExceptionManager.Publish(ex);
                }
            }
        }

        private static void Deliver(Handler handler, object[] values)
        {
            var control = handler.Subscriber as Control;
            if (handler.InvokeOnUIThread && control != null && control.InvokeRequired)
                control.Invoke(new Action(delegate { handler.Method.Invoke(handler.Subscriber, values); }));
            else
                handler.Method.Invoke(handler.Subscriber, values);
        }
    }
}
