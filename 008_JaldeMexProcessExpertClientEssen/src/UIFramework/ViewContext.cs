namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;

    /// <summary>
    /// Represents the View Context.
    /// </summary>
    public class ViewContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewContext" /> class.
        /// </summary>
        /// <param name="viewId">The identifier.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="system">The system.</param>
        /// <param name="domain">The domain.</param>
        public ViewContext(Guid viewId, string viewName, string system, string domain)
        {
            // EditingSessionId is not set here and stays Guid.Empty until assigned.
            this.ViewId = viewId;
            this.ViewName = viewName;
            this.System = system;
            this.Domain = domain;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ViewId { get; set; }

        /// <summary>
        /// Gets or sets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public string ViewName { get; set; }

        /// <summary>
        /// Gets or sets the system.
        /// </summary>
        /// <value>The system.</value>
        public string System { get; set; }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the editing session identifier.
        /// </summary>
        /// <value>The editing session identifier.</value>
        public Guid EditingSessionId { get; set; }

        #endregion
    }
}
