using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Instantiation.Commands.Arguments
{
  /// <summary>
  /// Arguments for ReplaceInstanceTemplate; when ReplaceTemplateItems is null, that command's
  /// ToList call throws.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands.Arguments")]
  public class ReplaceTemplateArgs : CommandTriggerArgs
  {
    /// <summary>
    /// Input data with reference to the instances for which to replace the templates
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
    [DataMember]
    public IList<UpdateReplaceTemplateItem> ReplaceTemplateItems { get; set; }
  }
}
