namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using Instantiation;

   /// <summary>
   /// Represents route query information to Get Instance Name.
   /// </summary>   
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class GetInstanceName : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         // The target is assigned straight to an ApplicationInstance variable, so the query
         // applies only to application instances.
         ApplicationInstance applicationInstance = (ApplicationInstance)this.Target;
         return new ResultObject<string>
                   {
                      IsSuccess = true,
                      Result = applicationInstance.Identifier
                   };
      }
   }
}
