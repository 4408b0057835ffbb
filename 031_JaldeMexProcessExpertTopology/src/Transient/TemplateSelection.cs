using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// This class holds the information passed the user selected template (or none if none should be selected)
   /// and the list of templates that may be selected from.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class TemplateSelection
   {
      /// <summary>
      /// Gets or sets the part no.
      /// </summary>
      /// <value>The part no.</value>
      [DataMember]
      public string PartNo { get; set; }

      /// <summary>
      /// Gets or sets the templates.
      /// </summary>
      /// <value>The templates.</value>
      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
         Justification = "DataMember needs public setter")]
      [DataMember]
      public IList<Template> Templates { get; set; }

      /// <summary>
      /// Gets or sets the selected template.
      /// </summary>
      /// <value>The selected template.</value>
      [DataMember]
      public Template SelectedTemplate { get; set; }
   }
}
