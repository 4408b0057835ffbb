namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of filed types.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public enum FieldType
    {
        /// <summary>
        /// Paramater
        /// </summary>
        [EnumMember]
        Parameter,

        /// <summary>
        /// ImplicitParameter
        /// </summary>
        [EnumMember]
        ImplicitParameter,

        /// <summary>
        /// Constant
        /// </summary>
        [EnumMember]
        Constant,

        /// <summary>
        /// Input Pin
        /// </summary>
        [EnumMember]
        InputPin,

        /// <summary>
        /// Output Pin
        /// </summary>
        [EnumMember]
        OutputPin,

        /// <summary>
        /// InoutPin
        /// </summary>
        [EnumMember]
        InOutPin
    }
}
