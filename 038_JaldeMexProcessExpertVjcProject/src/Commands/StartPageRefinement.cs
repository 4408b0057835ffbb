using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Start container refinement
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class StartPageRefinement : StartContainerRefinement
    {
        /// <summary>
        /// Call's the page start refinement method to start a page(if there is no previous session) for user
        /// </summary>
        /// <returns>
        /// Result of the operation
        /// </returns>
        protected override Result StartRefinement()
        {
            // The page is opened by ContainerKey, and the refinement session is started by the
            // page itself through IRefinable.
            var container = SvcExecutionContext.Current.DataProvider.Open<Page>(this.ContainerKey);
            Result result = ((IRefinable)container).StartRefinement();
            return result;
        }
    }
}
