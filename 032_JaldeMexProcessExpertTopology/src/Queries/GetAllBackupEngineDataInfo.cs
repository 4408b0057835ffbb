/*
 * Defines a QueryInfo request whose only input is a Transient ExecutionContext, which holds a list
 * of execution services along with a primary one and a standby one.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetAllBackupEngineDataInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetAllBackupEngineDataInfo : QueryInfo
    {
        private ExecutionContext _executioncontext;

        /// <summary>
        /// The fully qualified property type ties this member to the Transient ExecutionContext and
        /// not to any other type of that name.
        /// </summary>
        [DataMember(Name = "ExecutionContext")]
        public JaldeMex.ProcessExpert.Topology.Transient.ExecutionContext ExecutionContext
        {
            get { return this._executioncontext; }
            set { this._executioncontext = value; }
        }
    }
}
