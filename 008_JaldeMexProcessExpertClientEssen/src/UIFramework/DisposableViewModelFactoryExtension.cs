/*
 * Abstract base for view-model factory extensions that adds a once-only dispose step on top of the
 * three factory members that subclasses must supply. Dispose runs the managed cleanup hook and
 * then the unmanaged one, and both hooks are empty unless overridden.
 */
using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public abstract class DisposableViewModelFactoryExtension : IViewModelFactoryExtension, IDisposable
    {
        public abstract object CreateViewModel(object model, IViewFrame view, object uiContext, IExtraConstructionStateInfo stateInfo);

        public abstract bool HasKnownBase(Type modelObjType);

        public abstract bool IsSupported(Type modelObjType);


        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                CleanUpManagedResources();
            }

            // There is no finalizer here, so this private method is only reached from Dispose()
            // with disposing true, and both hooks run together.
            CleanUpUnmanagedResources();
            this.disposed = true;
        }

        protected virtual void CleanUpUnmanagedResources()
        {
      
        }
        
        protected virtual void CleanUpManagedResources()
        {
      
        }
 
        private bool disposed;
        #endregion
    }
}
