/*
 * Empty provider whose behaviour comes from the generic ViewModelExtensionProvider base closed
 * over ViewModelFactoryExtension; the attribute registers it in the "Topology" group for
 * FrameViewModel so that topology view models are built by that factory.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;


namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    [ClientExtensionProvider("TopologicalExploreUiContextFilterProvider", "Topology", typeof(FrameViewModel))]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    internal class ViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
