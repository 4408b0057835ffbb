using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Update attribute value.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateAttribute : Command
  {
    /// <summary>
    /// Handle the command. Update the attribute values.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as Template).UpdateAttributeValues(Target as Attribute, Values);
    }

    /// <summary>
    /// Values of the attribute.
    /// </summary>
    [DataMember]
    public List<string> Values { get; set; }
  }
}
