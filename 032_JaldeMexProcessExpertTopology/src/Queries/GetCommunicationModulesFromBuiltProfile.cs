/*
 * Defines a QueryInfo request that carries one IEngine, named as the service-mapped engine, for
 * which communication modules are asked.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetCommunicationModulesFromBuiltProfile", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCommunicationModulesFromBuiltProfile : QueryInfo
    {
        /// <summary>
        /// Null until assigned. Nothing here checks that the engine is actually service-mapped, so
        /// that rule has to be kept by the handler.
        /// </summary>
        private IEngine _servicemappedengine;

        [DataMember(Name = "ServiceMappedEngine")]
        public JaldeMex.ProcessExpert.Topology.Interface.IEngine ServiceMappedEngine
        {
            get { return this._servicemappedengine; }
            set { this._servicemappedengine = value; }
        }
    }
}
