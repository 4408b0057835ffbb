/*
 * Updates an ApplicationInstance's linked-instance positions by passing InstanceList and
 * IsRemoveOperation to its UpdateInstancePosition. This runs while holding a monitor on the
 * synchronization root for InstanceKey, so concurrent commands on the same instance are
 * serialized.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ChangeLinkedInstancePosition : StaticTargetCommand
    {
        [DataMember]
        public IList<LinkedInstanceData> InstanceList { get; set; }

        [DataMember]
        public bool IsRemoveOperation { get; set; }

        [DataMember]
        public long InstanceKey { get; set;}
        
        public override Result Execute()
        {
            // The lock is not released in a finally block; it stays held until the transaction
            // ends and the callback below exits it.
            System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<ApplicationInstance>(InstanceKey));
            SvcExecutionContext.Current.ExecuteOnTransactionEnd(() =>
                {
                    // Monitor.Exit needs the same object passed to Enter, so this relies on
                    // GetSynchronizationRoot returning that object again for InstanceKey.
                    System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<ApplicationInstance>(InstanceKey));
                });

            var ins = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(InstanceKey);
            // When no instance exists for the key, nothing is updated but success is still
            // returned.
            if(ins != null)
            {
            ins.UpdateInstancePosition(InstanceList,IsRemoveOperation);
            }

            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        { }
    }
}
