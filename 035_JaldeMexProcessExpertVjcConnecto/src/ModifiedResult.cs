using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Modified result.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ModifiedResult : ToolCommandResultBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether the data in the editor view is modified or not.
        /// </summary>
        [DataMember]
        public bool Modified { get; set; }
    }
}
