namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// Command to create a physical connection from an EthernetIp device.
    /// </summary>
    [CommandBinding(
                     typeof(EthernetIpRootDeviceViewModel),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     DisplayCategory = 1,
                     DisplayOrder = 1)]
    public class CreateEthernetIpDevicePhysicalConnectionWrapperCommand : CreatePhysicalConnectionWrapperCommand
    {
    }
}
