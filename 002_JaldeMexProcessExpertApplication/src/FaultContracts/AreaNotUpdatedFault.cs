/*
 * Builds a serializable fault that names one entity by its database, runtime type and key, packed
 * into an ObjUid.
 */
namespace JaldeMex.ProcessExpert.Application.FaultContracts
{
    using System.Runtime.Serialization;

    using FoundationEssentials;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.FaultContracts;

    using Instantiation;


    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.FaultContracts")]
    public class AreaNotUpdatedFault : ServerInternalFault
    {
        [DataMember]
        public ObjUid Entity { get; set; }

        public AreaNotUpdatedFault(BaseEntity entity)
        {
            // GetType returns the runtime type, so an instance of a subclass is identified by its
            // own type.
            Entity = new ObjUid(entity.Database, entity.GetType(), entity.Key);
        }        
    }
}
