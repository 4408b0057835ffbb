namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials;

    /// <summary>
    /// This class is used to watch for a creation of an instance of a particular entity type for a particular domain.
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    public class EntityCreationNotifier<T> : IDisposable where T : Entity
    {
        /// <summary>
        /// The view frame in whose context the creation notifier functions
        /// </summary>
        private readonly IViewFrame frame;

        /// <summary>
        /// Action invoked when a new instance of a specific entity type is created.
        /// </summary>
        private Action<T> handler;

        /// <summary>
        /// Indicates if this resource has been already disposed or not
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Indicates whether subtypes of <typeparamref name="T"/> should also be monitored.
        /// </summary>
        private readonly bool includeSubtypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityCreationNotifier{T}"/> class.
        /// </summary>
        /// <param name="owner">The view frame in the context of which the new instance creation should be monitored.</param>
        /// <param name="handler">Event handler.</param>
        /// <param name="includeSubtypes">set to false if the notifier should only monitor whether exactly <typeparamref name="T"/> was created,
        /// <c>true</c> if the notifier should also include the subtypes of the specific type.</param>
        public EntityCreationNotifier(IViewFrame owner, Action<T> handler, bool includeSubtypes)
        {
            this.frame = owner;
            this.handler = handler;
            this.includeSubtypes = includeSubtypes;

            // The handler is attached to the shared object store, which keeps this instance
            // reachable until Dispose detaches it.
            ClientContext.Instance.Host.CommunicationObject.ObjectStore.EntityCreated += this.ObjectStoreOnEntityCreated;
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>
        /// The filter, null is allowed. In such case no filtering applies.
        /// </value>
        public Func<T, bool> Filter { get; set; }

        /// <summary>
        /// Called when [object store on entity created].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="entityCreatedEventArgs">The <see cref="EntityCreatedEventArgs" /> instance containing the event data.</param>
        private void ObjectStoreOnEntityCreated(object sender, EntityCreatedEventArgs entityCreatedEventArgs)
        {
            // Creations from another system (compared case-insensitively) or another editing
            // session are ignored.
            if (!this.frame.System.Equals(entityCreatedEventArgs.Entity.System, StringComparison.OrdinalIgnoreCase)
                || entityCreatedEventArgs.EditingSession != this.frame.DomainObjectService.EditingSessionId)
            {
                return;
            }

            // An exact type match always passes; a subclass passes only when includeSubtypes is
            // set.
            if (entityCreatedEventArgs.Entity.ObjectType == typeof(T) || (this.includeSubtypes && entityCreatedEventArgs.Entity.ObjectType.IsSubclassOf(typeof(T))))
            {
                if (this.handler != null)
                {
                    // The entity is loaded only when a handler exists, and it is loaded in this
                    // frame's editing session.
                    T notification =
                        (T)ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(entityCreatedEventArgs.Entity, this.frame.DomainObjectService.EditingSessionId);

                    if (this.Filter != null && !this.Filter(notification))
                    {
                        // notification doesn't pass filter condition => nothing to do currently
                        return;
                    }

                    this.handler(notification);
                }
            }
        }

        /// <summary>
        /// Perform tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs Dispose
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            // Detaching is skipped on the finalizer path; if Dispose was never called, the
            // subscription stays on the store.
            if (disposing)
            {
                ClientContext.Instance.Host.CommunicationObject.ObjectStore.EntityCreated -= this.ObjectStoreOnEntityCreated;
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// Finalizes an instance of this class.
        /// </summary>
        ~EntityCreationNotifier()
        {
            this.Dispose(false);
        }
    }
}
