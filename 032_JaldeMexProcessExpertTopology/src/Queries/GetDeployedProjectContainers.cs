/*
 * Defines a QueryInfo request that carries one IExecutionService, whose deployed project
 * containers are asked for.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetDeployedProjectContainers", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetDeployedProjectContainers : QueryInfo
    {
        /// <summary>
        /// The member is typed by an interface, so serializing it depends on the concrete type
        /// being known to the serializer.
        /// </summary>
        private IExecutionService _executionservice;

        [DataMember(Name = "ExecutionService")]
        public JaldeMex.ProcessExpert.Topology.Interface.IExecutionService ExecutionService
        {
            get { return this._executionservice; }
            set { this._executionservice = value; }
        }
    }
}
