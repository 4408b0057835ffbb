namespace JaldeMex.ProcessExpert.Vjc.Client
{
  using System.Diagnostics.CodeAnalysis;
  using ClientEssentials.UIFramework;
  using ClientEssentials.UIFramework.Extensions;
  using ProjectWorkArea.Explorer;

  /// <summary>
  /// VjcViewModelFactoryExtension
  /// </summary>
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
  [ClientExtensionProvider("VjcViewModelFactoryExtensionProvider", "Projects", typeof(ProjectExplorerViewModel))]
  internal class VjcViewModelFactoryExtensionProvider : ViewModelExtensionProvider<VjcViewModelFactoryExtension>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VjcViewModelFactoryExtensionProvider" /> class.
    /// </summary>
    public VjcViewModelFactoryExtensionProvider()
    {
    }
  }
}
