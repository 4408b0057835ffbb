/*
 * Defines a QueryInfo request for the sync state of one IEngine. GetControllerSyncResult has the
 * shape of the answer.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetControllerSyncState", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetControllerSyncState : QueryInfo
    {
        /// <summary>
        /// Null until set, and nothing here rejects a request sent without an engine.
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
