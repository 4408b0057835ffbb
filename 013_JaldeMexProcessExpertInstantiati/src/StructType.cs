namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration for structure types.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public enum StructType
    {
        /// <summary>
        /// Undefined Struct Type.
        /// </summary>
        [EnumMember]
        Undefined,

        /// <summary>
        /// Template Struct Type.
        /// </summary>
        [EnumMember]
        Template,

        /// <summary>
        /// Interface Struct Type.
        /// </summary>
        [EnumMember]
        Interface,

        /// <summary>
        /// Function Struct Type.
        /// </summary>
        [EnumMember]
        Function,

        /// <summary>
        /// Participant Element Type.
        /// </summary>
        [EnumMember]
        ParticipantElement
    }
}
