using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum ValidityStatusType
    {
        [EnumMember]
        Default,

        [EnumMember]
        Error,

        [EnumMember]
        Warning
    }
}
