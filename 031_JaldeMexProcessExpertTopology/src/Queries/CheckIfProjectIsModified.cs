using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
   /// <summary>
   /// Determine if the control project that is currently open in control expert is modified to the point that a user might have to retain that information
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
   public class  CheckIfProjectIsModified : QueryInfo
   {
      /// <summary>
     /// Executes the query.
      /// </summary>
      /// <returns>The query result.</returns>
      public override Result Execute()
      {
         var controlExpert = (IExecutionService)this.Target;
         Result result = new Result();
         // With no target, a new default Result is returned without asking the service.
         if (controlExpert != null)
         {
            result = controlExpert.CheckProjectIsModified();
         }

         return result;
      }
   }
}
