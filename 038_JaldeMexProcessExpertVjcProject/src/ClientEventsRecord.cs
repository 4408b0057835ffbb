/*
 * Imports client events into a cluster: it reuses the cluster's ClientEvents container or creates
 * one when the cluster has none, then rebuilds the recorded project facets in it through the base
 * class in import mode.
 */
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class ClientEventsRecord : VjcContainerRecordBase
    {
        public ClientEventsRecord(ClientEvents clientEvents)
            : base(clientEvents)
        {            
        }

        internal void Import(Cluster cluster, VjcProjectImportReference importProjectReference)
        {
            ClientEvents clientEvents = cluster.ClientEvents;
            if (clientEvents == null)
            {
                clientEvents = (ClientEvents)cluster.Create(typeof(ClientEvents));
            }

            // Container has to point at the target before CreateProjectFacets, which deletes
            // disabled facets from it and reports against its path.
            Container = clientEvents;
            CreateProjectFacets(ProjectFacets, true, importProjectReference);
        }
    }
}
