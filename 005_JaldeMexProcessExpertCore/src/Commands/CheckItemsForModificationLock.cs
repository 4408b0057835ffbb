/*
 * Checks every target of a multi-target command for a modification lock and throws
 * ConcurrentUsageException on the first locked entity. OfType skips targets that are not IEntity.
 * With no entity targets, or none locked, it returns success.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CheckItemsForModificationLock : StaticMultitargetCommand
    {
        public override Result Execute()
        {
            foreach (var myEnumObject in this.AllTargets.OfType<IEntity>())
            {
                if (myEnumObject.IsLockedForModification())
                {
                    // Execution stops at the first locked entity. Later targets are not examined,
                    // and only one entity's lock info is reported.
                    throw new ConcurrentUsageException(myEnumObject.GetLockInfo(myEnumObject.GetIdentifier()));
                }
            }

            return new Result { IsSuccess = true };
        }
      
        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
}
