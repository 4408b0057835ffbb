namespace JaldeMex.ProcessExpert.Callenix.Client
{
  using System.Diagnostics.CodeAnalysis;
  using ClientEssentials.UIFramework.Extensions;
  using ProjectWorkArea.Explorer;

  /// <summary>
  /// CallenixViewModelFactoryExtension
  /// </summary>
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
  [ClientExtensionProvider("CallenixViewModelFactoryExtensionProvider", "Projects", typeof(ProjectExplorerViewModel))]
  internal class CallenixViewModelFactoryExtensionProvider : ViewModelExtensionProvider<CallenixViewModelFactoryExtension>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CallenixViewModelFactoryExtensionProvider" /> class.
    /// </summary>
    public CallenixViewModelFactoryExtensionProvider()
    {
    }
  }
}
