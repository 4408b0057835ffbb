/*
 * Supplies the project explorer with a client extension that loads this assembly's main XAML
 * resource dictionary, so its themed resources can be found by key.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
  using ClientEssentials.UIFramework;
  using ClientEssentials.UIFramework.Extensions;
  using ProjectWorkArea.Explorer;

  /// <summary>
  /// CALLENIX resource provider.
  /// </summary>
  [ClientExtensionProvider("VjcResourceProvider", "Projects", typeof(ProjectExplorerViewModel))]
  public class VjcResourceProvider : IExtensionProvider
  {
    /// <summary>
    /// Gets the extension instance.
    /// </summary>
    /// <returns>IClientExtension.</returns>
    public IClientExtension GetExtensionInstance()
    {
      // Each call builds a new provider instance; nothing is cached here.
      return new DefaultResourceProvider(this.GetType().Assembly, "Source\\Themes\\MainResDictionary.xaml");
    }
  }
}
