// Stand-in for the RSG promise library: a promise of one value, resolved once; callbacks run on resolve, or at once when added later.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }

    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> onResolved);
        void Done(Action<T> onResolved);
    }

    public class Promise<T> : IPromise<T>
    {
        private readonly List<Action<T>> handlers = new List<Action<T>>();
        private T value;

        public PromiseState CurState { get; private set; }

        public void Resolve(T value)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException("Resolve: the promise is not pending but " + CurState);
            }
            this.value = value;
            CurState = PromiseState.Resolved;
            foreach (Action<T> handler in handlers)
            {
                handler(value);
            }
            handlers.Clear();
        }

        public IPromise<T> Then(Action<T> onResolved)
        {
            if (CurState == PromiseState.Resolved)
            {
                onResolved(value);
            }
            else
            {
                handlers.Add(onResolved);
            }
            // This stub returns the same promise, while RSG's Then returns a new promise that
            // settles after the callback runs.
            return this;
        }

        public void Done(Action<T> onResolved)
        {
            Then(onResolved);
        }
    }
}
