namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using FoundationEssentials.Commands;

    /// <summary>
    /// Manages a DomainObjectService and its view frame session.
    /// </summary>
    public class ViewFrameSession : IDisposable
    {
        /// <summary>
        /// Represents whether the session has already been terminated.
        /// </summary>
        protected bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameSession"/> class.
        /// </summary>
        /// <param name="system">Name of the ProcessExpert system.</param>
        /// <param name="domain">Name of the domain for the new instances.</param>
        /// <param name="frameInternalName">Internal name of the frame containing the new instances.</param>
        /// <param name="environmentType">Type of the environment.</param>
        public ViewFrameSession(string system, string domain = null, string frameInternalName = null, CommandInvokingEnvironments environmentType = CommandInvokingEnvironments.None)
        {
            // Each session gets a fresh Guid and starts its view frame session right away, so the
            // service can be used as soon as it is constructed.
            this.DomainObjectService = new DomainObjectService(system, domain, Guid.NewGuid(), frameInternalName, environmentType);
            this.DomainObjectService.InitViewFrameSession();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameSession"/> class.
        /// </summary>
        /// <param name="frame">Frame the session is created for.</param>
        public ViewFrameSession(IViewFrame frame)
        {
            this.DomainObjectService = new DomainObjectService(frame);
            this.DomainObjectService.InitViewFrameSession();
        }

        /// <summary>
        /// Gets the domain object service of the session.
        /// </summary>
        public DomainObjectService DomainObjectService { get; private set; }

        /// <summary>
        /// Terminates the session.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Supression is OK here")]
        public void Dispose()
        {
            // Delegates to the virtual InnerDispose so a subclass can choose how the session is
            // ended.
            this.InnerDispose();
        }

        /// <summary>
        /// Terminates the session.
        /// </summary>
        public virtual void InnerDispose()
        {
            // The disposed flag makes Dispose safe to call more than once; the session is ended
            // only on the first call.
            if (!this.disposed)
            {
                this.DomainObjectService.TerminateViewFrameSession(false);
                this.disposed = true;
            }
        }
    }
}
