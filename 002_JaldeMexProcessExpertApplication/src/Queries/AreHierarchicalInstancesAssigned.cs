namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using Instantiation;

   /// <summary>
   /// Are any hierarchical instances in the list assigned to a template
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class AreHierarchicalInstancesAssigned : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         var listErrorEntities = new ResultObject<object>();
         // The helper fills and returns the result; success is forced true so that the outcome
         // travels in the returned content.
         var result = ApplicationFolder.CheckHierarchicalAssignedInstances((System.Collections.Generic.IList<BaseEntity>)this.Target, listErrorEntities);
            
         result.IsSuccess = true;
         return result;
      }
   }
}
