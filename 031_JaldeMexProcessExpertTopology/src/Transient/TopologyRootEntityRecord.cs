/*
 * Wraps a topology root entity in an externalizable record that keeps its Identifier and
 * Description. It also has virtual hooks that derived records override for pre-validation and for
 * replacing old equipment.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    public class TopologyRootEntityRecord : IExternalizable
    {
        private readonly int hashCode;
        private TopologyRootEntity entity;

        public string Identifier { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Only derived records can call this protected constructor. The hash is fixed here from
        /// the entity's Key converted to int, and Read does not change it.
        /// </summary>
        protected TopologyRootEntityRecord(TopologyRootEntity topologyEntity)
        {
            entity = topologyEntity;
            Identifier = topologyEntity.Identifier;
            Description = topologyEntity.Description;
            hashCode = (int)topologyEntity.Key;
        }

        public virtual void Read(IReader reader)
        {
            Identifier = reader.Read<string>("Identifier");
            Description = reader.Read<string>("Description");
        }

        public virtual void Write(IWriter writer)
        {
            writer.Write("Identifier", Identifier);
            writer.Write("Description", Description);
        }

        /// <summary>
        /// The defaults do nothing special: no pre-validation, UpdateOldAndNewReferences returns
        /// the wrapped entity and ignores oldEquipment, and DeleteOldEquipment does nothing.
        /// </summary>
        public virtual bool CanPreValidate()
        {
            return false;
        }

        public virtual TopologyRootEntity UpdateOldAndNewReferences(TopologyRootEntity oldEquipment)
        {
            return entity;
        }

        public virtual void DeleteOldEquipment(TopologyRootEntity oldEquipment)
        {
        }

        public virtual TopologyRootEntity GetEntity()
        {
            return entity;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }
}
