/*
 * Releases the exclusive, all-scope lock on the target and reports success whenever Unlock returns
 * without throwing, so the result carries no other outcome.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class ReleaseViewFrameLock : StaticTargetCommand
    {
        public override Result Execute()
        {
            // Scope and mode are the same pair that SetViewFrameLock passes to Lock.
            SvcExecutionContext.Current.LockProvider.Unlock(Target, LockScope.All, LockMode.Exclusive);
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.DisplayName = "release ViewFrameLock";
        }
    }
}
