using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>
    /// An event published through the event mediator: Values are handed, in order,
    /// to the parameters of each method marked [EventHandler(typeof(ThisType))].
    /// </summary>
    public abstract class MediatorEventArgs : EventArgs
    {
        protected MediatorEventArgs(params object[] values)
        {
            _Values = values;
        }

        private readonly object[] _Values;
        public object[] Values
        {
            get { return _Values; }
        }
    }
}
