using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Create deferred port.
  /// </summary>
  public class CreateDeferredPort : CommandExpectedObjects
  {
    /// <summary>
    /// The can execute.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public override bool CanExecute()
    {
      // The aggregate must be a Composite and the target an ExposedPort, otherwise the cast
      // throws.
      return ((Composite)Aggregate).CanCreateDeferredPort((ExposedPort)Target);
    }

    /// <summary>
    /// The handle.
    /// </summary>
    protected override void Handle()
    {
      ((Composite)Aggregate).CreateDeferred((ExposedPort)Target);
    }
  }
}
