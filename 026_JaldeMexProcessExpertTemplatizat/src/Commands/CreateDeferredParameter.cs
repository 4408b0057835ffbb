using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Create deferred parameter.
  /// </summary>
  public class CreateDeferredParameter : CommandExpectedObjects
  {
    /// <summary>
    /// The handle.
    /// </summary>
    protected override void Handle()
    {
      ((Composite)Aggregate).CreateDeferred((ExposedParameter)Target);
    }
  }
}
