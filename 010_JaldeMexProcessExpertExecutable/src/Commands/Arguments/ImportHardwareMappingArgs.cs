using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands.Arguments
{
    /// <summary>
    /// Arguements for import command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands.Arguments")]
    public class ImportHardwareMappingArgs : CommandTriggerArgs
    {
        /// <summary>
        /// File Path .
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public string CsvFilePath { get; set; }

        /// <summary>
        /// Executable Id.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public string ExecutableId { get; set; }
    }
}
