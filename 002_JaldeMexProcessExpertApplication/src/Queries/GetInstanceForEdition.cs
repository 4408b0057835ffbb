// *************************************************************
// *         This is part of query layer - IT IS PUBLIC        *
// *************************************************************
namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using Instantiation;

   /// <summary>
   /// Represents route query information to Get Instance for View.
   /// </summary>   
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class GetInstanceForEdition : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         ApplicationInstance instance = this.Target as ApplicationInstance;

         if (instance == null)
         {
            // A wrong target gives a failed list-shaped result, while success gives a
            // single-object result.
            return new ResultObjectList<ApplicationInstance>()
            {
               IsSuccess = false,
               ReasonForFailure = "Target instance is expected!"
            };
         }

         return new ResultObject<ApplicationInstance>()
            {
               IsSuccess = true,
               Result = instance
            };
      }
   }
}
