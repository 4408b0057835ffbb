using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for entities that can generate a configuration.
    /// </summary>
    public interface IGeneratable
    {
        /// <summary>
        /// Method to generate a configuration.
        /// </summary>
        /// <param name="context">configuration generation context</param>
        /// <returns>true for success, false for nothing to generate</returns>
        bool GenerateConfiguration(ConfigurationGenerationContext context);

        /// <summary>
        /// Check whether a configuration can be generated for the given context.
        /// </summary>
        /// <param name="context">configuration generation context</param>
        /// <returns>true if a configuration can be generated</returns>
        bool CanGenerate(ConfigurationGenerationContext context);
    }
}
