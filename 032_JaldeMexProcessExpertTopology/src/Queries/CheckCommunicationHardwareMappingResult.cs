/*
 * Holds two flags that report whether communication mapping and hardware mapping are present.
 * Unlike the query types beside it, it has no base class and is a plain data contract returned as
 * a result.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "CheckCommunicationHardwareMappingResult", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class CheckCommunicationHardwareMappingResult
    {
        /// <summary>
        /// Both flags default to false, so a result that has just been constructed reports neither
        /// mapping until a handler sets them.
        /// </summary>
        private bool _hascommunicationmapping;
        private bool _hashardwaremapping;

        [DataMember(Name = "HasCommunicationMapping")]
        public bool HasCommunicationMapping
        {
            get { return this._hascommunicationmapping; }
            set { this._hascommunicationmapping = value; }
        }
        [DataMember(Name = "HasHardwareMapping")]
        public bool HasHardwareMapping
        {
            get { return this._hashardwaremapping; }
            set { this._hashardwaremapping = value; }
        }

    }
}
