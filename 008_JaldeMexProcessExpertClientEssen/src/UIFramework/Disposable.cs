namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.ExceptionHandler;

    /// <summary>
    /// Implementation of IDisposable pattern.
    /// Derived classes overriding Dispose(bool) should call base.Dispose(disposing) at
    /// end of the method.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        /// <summary>
        /// Indicates if this object is being disposed or already disposed.
        /// </summary>
        private bool disposed = false;


        /// <summary>
        /// Initializes a new instance of the <see cref="Disposable"/> class.
        /// </summary>
        protected Disposable()
        {
        }


        /// <summary>
        /// Public method to the implement IDisposable pattern for safe disposal of objects
        /// </summary>
        public void Dispose()
        {
            //Call the disposer
            Dispose(true);
            //Dont need to call the finalizer as we call Dispose here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements IDisposable pattern for disposing the underlying object.
        /// </summary>
        /// <param name="disposing">indicates disposing or finalizer thread</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Suppression is OK")]
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored after the first.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                //Dispose all the managed resources
                try
                {
                    // Managed cleanup runs only from Dispose; failures are logged at trace level
                    // so the unmanaged cleanup below still runs.
                    CleanUpmanagedResources();
                }
                catch (Exception ex)
                {
                    ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.Trace);
                }
            }

            // Unmanaged cleanup runs on both the Dispose and the finalizer paths, so overrides
            // must not touch other managed objects.
            CleanUpUnmanagedResources();
            //indicate that object has been disposed now.
            disposed = true;
        }


        /// <summary>
        /// Disposes the unmanaged resources.
        /// </summary>
        protected virtual void CleanUpUnmanagedResources()
        {
        }

        /// <summary>
        /// Disposes the managed resources.
        /// </summary>
        protected virtual void CleanUpmanagedResources()
        {
        }
    }
}
