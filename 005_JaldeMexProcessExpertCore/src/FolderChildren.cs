using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Single Entity saved in storage
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core")]
    public class FolderChildren
    {
        /// <summary>
        /// Gets or sets type
        /// </summary>
        [DataMember]
        public string ChildType { get; set; }

        /// <summary>
        /// Gets or sets identity
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets entity type
        /// </summary>
        [DataMember]
        public string EntityType { get; set; }

        /// <summary>
        /// Gets or sets children
        /// </summary>
        [DataMember]
        [SuppressMessage(
             "Microsoft.Usage",
             "CA2227:CollectionPropertiesShouldBeReadOnly",
             Justification = "Suppression is OK")]
        public List<FolderChildren> Children { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderChildren" /> class.
        /// </summary>
        public FolderChildren()
        {
            // Children is never null after construction, but a deserialized instance can still
            // carry null because DataContract deserialization skips constructors.
            this.Children = new List<FolderChildren>();
        }
    }
}
