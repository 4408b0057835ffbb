namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Collection of ExternalLinkedRole instances.
    /// </summary>
    [Serializable]
    public class ExternalLinkedRoleInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalLinkedRoleInfo" /> class.
        /// </summary>
        public ExternalLinkedRoleInfo()
        {
            // The list starts empty and is never replaced, so callers add to it and never need a
            // null check.
            LinkedRoles = new List<ExternalLinkedRole>();
        }

        /// <summary>
        /// Gets the externally linked role instances.
        /// </summary>
        public List<ExternalLinkedRole> LinkedRoles { get; private set; }

        /// <summary>
        /// Gets or sets the full path of the parent of the facet role instances
        /// in terms of full path relative to the solver root.
        /// </summary>
        public string OwnerFullPath { get; set; }
    }
}
