/*
 * Defines a QueryInfo request that carries one IEngine, whose service handler is asked for.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetServiceHandler", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetServiceHandler : QueryInfo
    {
        /// <summary>
        /// Null until set, and the type itself does not check for an engine before sending.
        /// </summary>
        private IEngine _engine;

        [DataMember(Name = "Engine")]
        public JaldeMex.ProcessExpert.Topology.Interface.IEngine Engine
        {
            get { return this._engine; }
            set { this._engine = value; }
        }
    }
}
