using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface for Extensions that generates Extensions.
    /// </summary>
    public interface IGenerator
    {
        /// <summary>
        /// Generate an user defined extension.
        /// </summary>
        void Generate();
    }
}
