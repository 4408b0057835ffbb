namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Topology.Commands;

    /// <summary>
    /// Command to create an CreateModbusPhysicalConnectionWrapper.
    /// </summary>
    [CommandBinding(
                     typeof(ModbusRootEntityViewModel),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     DisplayCategory = 1,
                     DisplayOrder = 1)]
    public class CreateModbusPhysicalConnectionWrapperCommand : CreatePhysicalConnectionWrapperCommand
    {
    }
}
