/*
 * Lists the port of each secured service handler on the station node given as Target and returns
 * the ports as strings in a successful result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
   /// <summary>
   /// Returns node and its simulator ports that belong to a station.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
   public class GetStationNodeSimulatorPorts : QueryInfo
   {
      /// <summary>
      /// Executes the query.
      /// </summary>
      /// <returns>The query result.</returns>
      public override Result Execute()
      {
         var stationNode = (StationNode)this.Target;
         var simulatorPorts = new List<string>();
         // Only handlers that implement ISecuredServiceHandler are considered, and all others are
         // skipped.
         foreach (var serviceHandler in stationNode.ServiceHandlers.OfType<ISecuredServiceHandler>())
         {
            var port = ((ServiceHandler)serviceHandler).GetPort().ToString();
            // Ports whose string form is empty or whitespace are left out, so the list can be
            // shorter than the number of secured handlers.
            if (!string.IsNullOrWhiteSpace(port))
            {
               simulatorPorts.Add(port);
            }
         }

         return new ResultObjectList<string> { Result = simulatorPorts, IsSuccess = true };
      }
   }
}
