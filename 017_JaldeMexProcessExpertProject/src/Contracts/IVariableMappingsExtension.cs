namespace JaldeMex.ProcessExpert.Project.Contracts
{
    using System.Collections.Generic;
    using FoundationUtils.Extensibility;

    /// <summary>
    /// Extension for getting to string value of object variable.
    /// </summary>
    public interface IVariableMappingsExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether the specified target is supported.
        /// </summary>
        /// <param name="target">The target Project.</param>
        /// <returns>True if the specified target is supported; otherwise, false.</returns>
        bool IsSupported(ControlProject target);

        /// <summary>
        /// Gets mapped variables.
        /// </summary>
        /// <param name="target">The target Project.</param>
        /// <returns>List of mapped variables</returns>
        IList<string> GetMappedVariables(ControlProject target);
    }
}
