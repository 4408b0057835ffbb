/*
 * Takes a frame-scope modification lock on every passed entity, tagged with the given purpose or
 * "viewing". It does not first check for existing exclusive frame locks. A null EntitiesInfo makes
 * Execute a no-op that still returns a default Result.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data.Helper;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Command targeted on IFrame
    /// Purpose: 
    /// Acquires lock in a frame scope for all entities in the frame.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireExclusiveWriteLockOnFrame : StaticTargetCommand
    {
        [DataMember]
        public string Purpose { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<TransientEntityInfo> EntitiesInfo { get; set; }

         public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // A null, empty or whitespace Purpose becomes "viewing"; any other text is used
            // unchanged.
            var purposeFound = string.IsNullOrWhiteSpace(this.Purpose) ? "viewing" : this.Purpose;
            var returnResult = new Result();

            if (this.EntitiesInfo != null)
            {
                foreach (var entity in this.EntitiesInfo)
                {
                    // Unlike AcquireExclusiveAllLockOnFrame, no lock check comes before this call.
                    // An exception thrown here stops the loop and leaves earlier entities locked.
                    entity.Entity.LockForModificationWithinFrameScope(entity.Identifier, purposeFound);
                }
            }

            return returnResult;
        }

        public override void Initialize()
        {
            base.DisplayName = "Exclusive frame lock for editor";
        }
    }
}
