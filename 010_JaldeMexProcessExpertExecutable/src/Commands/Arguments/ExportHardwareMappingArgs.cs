using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands.Arguments
{
    /// <summary>
    /// Arguements for export command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands.Arguments")]
    public class ExportHardwareMappingArgs : CommandTriggerArgs
    {
        /// <summary>
        /// File Path .
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public List<string> CsvFilePath { get; set; }

        /// <summary>
        /// Executable Id.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public string ExecutableId { get; set; }

        /// <summary>
        /// ProjectIdentifier Identifier
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        [DataMember]
        public string ProjectIdentifier { get; set; }
    }
}
