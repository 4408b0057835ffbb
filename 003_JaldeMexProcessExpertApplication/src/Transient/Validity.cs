/*
 * Three-way validity result serialized by member name; Valid comes first, so it is the value of an
 * unset Validity.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Name = "Validity", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public enum Validity
    {
        [EnumMember]
        Valid,
        [EnumMember]
        Invalid,
        [EnumMember]
        PartialValid
    }
}
