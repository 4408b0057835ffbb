using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Feedback
{
   /// <summary>
   /// Feedback reply for import section
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Feedback")]
   public class ImportSectionFeedbackReply : FeedbackReply
   {
      /// <summary>
      /// Gets or sets a value indicating whether the user confirmed to recreate the sections which are not exported
      /// </summary>
      /// <value>
      /// The confirm flag.
      /// </value>
      [DataMember]
      public bool Confirmed { get; set; }

      /// <summary>
      /// Gets or sets the selected sections.
      /// </summary>
      /// <value>The selected sections.</value>
      [DataMember]
      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK as the setter is required.")]
      public List<string> SelectedSections { get; set; }
   }
}
