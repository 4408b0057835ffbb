namespace JaldeMex.ProcessExpert.Application.Queries
{
  using System.Runtime.Serialization;

  using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;

   /// <summary>
   /// Gets the name of the unique instance.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class GetUniqueInstanceName : QueryInfo
   {
      /// <summary>
      /// Gets or sets the template identifier.
      /// </summary>
      /// <value>The template identifier.</value>
      [DataMember]
      public string TemplateIdentifier { get; set; }

      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {                        
         // The name is made unique against the whole application root; the true flag is passed as
         // the hierarchical argument.
         string uniqueName = IdentifierManager.GetInstanceUniqueName(ApplicationRoot.Instance, this.TemplateIdentifier, true);
         return new ResultObject<string> { IsSuccess = true, Result = uniqueName };
      }
   }
}
