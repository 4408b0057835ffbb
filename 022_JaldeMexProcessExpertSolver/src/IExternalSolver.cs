using System.Collections.Generic;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// This interface is used by the last layer of the solver to retreive additional information from the source
    /// template (not for implicit parameters).  This interface is only applicable in the ATV61 - processexpert library
    /// interaction.
    /// </summary>
    public interface IExternalSolver
    {
        /// <summary>
        /// Create an <see cref="ExternalLinkedParameter"/> object pair.
        /// </summary>
        /// <param name="sourceParameter">The source parameter.</param>
        /// <param name="targetParameter">The target parameter.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void CreateExternalLinkedParameter(InterfaceParameter sourceParameter, InterfaceParameter targetParameter);

        /// <summary>
        /// Create an <see cref="ExternalLinkedRole"/> object pair.
        /// </summary>
        /// <param name="sourceRole">The source parameter.</param>
        /// <param name="targetRole">The target parameter.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void CreateExternalLinkedRole(Role sourceRole, Role targetRole);

        /// <summary>
        /// Remove an <see cref="ExternalLinkedParameter"/> object pair.
        /// </summary>
        /// <param name="sourceParameter">The source parameter.</param>
        /// <param name="targetParameter">The target parameter.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void RemoveExternalLinkedParameter(InterfaceParameter sourceParameter, InterfaceParameter targetParameter);

        /// <summary>
        /// Remove an <see cref="ExternalLinkedRole"/> object pair.
        /// </summary>
        /// <param name="sourceRole">The source parameter.</param>
        /// <param name="targetRole">The target parameter.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void RemoveExternalLinkedRole(Role sourceRole, Role targetRole);

        /// <summary>
        /// Set the external linked parameter implicit values.
        /// </summary>
        /// <param name="sourceParameter">The source parameter.</param>
        /// <param name="externalLinkedParameter">The external linked parameter.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void SetExternalLinkedParameterValue(Parameter sourceParameter, ExternalLinkedParameter externalLinkedParameter);

        /// <summary>
        /// Set the external linked role implicit values.
        /// </summary>
        /// <param name="sourceRole">The source parameter.</param>
        /// <param name="externalLinkedRole">The external linked role.</param>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        void SetExternalLinkedRoleImplicitValues(Role sourceRole, ExternalLinkedRole externalLinkedRole);

        /// <summary>
        /// Gets the folder hierarchy path for a given instance Identifier.
        /// </summary>
        /// <param name="instanceId">The instance Identifier.</param>
        /// <returns>Folder hierarchy path.</returns>
        /// <remarks>
        /// Delegate library specific work.
        /// </remarks>
        string GetFolderHierarchy(long instanceId);

        /// <summary>
        /// Gets or sets the solver elements to be consumed by Templatization layer.
        /// </summary>
        IList<Element> Elements
        {
            // The template constructor copies this list once when it is built, so a later
            // reassignment here is not seen by templates that already exist.
            get; set;
        }
    }
}
