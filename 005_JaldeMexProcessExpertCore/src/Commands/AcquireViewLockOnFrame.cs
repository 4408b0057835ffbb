/*
 * Takes a view lock on each listed entity. Execute walks EntitiesInfo and passes every entity, its
 * identifier and a purpose string to LockingExtension.LockForViewing, then returns a fresh Result.
 * CanExecute always allows the run, and Initialize does no setup.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireViewLockOnFrame : StaticTargetCommand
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

        public override void Initialize()
        {
        }

        public override Result Execute()
        {
            // A null, empty or whitespace-only Purpose falls back to "viewing", so each lock call
            // gets a non-blank purpose.
            string purpose = string.IsNullOrWhiteSpace(Purpose) ? "viewing" : Purpose;
            var result = new Result();

            // With no list the command locks nothing and still returns the empty Result.
            if (EntitiesInfo != null)
            {
                foreach (TransientEntityInfo entityInfo in EntitiesInfo)
                {
                    LockingExtension.LockForViewing(entityInfo.Entity, entityInfo.Identifier, purpose);
                }
            }
            return result;
        }
    }
}
