namespace JaldeMex.ProcessExpert.Executable
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Project.Commands;

    /// <summary>
    /// Exception handling for GenerateAndBuildAbort command.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class GenerateAndBuildAbortException : AbortException
    {
        /// <summary>
        /// Gets the generation result.
        /// </summary>
        /// <value>The generation result.</value>
        public GenerationResult GenerationResult { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateAndBuildAbortException" /> class.
        /// </summary>
        /// <param name="message">The message text.</param>
        /// <param name="generationResult">The generation result.</param>
        public GenerateAndBuildAbortException(string message, GenerationResult generationResult)
            : base(message)
        {
            // Stored without a null check; whatever is passed, including null, becomes the
            // GenerationResult sent in the fault.
            GenerationResult = generationResult;
        }

        /// <summary>
        /// Generates the fault object to be thrown to the client.
        /// </summary>
        /// <remarks>This method is necessary for the client/server communication mechanism of PE.</remarks>
        /// <returns>The genrated Fault object.</returns>
        public override ServerInternalFault GenerateFault()
        {
            // Builds an AbortFault subtype so the client can tell an aborted generate-and-build
            // from an ordinary failure, and passes the message and the partial generation result
            // along.
            return new GenerateAndBuildAbortFault { Message = this.Message, GenerationResult = GenerationResult };
        }
    }
}
