/*
 * Registers, under the "Topology" group for FrameViewModel, a UI context filter provider whose
 * behaviour comes entirely from the generic base closed over UiContextFilterExtension.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    [ClientExtensionProvider("TopologicalExploreUiContextFilterProvider", "Topology", typeof(FrameViewModel))]
    public class UiContextFilterExtensionProvider : ClientEssentials.UIFramework.UiContextFilterExtensionProvider<UiContextFilterExtension>
    {
    }
}
