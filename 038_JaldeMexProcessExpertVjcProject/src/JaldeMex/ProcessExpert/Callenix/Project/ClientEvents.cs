/*
 * Holds a project's client-event records as a persistible data contract. An instance facet is a
 * new candidate only when its instance is valid, its template is a client event and no existing
 * project facet already refers to it. Eviction locks the container for deletion under its
 * identifier before the base eviction runs.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.Composition; //Import (Microsoft Managed Extensibility Framework .Net 4.0)

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;

using ClientEvent = JaldeMex.ProcessExpert.Vjc.Templatization.ClientEvent;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [Persistible, DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class ClientEvents : VjcRecordContainer
    {
        #region Constructors...

        public ClientEvents()
        {
            // Evict passes this identifier as the key of the deletion lock.
            Identifier = "ClientEvents";
        }

        #endregion
        #region Property and Forwarding Methods...

        public override string EntityType => "Client Event";

        #endregion

        protected override void ReorderProjectFacets()
        {
            // nothing much to do here
        }

        protected override bool IsNewCandidate(Application.InstanceFacet instanceFacet)
        {
            if (!((InstanceMember)instanceFacet).Instance.IsValid) { return false; }
            // With no project facets yet, All returns true, so any valid client-event facet
            // qualifies.
            return (
                (instanceFacet.Template is ClientEvent) &&
                ProjectFacets.All((ProjectFacet pf) => pf.InstanceFacet != instanceFacet)
            );
        }

        #region Operational Methods...

        public override void Evict()
        {
            (this as Entity).LockForDeletion(Identifier, true);
            // The deletion lock is taken first, so the base eviction runs with the container
            // already locked.
            base.Evict();
        }

        #endregion
    }
}
