using System;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Disposable implementation of <see cref="ITypeFilterEntityFactoryExtension"/>.
    /// </summary>
    public abstract class DisposableTypeFilterEntityFactoryExtension : ITypeFilterEntityFactoryExtension, IDisposable
    {
        #region Public (override) methods

        /// <summary>
        /// Releases the unmanaged resources used by an instance of the <see cref="DisposableTypeFilterEntityFactoryExtension"/> class
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // A repeated Dispose call returns here, so the cleanup hooks run at most once per
            // instance.
            if (disposed)
            {
                return;
            }

            // Managed cleanup runs only for an explicit Dispose; the unmanaged hook below runs in
            // either case.
            if (disposing)
            {
                CleanUpManagedResources();
            }

            // Override this hook and CleanUpManagedResources in derived filters; both are empty by
            // default.
            CleanUpUnmanagedResources();

            // The flag is set only after both hooks return, so a hook that throws leaves the
            // instance open to another attempt.
            disposed = true;
        }

        /// <summary>
        /// Releases unmanaged resources.
        /// </summary>        
        protected virtual void CleanUpUnmanagedResources()
        {
            // no unmanaged resources
        }

        /// <summary>
        /// Releases managed resources.
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
            // no managed resources
        }

        #endregion

        #region Disposable pattern implementation

        /// <summary>
        /// Releases all resources used by this <see cref="DisposableTypeFilterEntityFactoryExtension"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The instance is already cleaned up, so the runtime need not run a finalizer for it.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Supporting disposable pattern.
        /// </summary>
        private bool disposed;

        #endregion

        #region Public and worker (other) methods

        /// <summary>
        /// Derived filters supply the entity types they accept.
        /// </summary>
        public abstract JaldeMex.ProcessExpert.Data.TypeFilterCollection SupportedEntities
        {
            get;
        }

        #endregion
    }
}
