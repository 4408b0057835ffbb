namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Common;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;

    /// <summary>
    /// Represents the updated page that come from VM
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3002:ShouldBeInNameSpace", Justification = "Reviewed. Suppression is OK here.")]
    public class PagesUpdateInfo
    {
        /// <summary>
        /// Gets the page updateinfo objects.
        /// </summary>
        public Dictionary<string, PageUpdateInfo> PageUpdateObjects { get; private set; }

        /// <summary>
        /// Gets the Instances Properties.
        /// </summary>
        public Dictionary<InstanceReference, InstanceInfo> InstanceProperties { get; private set; }

        /// <summary>
        /// Gets the New Content.
        /// </summary>
        public IList<Content> NewContent { get; private set; }

        /// <summary>
        /// Gets the Initial Includes.
        /// </summary>
        public IEnumerable<Content> CurrentIncludes { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PagesUpdateInfo"/> class.
        /// </summary>
        /// <param name="includes">current includes</param>
        public PagesUpdateInfo(IEnumerable<Content> includes)
        {
            // All collections start empty, so callers can add without null checks.
            this.PageUpdateObjects = new Dictionary<string, PageUpdateInfo>();
            this.InstanceProperties = new Dictionary<InstanceReference, InstanceInfo>();
            this.NewContent = new List<Content>();
            // Kept as given; may be null if the caller passes null.
            this.CurrentIncludes = includes;
        }
    }
}
