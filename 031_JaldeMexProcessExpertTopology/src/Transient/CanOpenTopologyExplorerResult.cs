using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// Describes the basic result for Can Open Topology Explorer.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class CanOpenTopologyExplorerResult
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="CanOpenTopologyExplorerResult"/> class.
      /// </summary>
      public CanOpenTopologyExplorerResult(string reason, string details, bool success)
      {
         // All three values are set only here, though the setters stay public for serialization.
         this.Reason = reason;
         this.Details = details;
         this.IsSuccess = success;
      }

      /// <summary>
      /// Gets or sets a value indicating whether the query is successful. 
      /// </summary>
      [DataMember]
      public bool IsSuccess { get; set; }


      /// <summary>
      /// Gets or sets the reason. 
      /// </summary>
      [DataMember]
      public string Reason { get; set; }

      /// <summary>
      /// Gets or sets the details.
      /// </summary>
      [DataMember]
      public string Details { get; set; }
   }
}
