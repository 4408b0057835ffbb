/*
 * Extends DeploymentExecutionContextBase with a list of execution services, a primary one and a
 * standby one. The partial declaration of the base lists ExecutionContext as a known type, so an
 * instance can be serialized where the base type is declared.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "ExecutionContext", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class ExecutionContext : DeploymentExecutionContextBase
    {
        /// <summary>
        /// Null until set. No code here keeps the primary or standby service inside this list.
        /// </summary>
        private List<IExecutionService> _executionservices;
        private IExecutionService _executionservice;
        /// <summary>
        /// Null when no standby is assigned, so readers have to handle a context that has only a
        /// primary service.
        /// </summary>
        private IExecutionService _standbyexecutionservice;

        [DataMember(Name = "ExecutionServices")]
        public List<JaldeMex.ProcessExpert.Topology.Interface.IExecutionService> ExecutionServices
        {
            get { return this._executionservices; }
            set { this._executionservices = value; }
        }
        [DataMember(Name = "ExecutionService")]
        public JaldeMex.ProcessExpert.Topology.Interface.IExecutionService ExecutionService
        {
            get { return this._executionservice; }
            set { this._executionservice = value; }
        }
        [DataMember(Name = "StandbyExecutionService")]
        public JaldeMex.ProcessExpert.Topology.Interface.IExecutionService StandbyExecutionService
        {
            get { return this._standbyexecutionservice; }
            set { this._standbyexecutionservice = value; }
        }

    }
}
