namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// Class for CreateStationNodePhysicalConnectionWrapper.
    /// </summary>
    [CommandBinding(
                         typeof(StationNodeViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         DisplayCategory = 3,
                         DisplayOrder = 1)]
    public class CreateStationNodePhysicalConnectionWrapperCommand : CreatePhysicalConnectionWrapperCommand
    {
    }
}
