namespace JaldeMex.ProcessExpert.Executable
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Project.Commands;

    /// <summary>
    /// Exception handling for GenerateAndBuild command.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class GenerateAndBuildException : ServerException
    {
        /// <summary>
        /// Gets the generation result.
        /// </summary>
        /// <value>The generation result.</value>
        public GenerationResult GenerationResult { get; private set; }

        /// <summary>
        /// Gets the build result.
        /// </summary>
        /// <value>The build result.</value>
        public Summary BuildResult { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateAndBuildException" /> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="generationResult">The generation result.</param>
        /// <param name="buildResult">The build result.</param>
        public GenerateAndBuildException(string message, GenerationResult generationResult, Summary buildResult)
            : base(message)
        {
            // Both results are kept side by side, so a failure in either stage still reports what
            // the other stage produced; either may be null because neither is checked.
            GenerationResult = generationResult;
            BuildResult = buildResult;
        }

        /// <summary>
        /// Generates the fault object to be thrown to the client.
        /// </summary>
        /// <remarks>This method is necessary for the client/server communication mechanism of PE.</remarks>
        /// <returns>The genrated Fault object.</returns>
        public override ServerInternalFault GenerateFault()
        {
            // The fault carries only the generation and build results that GenerateAndBuildFault
            // declares as data members; these two are what the client receives from this
            // exception.
            return new GenerateAndBuildFault { GenerationResult = GenerationResult, BuildResult = BuildResult };
        }
    }
}
