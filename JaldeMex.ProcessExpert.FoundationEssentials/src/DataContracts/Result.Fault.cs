using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    public partial class Result
    {
        /// <summary>
        /// The fault a failed job ended with, or null.
        /// </summary>
        [DataMember]
        public ServerInternalFault Fault { get; set; }
    }
}
