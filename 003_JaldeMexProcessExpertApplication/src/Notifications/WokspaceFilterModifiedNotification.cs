/*
 * A NotificationItemBase subtype that pairs a workspace key with a LinkedInstanceFilterInfo
 * object, serialized as WorkspaceKey and InstanceFilterInfo.
 */
namespace JaldeMex.ProcessExpert.Application.Notifications
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Notifications", Name="WokspaceFilterModifiedNotification")]
    public class WokspaceFilterModifiedNotification : NotificationItemBase
    {
        #region Attributes
        /// <summary>
        /// Reads as 0 when unset.
        /// </summary>
        private long _workspacekey;
        /// <summary>
        /// A reference that is null until assigned, so receivers must check it before reading
        /// filter values.
        /// </summary>
        private LinkedInstanceFilterInfo _instancefilterinfo;
        #endregion
    
        #region Properties
            [DataMember(Name="WorkspaceKey")]
        public long WorkspaceKey
        {
            get { return this._workspacekey; }
            set { this._workspacekey = value; }
        }
            [DataMember(Name="InstanceFilterInfo")]
        public LinkedInstanceFilterInfo InstanceFilterInfo
        {
            get { return this._instancefilterinfo; }
            set { this._instancefilterinfo = value; }
        }
        #endregion
    }
}
