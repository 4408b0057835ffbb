/*
 * Reports whether an engine's controller is in sync and, for station nodes, lists the control
 * projects that require an update; the answer is always wrapped in a successful result.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Get controller sync state of the engine
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetControllerSyncState : QueryInfo
    {
        [DataMember]
        public IEngine Engine { get; set; }

        public override Result Execute()
        {
            var getControllerSyncResult = new GetControllerSyncResult();
            // For an engine that is not a station node, this is the whole answer: only the Sync
            // state counts as synced.
            getControllerSyncResult.IsControllerSync = Engine.ControllerSync == ControllerSync.Sync;
            var stationNode = Engine as StationNode;
            if (stationNode != null)
            {
                var projectSyncStatus = stationNode.ServiceHandlers.OfType<IServiceHandlerWithProjectSyncStatus>();
                // For station nodes the engine comparison above is replaced. Sync now means that
                // no handler with project sync status names a project needing update. A NotSync
                // engine state then forces false, so an engine in any other state with no pending
                // projects counts as synced.
                getControllerSyncResult.IsControllerSync = !projectSyncStatus.Any(x => !string.IsNullOrEmpty(x.ControlProjectRequireUpdate));
                if (stationNode.ControllerSync == ControllerSync.NotSync)
                {
                    getControllerSyncResult.IsControllerSync = false;
                }
                // Every non-empty project name is collected, even when the engine state alone has
                // already set the result to false.
                foreach (var shwPss in projectSyncStatus)
                {
                    if (!string.IsNullOrEmpty(shwPss.ControlProjectRequireUpdate))
                    {
                        getControllerSyncResult.ProjectsRequireUpdate.Add(shwPss.ControlProjectRequireUpdate);
                    }
                }
            }
            return new ResultObject<GetControllerSyncResult>
                        {
                            Result = getControllerSyncResult, 
                            IsSuccess = true
                        };
        }
    }
}
