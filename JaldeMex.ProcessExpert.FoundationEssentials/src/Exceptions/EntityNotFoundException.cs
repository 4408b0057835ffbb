using System;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    /// <summary>
    /// An entity a job opens by its key does not exist (any more); the data layer throws it from
    /// Open once Context.EntityNotFound makes it (see Install). The client gets an EntityNotFoundFault.
    /// </summary>
    public class EntityNotFoundException : ServerException
    {
        public EntityNotFoundException(string message)
            : base(message)
        {
        }

        public EntityNotFoundException(Type entityType, long key)
            : base(string.Format(CultureInfo.InvariantCulture, "The {0} with the key {1} does not exist.", entityType == null ? "object" : entityType.Name, key))
        {
            this.EntityType = entityType;
            this.Key = key;
        }

        public Type EntityType { get; private set; }

        public long Key { get; private set; }

        /// <summary>
        /// Makes the data layer's Open throw this exception for a key that holds no entity.
        /// </summary>
        public static void Install()
        {
            JaldeMex.ProcessExpert.Data.Context.EntityNotFound = (type, key) => new EntityNotFoundException(type, key);
        }

        public override ServerInternalFault GenerateFault()
        {
            return new EntityNotFoundFault { Message = this.Message };
        }
    }
}
