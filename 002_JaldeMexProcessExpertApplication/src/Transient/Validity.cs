using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public enum Validity
    {
        /// <summary>
        /// Zero is the default of an unset enum field, so unset data reads as Valid.
        /// </summary>
        [EnumMember]
        Valid = 0,  // This must always be zero unless we want a migration step
        [EnumMember]
        Invalid = 1,
        [EnumMember]
        PartialValid = 2
    }
}
