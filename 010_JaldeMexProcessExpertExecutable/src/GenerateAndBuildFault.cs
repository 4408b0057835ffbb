namespace JaldeMex.ProcessExpert.Executable
{
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Project.Commands;

    /// <summary>
    /// GenerateAndBuild Fault contract. 
    /// </summary>
    /// <remarks>This object (or copies of it) is thrown to the client when a generate and build error occurs.</remarks>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class GenerateAndBuildFault : ServerInternalFault
    {
        /// <summary>
        /// Gets or sets the generation result.
        /// </summary>
        /// <value>The generation result.</value>
        [DataMember]
        public GenerationResult GenerationResult { get; set; }

        /// <summary>
        /// Gets or sets the build result.
        /// </summary>
        /// <value>The build result.</value>
        [DataMember]
        public Summary BuildResult { get; set; }
    }
}
