using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Encapsulates the node path structure.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class ApplicationNodePath
    {
        /// <summary>
        /// The instance node.
        /// </summary>
        [DataMember]
        public ApplicationInstance InstanceNode { get; internal set; }

        /// <summary>
        /// The folder node.
        /// </summary>
        [DataMember]
        public ApplicationFolder FolderNode { get; internal set; }

        /// <summary>
        /// The path.
        /// </summary>
        [DataMember]
        public string Path { get; internal set; }
    }
}
