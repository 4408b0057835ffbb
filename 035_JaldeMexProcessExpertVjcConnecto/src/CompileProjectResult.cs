using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Result for compile project command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CompileProjectResult : AccessContentResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompileProjectResult"/> class.
        /// </summary>
        public CompileProjectResult()
        {
            // The list starts empty, never null, so callers can enumerate it even when the compile
            // never ran.
            CompilerRecords = new List<CompileErrorRecord>();
        }

        /// <summary>
        /// Gets or sets Citect Ctz file path.
        /// </summary>
        [DataMember]
        public string CtzPath { get; set; }

        /// <summary>
        /// Gets or sets the Compilation records.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<CompileErrorRecord> CompilerRecords { get; set; }
    }
}
