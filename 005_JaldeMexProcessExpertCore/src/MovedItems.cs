using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Moved entities Info
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core")]
    public class MovedItems : NotificationItemBase
    {
        /// <summary>
        /// New Parent Key
        /// </summary>
        [DataMember]
        public long NewParentKey { get; set; }

        /// <summary>
        /// Old Parent Key
        /// </summary>
        [DataMember]
        public long OldParentKey { get; set; }

        /// <summary>
        /// Moved Entities keys
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in client")]
        [DataMember]
        public IList<long> MovedKeys { get; set; }

        /// <summary>
        /// if this is a system
        /// </summary>
        [DataMember]
        public string System { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MovedItems" /> class.
        /// </summary>
        public MovedItems()
        {
            //// Instance data should be initialized in client
        }
    }
}
