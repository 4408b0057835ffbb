/*
 * Reports three independent flags about a service handler: whether service mapping exists, whether
 * communication mapping exists and whether it is deployed. It is a plain data contract with no
 * base class, and each flag is serialized under its own member name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "CheckServiceHandlerMappingResult", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class CheckServiceHandlerMappingResult
    {
        /// <summary>
        /// All three flags start as false, so a handler that sets only some of them leaves the rest
        /// reporting false. A false value therefore cannot be told apart from one that was never
        /// filled in.
        /// </summary>
        private bool _hasservicemapping;
        private bool _hascommunicationmapping;
        private bool _isdeployed;

        [DataMember(Name = "HasServiceMapping")]
        public bool HasServiceMapping
        {
            get { return this._hasservicemapping; }
            set { this._hasservicemapping = value; }
        }
        [DataMember(Name = "HasCommunicationMapping")]
        public bool HasCommunicationMapping
        {
            get { return this._hascommunicationmapping; }
            set { this._hascommunicationmapping = value; }
        }
        [DataMember(Name = "IsDeployed")]
        public bool IsDeployed
        {
            get { return this._isdeployed; }
            set { this._isdeployed = value; }
        }

    }
}
