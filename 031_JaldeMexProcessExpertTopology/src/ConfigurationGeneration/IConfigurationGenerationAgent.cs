using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Linq;



namespace JaldeMex.ProcessExpert.Topology.ConfigurationGeneration
{
    /// <summary>
    /// User defined configuration generation agent which is used 
    /// to generate executable configurations.
    /// </summary>
    public interface IConfigurationGenerationAgent : IServerExtension
    {
        /// <summary>
        /// Method to generate a configuration from the agent.
        /// When the method is called, the agent should find all configurables he can generate and generate all xref and xcfg files.
        /// This method will be called once for each agent for the communication source device.
        /// </summary>
        /// <param name="context">configuration generation context</param>
        /// <returns>true for success, false for nothing to generate</returns>
        bool GenerateConfiguration(ConfigurationGenerationContext context);

        /// <summary>
        /// Check whether the agent is capable for generating a configuration for a communication source device.
        /// </summary>
        /// <param name="communicationEquipment">communication source device</param>
        /// <returns>true if the agent is qualified</returns>
        bool CanGenerate(Equipment communicationEquipment);
    }
}
