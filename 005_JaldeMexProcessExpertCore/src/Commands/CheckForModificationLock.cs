/*
 * Fails when the target entity holds a modification lock, by throwing ConcurrentUsageException
 * built from the entity's lock info; otherwise it reports success. A null target gives a failed
 * Result instead of an exception.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Helper;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    /// <summary>
    /// Command targeted on IEntity
    /// Description: Check if the target is locked for modification or not. 
    /// Throws exception if it is locked.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CheckForModificationLock : StaticTargetCommand
    {
        /// <summary>
        /// Checks if the target is locked for modification or not. 
        /// Throws exception if it is locked.
        /// </summary>
        /// <returns>Result of operation</returns>
        public override Result Execute()
        {
            // The cast throws InvalidCastException if Target is set but is not an IEntity, so only
            // a null Target reaches the null check below.
            var target = (IEntity)this.Target;
            if (target == null)
            {
                return new Result() { IsSuccess = false, ReasonForFailure = "Command Target is null" };
            }
            // IsLockedForModification alone decides. Unlike the frame lock commands, lock mode and
            // scope are not inspected here.
            if (target.IsLockedForModification())
            {
                // The exception carries GetLockInfo for the entity's own identifier.
                throw new ConcurrentUsageException(target.GetLockInfo(target.GetIdentifier()));
            }
            var result = new Result() { IsSuccess = true };
            return result;
        }
        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }
        public override void Initialize()
        {          
        }
    }
}
