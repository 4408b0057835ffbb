/*
 * Creates a new topology folder under a target folder through the shared create base, with no
 * condition that blocks creation.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateFolder : CreateExBase<NodeEntity, TopologyFolder>
    {
        public override void Initialize()
        {
            this.DisplayName = "Create Folder";
        }

        protected override NodeEntity Create(TopologyFolder aggregate)
        {
            return TopologyFolder.Create(aggregate);
        }

        protected override bool CanCreate(TopologyFolder aggregate, out string cannotReason)
        {
            // The reason stays empty because CanCreate never refuses.
            cannotReason = string.Empty;

            return true;
        }
    }
}
