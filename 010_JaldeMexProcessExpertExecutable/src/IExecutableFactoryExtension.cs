using System;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// The Executable Factory interface. This interface has to be implemented by the application programmer to create specific executable
    /// </summary>
    public interface IExecutableFactoryExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether this instance can create executable.
        /// </summary>
        /// <param name="projectType">The project type.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can create executable; otherwise, <c>false</c>.
        /// </returns>
        bool CanCreateExecutable(Type projectType);

        /// <summary>
        /// Creates the executable.
        /// </summary>
        /// <param name="executableGroup">The folder location to persist the executable.</param>
        /// <returns>the executable</returns>
        Executable CreateExecutable(ExecutableGroup executableGroup);

        /// <summary>
        /// Gets the name of the supported executable type.
        /// </summary>
        /// <value>The name of the supported executable type.</value>
        string SupportedExecutableTypeName { get; }
    }
}
