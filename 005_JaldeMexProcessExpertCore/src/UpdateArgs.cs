using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Arguments for a PATH_UPDATE command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core")]
    public class UpdateArgs : CommandTriggerArgs
    {
        /// <summary>
        /// Gets or sets the path expression to update
        /// </summary>
        [DataMember]
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets the old value of the evaluated expression
        /// </summary>
        [DataMember]
        public object OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value to set in the evaluated expression
        /// </summary>
        [DataMember]
        public object NewValue { get; set; }
    }
}
