namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using Instantiation;

   /// <summary>
   /// Represents route query information to 
   /// check whether any instance is assigned or not
   /// </summary>   
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class IsAnyInstanceAssigned : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         var listErrorEntities = new ResultObject<object>();
         // Success is set true regardless, so callers judge assignment from the returned content.
         var result = ApplicationRoot.CheckInstanceIsAssigned((System.Collections.Generic.IList<BaseEntity>)this.Target, listErrorEntities);
         result.IsSuccess = true;
         return result;
      }
   }
}
