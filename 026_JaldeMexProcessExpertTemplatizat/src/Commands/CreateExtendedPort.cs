using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Create extended port.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class CreateExtendedPort : CommandExpectedObjects
  {
    /// <summary>
    /// Gets or sets the position.
    /// </summary>
    [DataMember]
    public Position Position { get; set; }

    /// <summary>
    /// The can execute.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public override bool CanExecute()
    {
      // Both the aggregate and the target are hard-cast, so a wrong type throws instead of
      // returning false.
      return ((Composite)Aggregate).CanCreateExtendedPort((ExposedPort)Target);
    }

    /// <summary>
    /// The handle.
    /// </summary>
    protected override void Handle()
    {
      ((Composite)Aggregate).CreateExtendedPort((ExposedPort)Target, Position);
    }
  }
}
