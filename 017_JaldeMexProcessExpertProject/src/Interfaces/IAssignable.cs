namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using System.Collections.Generic;
    using ProcessExpert.Application;
    using ProcessExpert.Core.Helper;
    using ProcessExpert.Instantiation;

    /// <summary>
    /// Represents the interface for an assignable object.
    /// </summary>
    public interface IAssignable
    {
        /// <summary>
        /// Assigns the instance facets to it's container.
        /// 
        /// Container is an instantiation object. 
        /// It is associated with a project facet.
        /// The association between container object and project facet depends on it's scope. 
        /// A project facet can be a project scoped, library scoped or container scoped.
        /// </summary>
        /// <param name="instanceFacets">Instance facet to assign</param>
        /// <param name="record">The transaction record.</param>
        /// <returns>List of instance which are part of the parent project</returns>
        IList<Instance> Assign(IList<InstanceFacet> instanceFacets, TransactionRecord record);
           
        /// <summary>
        /// Determines if all the facets of the container are consumed.
        /// </summary>
        /// <returns>True if the container is valid [all facets are consumed], else false.</returns>
        bool IsContainerValid();
    }
}
