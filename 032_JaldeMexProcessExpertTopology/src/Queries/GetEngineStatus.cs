/*
 * Defines a QueryInfo request for an engine's status. It carries the IEngine together with a
 * hardware address given as a string.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetEngineStatus", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetEngineStatus : QueryInfo
    {
        private IEngine _engine;
        /// <summary>
        /// Stored as a plain string with no format check, so an empty or malformed address reaches
        /// the handler unchanged.
        /// </summary>
        private string _hardwareaddress;

        [DataMember(Name = "Engine")]
        public JaldeMex.ProcessExpert.Topology.Interface.IEngine Engine
        {
            get { return this._engine; }
            set { this._engine = value; }
        }
        [DataMember(Name = "HardwareAddress")]
        public string HardwareAddress
        {
            get { return this._hardwareaddress; }
            set { this._hardwareaddress = value; }
        }
    }
}
