using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Feedback
{
   /// <summary>
   /// When project file is missing but meta data file has the correct sections. /topology importsection would ask the user whether the user wants to recreate the missing sections.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Feedback")]
   public class ImportSectionFeedback : FeedbackRequest
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="ImportSectionFeedback"/> class.
      /// </summary>
      /// <param name="source">source</param>
      public ImportSectionFeedback(object source) : base(source)
      {
      }

      /// <summary>
      /// Gets or sets the modified sections.
      /// </summary>
      /// <value>A list of deployed containers.</value>
      [DataMember]
      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK as the setter is required.")]
      public IList<DeployContainer> ModifiedSections { get; set; }

      /// <summary>
      /// Gets or sets the service handler.
      /// </summary>
      /// <value>The service handler.</value>
      [DataMember]
      public ServiceHandler ServiceHandler { get; set; }
   }
}
