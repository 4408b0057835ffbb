using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to create a parameter.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateParameter : CreateElement
  {
    /// <summary>
    /// Gets or sets the name of the category that the created parameter should belong to.
    /// </summary>
    [DataMember]
    public string Category { get; set; }

    /// <summary>
    /// Handle the command.  Create the parameter as the Identifier.
    /// </summary>
    /// <returns>
    /// The result created element.
    /// </returns>
    public override Element Handle()
    {
      // The canonical type is always None, and the Identifier is used as the name of the
      // parameter.
      return ((Template)Aggregate).CreateParameter(Position, Category, CanonicalType.None, this.Identifier);
    }
  }
}
