using JaldeMex.ProcessExpert.Data;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Create deferred selection.
  /// </summary>
  public class CreateDeferredSelection : CommandExpectedObjects
  {
    /// <summary>
    /// The handle.
    /// </summary>
    protected override void Handle()
    {
      ((Composite)Aggregate).CreateDeferred((Selection)Target);
    }
  }
}
