using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;

namespace JaldeMex.ProcessExpert.Topology.Interfaces
{
    /// <summary>
    /// Reporting Hardware data interface.
    /// </summary>
    public interface IReportable
    {
        /// <summary>
        /// Method to retrieve the topology entity record.
        /// </summary>
        /// <returns>Topology entity record</returns>
        TopologyEntityRecord GetTopologyEntityRecord();

        /// <summary>
        /// Method to retrieve the model participant record.
        /// </summary>
        /// <returns>Model participant record</returns>
        string GetParticipantReport();
    }
}
