/*
 * Checks linked entities and passed entities for an existing exclusive frame-scope lock, then
 * takes a frame-scope modification lock on each passed entity. The first exclusive lock found
 * throws ConcurrentUsageException built from that entity's lock info. Linked entities are only
 * checked, never locked. Passed entities are checked and locked one at a time in a single loop. So
 * an exception on a later entity leaves the earlier ones already locked.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Helper;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// Command targeted on IFrame
    /// Purpose: 
    /// Will check all linked and passed entities for exclusive frame locks.
    /// Acquires lock in a frame scope for all entities in the frame.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireExclusiveAllLockOnFrame : StaticTargetCommand
    {
        [DataMember]
        public string Purpose { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<TransientEntityInfo> EntitiesInfo { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<TransientEntityInfo> LinkedEntitiesInfo { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // A null, empty or whitespace Purpose falls back to "viewing". For example, Purpose "
            // " gives "viewing", while Purpose "edit" passes through unchanged.
            var purposeFound = string.IsNullOrWhiteSpace(this.Purpose) ? "viewing" : this.Purpose;
            // Returned as is on success; nothing in Execute sets its fields.
            var returnResult = new Result();

            // Check the locks for linked entities - sent from the dashboard (or any source that knows the frame provider)
            // Linked entities are ones like control programs, or GenNetworks - that are not directly part of the frame scope.
            if (this.LinkedEntitiesInfo != null)
            {
                foreach (var linkedEntity in this.LinkedEntitiesInfo)
                {
                    // GetLocks is asked for frame-scope locks, and the Any filter again requires
                    // Exclusive mode and Frame scope. Shared locks or locks in other scopes
                    // therefore do not block the command.
                    bool locked = SvcExecutionContext.Current.LockProvider.GetLocks(linkedEntity.Entity, LockScope.Frame).Any(
                        l => l.Mode == LockMode.Exclusive && l.Scope == LockScope.Frame);

                    if (locked)
                    {
                        // The linked loop runs first, so a throw here stops the command before any
                        // passed entity has been locked.
                        throw new ConcurrentUsageException(linkedEntity.Entity.GetLockInfo(linkedEntity.Entity.GetIdentifier()));
                    }
                }
            }

            // Check the locks for the entities passed in.
            if (this.EntitiesInfo != null)
            {
                foreach (var entity in this.EntitiesInfo)
                {
                    bool locked = SvcExecutionContext.Current.LockProvider.GetLocks(entity.Entity, LockScope.Frame).Any(
                        l => l.Mode == LockMode.Exclusive && l.Scope == LockScope.Frame);

                    if (locked)
                    {
                        throw new ConcurrentUsageException(entity.Entity.GetLockInfo(entity.Entity.GetIdentifier()));
                    }

                    // An entity is locked only after its own check has passed. The lock is keyed
                    // by the entity's Identifier and tagged with the purpose text.
                    entity.Entity.LockForModificationWithinFrameScope(entity.Identifier, purposeFound);
                }
            }

            return returnResult;
        }

        public override void Initialize()
        {
            // This is the same display name as AcquireExclusiveWriteLockOnFrame, so the two
            // commands cannot be told apart by it.
            base.DisplayName = "Exclusive frame lock for editor";
        }
    }
}
