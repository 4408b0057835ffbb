using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
   /// Returns the Service Handler list that belongs to a engine.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetServiceHandler : QueryInfo
    {
        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>The service handlers of the engine.</returns>
        public override Result Execute()
        {

           // Engine must be set; ToList copies the handlers so the result does not share the
           // engine's list.
           IList<ServiceHandler> serviceHandlers = this.Engine.ServiceHandlers;
          return new ResultObjectList<ServiceHandler>{ Result = serviceHandlers.ToList(), IsSuccess = true};
        }

        /// <summary>
        /// Gets or sets the engine.
        /// </summary>
        /// <value>The engine.</value>
        [DataMember]
        public IEngine Engine { get; set; }
    }
}
