/*
 * Data-contract enum for an instance's progress; its values step by 25 from 0 through 100, ordered
 * from created to fully assigned.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public enum InstanceProgressState
    {
        [EnumMember]
        Created = 0,
        [EnumMember]
        Edited = 25,
        [EnumMember]
        AssignedToOneParticipant = 50,
        [EnumMember]
        AssignedToBothParticipant = 75,
        [EnumMember]
        AllAssigned = 100
    }
}
