using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Class for PageFacet Information
    /// </summary>
    public class PageFacetInfo
    {
        #region public properties
        /// <summary>
        /// Gets the Genie protject facet list.
        /// </summary>
        /// <value>The Genie protject facet list.</value>
        public Dictionary<Cluster, List<GenieProjectFacet>> GenieProjectFacetList { get; }

        /// <summary>
        /// Gets the Project facet default cluster list.
        /// </summary>
        /// <value>The project facet default cluster list.</value>
        public Dictionary<long, bool> ProjectFacetDefaultClusterList { get; }

        /// <summary>
        /// Gets the Project facet animation object list.
        /// </summary>
        /// <value>The project facet animation object list.</value>
        public Dictionary<long, IList<short>> ProjectFacetAnimationObjectList { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageFacetInfo"/> class.
        /// </summary>
        public PageFacetInfo()
        {
            // All three maps are created here and are read-only properties, so they are never
            // null; callers fill them.
            this.GenieProjectFacetList = new Dictionary<Cluster, List<GenieProjectFacet>>();
            // Keyed by a long facet key, telling whether that facet belongs to the default
            // cluster.
            this.ProjectFacetDefaultClusterList = new Dictionary<long, bool>();
            this.ProjectFacetAnimationObjectList = new Dictionary<long, IList<short>>();
        }
        #endregion
    }
}
