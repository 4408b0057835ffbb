namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using FoundationEssentials.DataContracts;

    /// <summary>
    /// This contains the result for hardware mapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class ImportMappingResult : Result
    {
        /// <summary>
        /// Gets or sets Invalid mappings.
        /// </summary>
        [DataMember]
        public List<string> InvalidMappings { get; set; }
    }
}
