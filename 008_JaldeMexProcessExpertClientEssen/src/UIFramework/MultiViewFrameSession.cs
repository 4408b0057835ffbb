namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Diagnostics.CodeAnalysis;
    using FoundationEssentials.Commands;

    /// <summary>
    /// Manages a VMX DomainObjectService and ViewFrame instance as Single-Viewers and Multi-Viewer modes.
    /// </summary>
    public class MultiViewFrameSession : ViewFrameSession
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiViewFrameSession"/> class.
        /// </summary>
        /// <param name="system">Name of the ProcessExpert system.</param>
        /// <param name="domain">Name of the domain for the new instances.</param>
        /// <param name="frameInternalName">Internal name of the frame containing the new instances.</param>
        /// <param name="environmentType">Type of the environment.</param>
        public MultiViewFrameSession(string system, string domain, string frameInternalName, CommandInvokingEnvironments environmentType)
            : base(system, domain, frameInternalName, environmentType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiViewFrameSession"/> class.
        /// </summary>
        /// <param name="frame">Frame which needs to be initialized as a multi instance type.</param>
        public MultiViewFrameSession(IViewFrame frame)
            : base(frame)
        {
        }

        #region ViewInstance Members

        /// <summary>
        /// Terminates the session.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Supression is OK here")]
        public override void InnerDispose()
        {
            // Passes true to end the session, where the single-viewer base class passes false; the
            // flag makes repeated calls do nothing.
            if (!this.disposed)
            {
                this.DomainObjectService.TerminateViewFrameSession(true);
                this.disposed = true;
            }
        }
        #endregion
    }
}
