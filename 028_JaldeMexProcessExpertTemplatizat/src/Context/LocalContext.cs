namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
  /// <summary>
  /// Per-view-model context; both members are untyped, so consumers must cast them.
  /// </summary>
  public class LocalContext
  {
    public object Parent { get; set; }

    /// <summary>
    /// UI context object.
    /// Can be used to inject a service for special UI interactions.
    /// </summary>
    public object UiContext { get; set; }
  }
}
