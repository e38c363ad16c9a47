/*
 * Delivers events to registered handlers and supports one-shot subscriptions. Send takes a
 * snapshot of the handler list, drops the CallOnce handlers from the list, then calls each
 * snapshot entry with the stored sender. Event passes EventArgs.Empty, while Event<T> passes the
 * caller's arguments. Handlers added during a send wait for the next one, and handlers removed
 * during a send are still called in the current one.
 */
using System;
using System.Collections.Generic;

namespace HyperCasualCore.Runtime.Data
{
    // The handler list shared by Event and Event<T>.
    public abstract class EventHandlers<THandler> where THandler : Delegate
    {
        protected readonly object Sender;

        private readonly List<THandler> _handlers = new List<THandler>();
        private readonly List<THandler> _once = new List<THandler>();

        protected EventHandlers(object sender)
        {
            Sender = sender;
        }

        public void Call(THandler handler)
        {
            _handlers.Add(handler);
        }

        public void CallOnce(THandler handler)
        {
            _handlers.Add(handler);
            // A CallOnce handler sits in both lists: _handlers fixes its place in the call order,
            // and _once marks it for removal after the next send.
            _once.Add(handler);
        }

        public void Remove(THandler handler)
        {
            // List.Remove drops only the first equal entry from each list, so a handler registered
            // twice needs two Remove calls.
            _handlers.Remove(handler);
            _once.Remove(handler);
        }

        // The handlers to call for one send; those added with CallOnce are dropped. Handlers may
        // subscribe or remove while being called, so a copy is returned.
        protected THandler[] TakeHandlers()
        {
            var handlers = _handlers.ToArray();

            foreach (var handler in _once)
            {
                _handlers.Remove(handler);
            }
            _once.Clear();

            return handlers;
        }
    }

    public class Event : EventHandlers<EventHandler>
    {
        public Event(object sender) : base(sender)
        {
        }

        public void Send()
        {
            foreach (var handler in TakeHandlers())
            {
                handler(Sender, EventArgs.Empty);
            }
        }
    }

    public class Event<T> : EventHandlers<EventHandler<T>> where T : EventArgs
    {
        public Event(object sender) : base(sender)
        {
        }

        public void Send(T args)
        {
            foreach (var handler in TakeHandlers())
            {
                handler(Sender, args);
            }
        }
    }
}
