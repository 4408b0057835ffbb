namespace JaldeMex.ProcessExpert.Application.Queries
{
  using System.Runtime.Serialization;

  using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
   using JaldeMex.ProcessExpert.Instantiation;

   using FoundationEssentials.Queries;

   /// <summary>
   /// Validation on instance name as to whether it is unique on siblings 
   /// at same level of nesting.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class IsIdentifierValid : QueryInfo
   {
      /// <summary>
      /// Gets or sets the proposed instance identifier.
      /// </summary>
      [DataMember]
      public string InstanceIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the instance template identifier.
      /// </summary>
      /// <value>The instance template identifier.</value>
      [DataMember]
      public string TemplateIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the target folder.
      /// </summary>
      [DataMember]
      public Folder TargetFolder { get; set; }
      
      /// <summary>
      /// Represents a method that handles the specified query.  
      /// When overridden by a derived class, returns the query result.      
      /// </summary>
      /// <returns>Result of the query.</returns>
      public override Result Execute()
      {
         Result result = new Result();

         // Null and empty names both fail at once, before the uniqueness lookup runs.
         if (string.IsNullOrEmpty(this.InstanceIdentifier))
         {
            result.ReasonForFailure = "Value cannot be empty. Please enter a valid name.";
         }
         else
         {
            // The identifier is checked in its computed form for the target folder, not as
            // entered, so the same text can be valid in one folder and taken in another.
            string calcInstanceIdentifier = InstanceIdentifierProvider.Get().CalculateInstanceIdentifier(this.TargetFolder, this.InstanceIdentifier);
            // The -1 key stands in for the instance being checked, so no existing instance is
            // excluded from the clash test.
            if (!IdentifierManager.IsInstanceIdentifierUnique(calcInstanceIdentifier, this.TemplateIdentifier, -1L))
            {
               result.ReasonForFailure = @"Identifier is not unique.";
            }
            else
            {
               result.IsSuccess = true;
            }
         }

         return result;
      }
   }
}
