/*
 * Supplies ViewModelFactoryExtension to the extension system for FrameViewModel content in
 * Topology. The class has no body because the generic base does all the work.
 */
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    [ClientExtensionProvider("TopologicalInstanceEditorResourceProvider", "Topology", typeof(FrameViewModel))]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    internal class ViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
