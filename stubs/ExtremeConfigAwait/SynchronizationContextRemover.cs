// Stand-in for the outside ExtremeConfigAwait helper (no registry serves it), written from its callers.
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ExtremeConfigAwait
{
    /// <summary>
    /// `await new SynchronizationContextRemover();` leaves the caller's SynchronizationContext, so
    /// the rest of the method runs without it (and its awaits resume on the thread pool).
    /// </summary>
    public struct SynchronizationContextRemover : INotifyCompletion
    {
        public bool IsCompleted => SynchronizationContext.Current == null;

        public void OnCompleted(Action continuation)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);
                continuation();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public SynchronizationContextRemover GetAwaiter() => this;

        public void GetResult() { }
    }
}
