/*
 * Carries one deployable file in serialized form: its category, its name, its content as a list of
 * DeployableFileInfo entries, and a flag for sub-project inclusion.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class DeployableFileInfoHolder
    {
        [DataMember]
        public string FileCategory { get; set; }
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// The setter lets the serializer or callers replace the whole list. The list stays null
        /// until it is assigned.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public List<DeployableFileInfo> DeployableFileContent { get; set; }

        [DataMember]
        public bool IsSubProjectInclude { get; set; }

    }
}
