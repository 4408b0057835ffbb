namespace JaldeMex.ProcessExpert.Application.Queries
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
   using JaldeMex.ProcessExpert.Instantiation;

   /// <summary>
   /// Represents operation for validating whether instances can be linked
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class CanCreateLinkArgs
   {
      /// <summary>
      /// Gets or sets the destination instances along with their selected interface
      /// </summary>
      [DataMember]
      public IList<Source.Queries.Arguments.InstanceInterfaceInformaion> Destination { get; set; }

      /// <summary>
      /// Gets or sets the source instance
      /// </summary>
      [DataMember]
      public Instance SourceInstance { get; set; }

      /// <summary>
      /// Gets or sets the source interface
      /// </summary>
      [DataMember]
      public InstanceInterface SourceInterface { get; set; }
      
      /// <summary>
      /// Gets or sets a value indicating whether this is a new link
      /// </summary>
      [DataMember]
      public bool NewLink { get; set; }
   }

   /// <summary>
   /// Represents the query to validate destination instanaces can be linked with the source instance
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class CanCreateLink : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         CanCreateLinkArgs args = this.Target as CanCreateLinkArgs;
         ResultObject<object> returnValue = new ResultObject<object>();
         string reasonForFailure = string.Empty;

         var sourceInstance = args.SourceInstance;
         var sourceInterface = args.SourceInterface;
         List<InstanceInterface> destinationInterfaces = new List<InstanceInterface>();

         foreach (var destination in args.Destination)
         {
            // A destination that already holds this link still counts as linkable, so an existing
            // link is not reported as a failure.
            if (Domain.CanCreateInterfaceLink(sourceInstance, sourceInterface, destination.Instance, destination.InstanceInterface, out reasonForFailure, args.NewLink)
                || reasonForFailure == "Link already exists.")
            {
               destinationInterfaces.Add(destination.InstanceInterface);
            }
         }

         // Success is always true; callers read the filtered list, and reasonForFailure holds only
         // the last destination's reason.
         returnValue.IsSuccess = true;
         returnValue.Result = destinationInterfaces;
         returnValue.ReasonForFailure = reasonForFailure;

         return returnValue;
      }
   }
}
