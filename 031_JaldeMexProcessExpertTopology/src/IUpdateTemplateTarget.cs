using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for update template target.
    /// </summary>
    public interface IUpdateTemplateTarget
    {
        /// <summary>
        /// Fetchs the updateable entities.
        /// </summary>
        /// <returns>Returns the list of templatized entities.</returns>
        IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities();
    }
}
