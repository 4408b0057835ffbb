/*
 * Defines a QueryInfo request that carries one IEngine, whose execution services are asked for.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetExecutionServices", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetExecutionServices : QueryInfo
    {
        /// <summary>
        /// Null until set, and no check here requires a value before the query is sent.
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
