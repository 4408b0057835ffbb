/*
 * Takes an exclusive session lock with all scope on the target, recording a purpose, and reports
 * the lock provider's answer as the command's success.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class SetViewFrameLock : StaticTargetCommand
    {
        [DataMember]
        public string Purpose { get; set; }

        [DataMember]
        public bool IsLockIconRequired { get; set; }

        public override Result Execute()
        {
            // A null, empty or whitespace Purpose becomes "viewing", so the lock always carries a
            // purpose text.
            var purpose = string.IsNullOrWhiteSpace(Purpose) ? "viewing" : Purpose;
            // IsSuccess is exactly the bool that Lock returns, so a refused lock yields IsSuccess
            // false rather than an exception.
            return new Result
                       {
                           IsSuccess = SvcExecutionContext.Current.LockProvider.Lock(
                               Target,
                               LockScope.All,
                               LockMode.Exclusive,
                               LockType.Session,
                               purpose,
                               true)
                       };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.DisplayName = "Set ViewFrameLock";
        }
    }
}
