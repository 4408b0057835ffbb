/*
 * A data contract pairing an Entity with a string identifier; AcquireViewLockOnFrame carries a
 * list of these. Both fields are stored as assigned, and nothing here requires the identifier to
 * match anything on the entity.
 */
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "TransientEntityInfo", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class TransientEntityInfo
    {
        private Entity _entity;
        private string _identifier;
        [DataMember(Name = "Entity")]
        public Entity Entity
        {
            get
            {
                return _entity;
            }
            set
            {
                _entity = value;
            }
        }
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }
    }
}
