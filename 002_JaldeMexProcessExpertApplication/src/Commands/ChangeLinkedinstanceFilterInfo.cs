/*
 * Sets the disabled and unlinked filter flags on one instance's position record inside a
 * workspace. It then tells the client through a WokspaceFilterModifiedNotification that carries
 * the workspace key and the new flags. If the workspace cannot be opened, or holds no record for
 * InstanceKey, nothing changes, no notification is sent, and success is still returned.
 */
using JaldeMex.ProcessExpert.Application.Notifications;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ChangeLinkedinstanceFilterInfo : StaticTargetCommand
    {
        [DataMember]
        public long WorkspaceKey { get; set; }

        [DataMember]
        public long InstanceKey { get; set; }

        [DataMember]
        public bool IsDisabledFiltered { get; set; }

        [DataMember]
        public bool IsUnlinkedFiltered { get; set; }

        public override Result Execute()
        {
            AssetWorkSpace ws = SvcExecutionContext.Current.DataProvider
                                          .Open<AssetWorkSpace>(WorkspaceKey);

            // The null check on ws stops the lookup from failing when WorkspaceKey opens nothing;
            // the first record whose InstanceKey matches is used.
            LinkedInstancePosition linkedInstancePosition = ws == null ? null : 
                ws.InstancesPostionData.FirstOrDefault(linkedInstance=>linkedInstance.InstanceKey.Equals(InstanceKey));

            if (linkedInstancePosition != null)
            {
                linkedInstancePosition.IsDisabledFiltered = IsDisabledFiltered;
                linkedInstancePosition.IsUnlinkedFiltered = IsUnlinkedFiltered;

                // The notification is built from the record after assignment, so the client gets
                // exactly the values now stored.
                SvcExecutionContext.Current.NotifyClient(new WokspaceFilterModifiedNotification()
                {
                    WorkspaceKey = ws.Key,
                    InstanceFilterInfo = new LinkedInstanceFilterInfo(linkedInstancePosition.InstanceKey,
                                                                      linkedInstancePosition.IsDisabledFiltered,
                                                                      linkedInstancePosition.IsUnlinkedFiltered)
                });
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
