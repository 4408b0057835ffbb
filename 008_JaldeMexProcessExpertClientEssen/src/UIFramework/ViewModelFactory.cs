namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Core;
    using Exceptions;
    using Resources = CommonResources.Resources.TextResources;

    /// <summary>
    /// This implementation of <see cref="IViewModelFactory"/> resolves model types to view models using the registered extensions.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory, IDisposable
    {
        /// <summary>
        /// indicates if the class is disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// mapping from type to supported extension
        /// </summary>
        private readonly Hashtable typeToSupportedExtension = new Hashtable();

        /// <summary>
        /// Reference to loaded VM
        /// </summary>
        private readonly Lazy<List<WeakReference>> loadedViewModels = new Lazy<List<WeakReference>>();

        /// <summary>
        /// Object used for synchronization.
        /// </summary>
        private readonly object syncDisposed = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelFactory"/> class.
        /// </summary>
        /// <param name="extensions">List of View Model extensions.</param>
        public ViewModelFactory(List<IViewModelFactoryExtension> extensions)
        {
            // The list order is significant: CreateViewModel and IsSupported pick the first
            // matching extension.
            Extensions = extensions;
        }

        /// <summary>
        /// Gets or sets the extensions.
        /// </summary>
        /// <value>
        /// The extensions.
        /// </value>
        private List<IViewModelFactoryExtension> Extensions { get; set; }

        /// <summary>
        /// Creates a <see cref="IViewModel"/> for the given model.
        /// </summary>
        /// <param name="model">A model instance.</param>
        /// <param name="view">view to use.</param>
        /// <param name="context">the context for binding the view model to the view</param>
        /// <param name="stateInfo">optional state info.</param>
        /// <returns>
        /// A reference to an instance of the matching view model type.
        /// </returns>
        public object CreateViewModel(object model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null)
        {
            // Every public entry point throws ViewModelFactoryDisposedException once Dispose has
            // run.
            ValidateDisposeState();
            if (model == null)
            {
                // This can happen if we have an empty frame - we will need to create
                // an IEmptyFrameVM to enable this object to be a drag/drop target.
                return Extensions.FirstOrDefault()?.CreateViewModel(model, view, context, stateInfo);
            }

            Type modelObjType = model.GetType();
            if (!IsSupported(modelObjType))
            {
                // IsSupported also fills the type cache that the following lookup reads.
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Type '{0}' is not supported.", modelObjType.Name));
            }

            // This read is outside the lock. Hashtable allows one writer with concurrent readers,
            // and entries are only ever added, never removed.
            var factoryExtension = typeToSupportedExtension[modelObjType] as IViewModelFactoryExtension;
            if (factoryExtension == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not find factory extension for '{0}'.", modelObjType.Name));
            }

            var viewModel = factoryExtension.CreateViewModel(model, view, context, stateInfo);
            if (viewModel == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not find view model for '{0}'", modelObjType.Name));
            }

            // Weak references let the factory dispose view models that are still alive without
            // keeping collected ones from being freed. The list is never pruned, so dead entries
            // build up.
            loadedViewModels.Value.Add(new WeakReference(viewModel));

            return viewModel;
        }

        /// <summary>
        /// Generic overload of <see cref="CreateViewModel(object,IViewFrame, object,IExtraConstructionStateInfo)"/> which casts the
        /// created view model to a type parameter <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type to cast the created view model to. If the view model cannot be cast,
        /// null is returned.</typeparam>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <param name="model">A model instance.</param>
        /// <param name="view">view to use.</param>
        /// <param name="context">the context for binding the view model to the view</param>
        /// <param name="stateInfo">optional state info.</param>
        /// <returns>
        /// A reference to an instance of the matching view model type.
        /// </returns>
        public T CreateViewModel<T, TModel>(TModel model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null)
            where T : class
        {
            // Returns null both when nothing was created and when the result is not a T.
            return CreateViewModel(model, view, context, stateInfo) as T;
        }

        /// <summary>
        /// Typed form of CreateViewModel for a model of any type; null when the view model is not a T.
        /// </summary>
        public T CreateViewModel<T>(object model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null)
            where T : class
        {
            return CreateViewModel(model, view, context, stateInfo) as T;
        }

        /// <summary>
        /// Determines whether the specified type has any ViewmodelExtension associated with it.
        /// </summary>
        /// <param name="modelObjType">Type of the model object.</param>
        /// <returns>
        /// true if a supported extension is found, otherwise false.
        /// </returns>
        private bool IsSupported(Type modelObjType)
        {
            bool result = false;
            ValidateDisposeState();
            lock (typeToSupportedExtension)
            {
                if (typeToSupportedExtension[modelObjType] == null)
                {
                    // An exact IsSupported match on any extension is preferred over a base-type
                    // match. For example, if a later extension supports the type itself while an
                    // earlier one only knows its base, the later extension wins.
                    var supportedExt = Extensions.FirstOrDefault(vmf => vmf.IsSupported(modelObjType)) ??
                                   Extensions.FirstOrDefault(vmf => vmf.HasKnownBase(modelObjType));

                    if (supportedExt != null)
                    {
                        // Caches positive results only, so an unsupported type is searched again
                        // on every call. The key is the exact runtime type, not its base.
                        typeToSupportedExtension.Add(modelObjType, supportedExt); // caching Type and respective supported Extension
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Validates if the object has been disposed if yes then throw invalid operation exception.
        /// </summary>
        private void ValidateDisposeState()
        {
            lock (this.syncDisposed)
            {
                if (this.disposed)
                {
                    throw new ViewModelFactoryDisposedException(Resources.ViewModelFactoryDisposed);
                }
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes the resources held by the object.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Supression is OK here")]
        public void Dispose()
        {
            // Holding syncDisposed makes disposal and ValidateDisposeState mutually exclusive.
            // Operations already past the check can still run during cleanup.
            lock (syncDisposed)
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Dispose objects - optionally managed.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        private void Dispose(bool disposing)
        {
            // A repeat Dispose call does nothing.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Free managed resources
                this.CleanUpManagedResources();
            }

            // Free unmanaged objects
            this.CleanUpUnmanagedResources();

            this.disposed = true;
        }

        /// <summary>
        /// Cleans up unmanaged resources like COM objects and OS resources.
        /// </summary>
        protected virtual void CleanUpUnmanagedResources()
        {
            // nothing to dispose
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
            // Extensions are disposed before the view models they created.
            foreach (IViewModelFactoryExtension vmfe in this.Extensions)
            {
                vmfe.Dispose();
            }

            // Only targets that are still alive and implement IDisposable are disposed. IsAlive
            // and Target are read separately, so collection between the two reads can make the
            // cast receive null.
            foreach (WeakReference reference in loadedViewModels.Value.Where(reference => reference.IsAlive && reference.Target is IDisposable))
            {
                ((IDisposable)reference.Target).Dispose();
            }
        }
        #endregion
    }
}
