namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Linq;
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using Instantiation;

   /// <summary>
   /// Has assigned instances query
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class HasAssignedInstances : QueryInfo
   {
      /// <summary>
      /// Gets or sets the folder.
      /// </summary>
      /// <value>The folder.</value>
      [DataMember]
      public Folder Folder { get; set; }

      /// <summary>
      /// Represents a method that handles the specified query.  
      /// When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Return result of the operation.</returns>
      public override Result Execute()
      {
         return new ResultValue<bool>
         {
            IsSuccess = true,
            Result = HasAssignedInstancesToShow(this.Folder),
         };
      }

      /// <summary>
      /// Determines whether [has assigned instances to show] [the specified folder].
      /// </summary>
      /// <param name="folder">The folder.</param>
      /// <returns><c>true</c> if [has assigned instances to show] [the specified folder]; otherwise, <c>false</c>.</returns>
      private static bool HasAssignedInstancesToShow(Folder folder)
      {
         // Walks sub-folders recursively and stops at the first instance whose usage count is
         // above zero; every instance must be an ApplicationInstance or the cast throws.
         return folder.Instances.Any(instance => ((ApplicationInstance)instance).UsageCount.Value > 0) ||
                folder.Folders.Any(HasAssignedInstancesToShow);
      }
   }
}
