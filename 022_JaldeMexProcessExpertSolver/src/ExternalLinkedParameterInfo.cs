namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Collection of ExternalLinkedParameter instances.
    /// </summary>
    [Serializable]
    public class ExternalLinkedParameterInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalLinkedParameterInfo" /> class.
        /// </summary>
        public ExternalLinkedParameterInfo()
        {
            // Both lists start empty and are never replaced, so callers add to them and never need
            // a null check.
            LinkedDependencyParameters = new List<ExternalLinkedParameter>();
            LinkedDependentParameters = new List<ExternalLinkedParameter>();
        }

        /// <summary>
        /// Gets the external parameter linked to the parameters of this facet
        /// that are dependent on the parameters of this facet .
        /// </summary> 
        public List<ExternalLinkedParameter> LinkedDependencyParameters { get; private set; }

        /// <summary>
        /// Gets the externally linked parameters that are dependent on this facet parameters.
        /// </summary>
        public List<ExternalLinkedParameter> LinkedDependentParameters { get; private set; }

        /// <summary>
        /// Gets or sets the full path of the parent of facet parameters.
        /// </summary>
        public string OwnerPath { get; set; }   
    }
}
