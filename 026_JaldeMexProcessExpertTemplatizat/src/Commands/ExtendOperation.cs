using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Extend operation.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class ExtendOperation : Command
  {
    /// <summary>
    /// Gets or sets the number of extensions.
    /// </summary>
    [DataMember]
    public int NumberExtensions { get; set; }

    /// <summary>
    /// The handle.
    /// </summary>
    public override void Handle()
    {
      ((Template)Aggregate).UpdateFunctionExtensions((Function)Target, NumberExtensions);
    }
  }
}
