using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Vjc.Common;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Instance data for a GenieInstance
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class InstanceInfo
    {
        /// <summary>
        /// Gets or sets the type reference.
        /// </summary>
        /// <value>The type reference.</value>
        [DataMember]
        public string TypeReference { get; set; }

        /// <summary>
        /// Gets or sets the instance reference.
        /// </summary>
        /// <value>The reference.</value>
        [DataMember]
        public InstanceReference Reference { get; set; }

        /// <summary>
        /// Gets the properties for this instance
        /// </summary>
        /// <value>The properties.</value>
        [DataMember]
        public IDictionary<string, string> Properties { get; set; }

        /// <summary>
        /// Add properties to this instance info object.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public void AddProperties(IDictionary<string, string> properties)
        {
            // Replaces any earlier map rather than merging, and stores the given dictionary
            // itself; passing null clears it.
            this.Properties = properties;
        }
    }
}
