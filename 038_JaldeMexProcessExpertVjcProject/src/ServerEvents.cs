using System.Linq;

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>   A server events. </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class ServerEvents : VjcRecordContainer
    {
        /// <summary>   Initializes a new instance of the <see cref="ServerEvents"/> class. </summary>
        public ServerEvents()
        {
            Identifier = "ServerEvents";
        }

        /// <summary>   Gets the type of the entity. </summary>
        /// <value> The type of the entity. </value>
        public override string EntityType
        {
            get
            {
                return "Server Event";
            }
        }

        /// <summary>   Reorder project facets. </summary>
        protected override void ReorderProjectFacets()
        {
        }

        /// <summary>   Query if 'instanceFacet' is new candidate. </summary>
        /// <param name="instanceFacet">    The instance facet. </param>
        /// <returns>   true if new candidate, false if not. </returns>
        protected override bool IsNewCandidate(InstanceFacet instanceFacet)
        {
            // An instance that is not valid is never offered as a server event, whatever its
            // template is.
            if (!instanceFacet.Instance.IsValid)
            {
                return false;
            }

            // A facet becomes a candidate only if its template is a server event and no existing
            // project facet already holds the same instance facet, so the same facet is never
            // added twice.
            return instanceFacet.Template is Templatization.ServerEvent && ProjectFacets.All(pf => pf.InstanceFacet != instanceFacet);
        }

        /// <summary>   Evicts this object. </summary>
        public override void Evict()
        {
            // The container is locked for deletion before the base class evicts its contents; if
            // the lock is refused, nothing is evicted.
            this.LockForDeletion(Identifier, true);
            base.Evict();
        }
    }
}
