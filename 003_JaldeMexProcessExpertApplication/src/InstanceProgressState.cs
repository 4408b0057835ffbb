/*
 * Progress states with explicit values stepping by 25 from 0 to 100, so states order by value and
 * Created is the default zero value.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application
{
    [DataContract(Name = "InstanceProgressState", Namespace = "JaldeMex.ProcessExpert.Application")]
    public enum InstanceProgressState
    {
        /// <summary>
        /// Zero, so a default-initialized InstanceProgressState is Created.
        /// </summary>
        [EnumMember]
        Created = 0,

        [EnumMember]
        Edited = 25,

        [EnumMember]
        AssignedToOneParticipant = 50,

        [EnumMember]
        AssignedToBothParticipant = 75,

        /// <summary>
        /// Changing any of these numbers changes the integer stored for a state and how states
        /// compare.
        /// </summary>
        [EnumMember]
        AllAssigned = 100
    }
}
