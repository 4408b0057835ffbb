namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Collections.Generic;
   using System.Linq;
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using FoundationEssentials.Services;
   using Instantiation;

   /// <summary>
   /// Represents route query information to Get Connectable Instances.
   /// </summary>   
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class GetConnectableInstances : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         // The target is only type-checked; the list that follows holds every application instance
         // in the current database and is not filtered by the target.
         if (!(this.Target is ApplicationInstance))
         {
            return new ResultObjectList<ApplicationInstance>()
            {
               IsSuccess = false,
               ReasonForFailure = "Target instance is expected!"
            };
         }

         List<ApplicationInstance> applicationInstanceList = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().ToList();

         return new ResultObjectList<ApplicationInstance>()
            {
               IsSuccess = true,
               Result = applicationInstanceList
            };
      }
   }
}
