namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
  /// <summary>
  /// Pairs the explorer-wide context with the context of one view model so that both travel
  /// together between views.
  /// </summary>
  public class PackageContext
  {
    public TemplateExplorerContext GlobalContext { get; private set; }

    public LocalContext LocalContext { get; private set; }

    /// <summary>
    /// Contructor.
    /// </summary>
    /// <param name="global">Contains all context objects for Data-Explorer</param>
    /// <param name="local">Context of the corresponding ViewModel</param>
    public PackageContext(TemplateExplorerContext global, LocalContext local)
    {
      GlobalContext = global;
      this.LocalContext = local;
    }

    /// <summary>
    /// Wraps the parent object in a new local context whose UiContext stays null.
    /// </summary>
    public PackageContext(TemplateExplorerContext global, object parent)
    {
      GlobalContext = global;
      this.LocalContext = new LocalContext
                          {
                            Parent = parent
                          };
    }
  }
}
