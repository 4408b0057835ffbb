using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization.Source;
using System.Runtime.Serialization;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Create include command.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateInclude : Command<Element>
  {
    /// <summary>
    /// The base template to create include.
    /// </summary>
    [DataMember]
    public BaseTemplate BaseTemplate { get; set; }

    /// <summary>
    /// The identifier for the create name.
    /// </summary>
    [DataMember]
    public string Identifier { get; set; }

    /// <summary>
    /// The position for laying out the child element.
    /// </summary>
    [DataMember]
    public Position Position { get; set; }

    /// <summary>
    /// The role type of the child element.
    /// </summary>
    [DataMember]
    public RoleType RoleType { get; set; }

    /// <summary>
    /// The default value for the create command of the auto deferred.
    /// </summary>
    [DataMember]
    public bool IsAutoDeferred { get; set; }

    /// <summary>
    /// Handle the command. Create a include element with the given base template.
    /// </summary>
    /// <returns>The created child element.</returns>
    public override Element Handle()
    {
      Element result = null;
      if (IsAutoDeferred)
      {
        // The aggregate is passed as the last argument only when the include is auto-deferred.
        // Otherwise null is passed.
        result = ((Template)Aggregate).CreateInclude(BaseTemplate, Identifier, Position, RoleType, Aggregate);
      }
      else
      {
        result = ((Template)Aggregate).CreateInclude(BaseTemplate, Identifier, Position, RoleType, null);
      }
      return result;
    }
  }
}
