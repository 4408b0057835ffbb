namespace JaldeMex.ProcessExpert.Executable
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Project.Commands;

    /// <summary>
    /// GenerateAndBuildAbort Fault contract.
    /// </summary>
    /// <remarks>This object (or copies of it) is thrown to the client when a generate and build aborts.</remarks>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class GenerateAndBuildAbortFault : AbortFault
    {
        /// <summary>
        /// Gets or sets the generation result.
        /// </summary>
        /// <value>The generation result.</value>
        [DataMember]
        public GenerationResult GenerationResult { get; set; }
    }
}
