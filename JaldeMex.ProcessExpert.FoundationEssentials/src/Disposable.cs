/*
 * Gives subclasses a Dispose that runs their cleanup override once: the flag is set first, so
 * repeated or re-entrant calls return without running it again.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    /// <summary>Base of the classes that release something when disposed.</summary>
    public abstract class Disposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                // If the override throws, the object still counts as disposed and SuppressFinalize
                // is not reached.
                this.IsDisposed = true;
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
