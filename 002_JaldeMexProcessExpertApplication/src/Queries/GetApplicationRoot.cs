namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;

   /// <summary>
   /// Gets Application root
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class GetApplicationRoot : QueryInfo
    {
       /// <summary>
       /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
       /// </summary>
       /// <returns>Returns result of the operation.</returns>
       public override Result Execute()
       {
          // The shared root is returned directly.
          var appRoot = ApplicationRoot.Instance;

          return new ResultObject<ApplicationRoot>
          {
             IsSuccess = true,
             Result = appRoot
          };
       }
   }
}
