/*
 * Defines two data-contract enums, one classifying fields and one classifying structures, whose
 * members are sent over the wire by name.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// Describes Field types. The currently supported field types are Parameters, Constant, Pins (Input/Output/InOut).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "FieldType", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public enum FieldType
    {
        /// <summary>
        /// EnumMember with no Value makes the serializer write the member name, not the number, so
        /// renaming a member breaks peers that still use the old name.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Parameter = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ImplicitParameter = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Constant = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InputPin = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OutputPin = 4,
        /// <summary>
        /// A member added without EnumMember cannot be serialized by DataContractSerializer, so
        /// each new value needs the attribute.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InOutPin = 5
    }

    /// <summary>
    /// Describes the structure types.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "StructType", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public enum StructType
    {
        /// <summary>
        /// Undefined is 0, so an unset StructType field or property defaults to it.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Template = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Interface = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Function = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ParticipantElement = 4
    }
}
