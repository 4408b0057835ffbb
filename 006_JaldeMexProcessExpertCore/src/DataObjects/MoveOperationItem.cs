/*
 * A data contract pairing the moved Entity with the Entity recorded as its latest parent. Both are
 * held by reference as assigned, and either may be null because nothing here checks them.
 */
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "MoveOperationItem", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class MoveOperationItem
    {
        private Entity _movedentity;
        private Entity _latestparent;
        [DataMember(Name = "MovedEntity")]
        public Entity MovedEntity
        {
            get
            {
                return _movedentity;
            }
            set
            {
                _movedentity = value;
            }
        }
        [DataMember(Name = "LatestParent")]
        public Entity LatestParent
        {
            get
            {
                return _latestparent;
            }
            set
            {
                _latestparent = value;
            }
        }
    }
}
