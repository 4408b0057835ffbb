using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Enumerator for Import Action.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public enum ImportAction
    {
        /// <summary>
        /// Create new template
        /// </summary>
        [EnumMember]
        Create,

        /// <summary>
        /// Update exisiting template
        /// </summary>
        [EnumMember]
        Update,

        /// <summary>
        /// Skip existing template
        /// </summary>
        [EnumMember]
        Skip,

        /// <summary>
        /// Create new template with given different name.
        /// </summary>
        [EnumMember]
        CreateWithNewName
    }
}
