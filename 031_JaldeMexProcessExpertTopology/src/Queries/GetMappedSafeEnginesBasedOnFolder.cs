using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the mapped safety eninges based on folder.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetMappedSafeEnginesBasedOnFolder : QueryInfo
    {
        /// <summary>
        /// Gets or sets the folder.
        /// </summary>
        /// <value>The topology folder.</value>
        [DataMember]
        public TopologyFolder TopologyFolder { get; set; }

        /// <summary>
        /// Gets or sets the safety controllers.
        /// </summary>
        /// <value>The safety controllers.</value>
        [DataMember]
        public List<ISafeEngine> SafetyControllers { get; set; }

      /// <summary>
      /// Executes the query.
      /// </summary>
      /// <returns>The query result.</returns>
      public override Result Execute()
        {
            List<string> safetyControllers = new List<string>();
            if (this.TopologyFolder != null)
            {
                // The folder's list replaces the empty one, and the explicit controllers are then
                // added after it.
                safetyControllers = this.TopologyFolder.GetSafetyControllersAndAssociatedProjects();
            }

            if (SafetyControllers != null && SafetyControllers.Any())
            {
               foreach (ISafeEngine controller in SafetyControllers)
               {
                  // Each controller is cast to ControllerBase to get its Identifier, so a
                  // controller of another type throws here.
                  safetyControllers.Add(string.Format("{0} and the associated Control Project {1}", (controller as ControllerBase).Identifier, controller.GetMappedSafetyProject()));
               }
            }

           return new ResultObjectList<string> { Result = safetyControllers, IsSuccess = true };
        }
    }
}
