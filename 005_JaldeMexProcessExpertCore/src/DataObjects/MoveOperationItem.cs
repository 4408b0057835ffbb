/*
 * Serializable pair recording one move: the entity that was moved and its latest parent entity.
 */
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public class MoveOperationItem
    {
        [DataMember]
        public Entity MovedEntity { get; set;}

        [DataMember]
        public Entity LatestParent { get; set;}
    }
}
