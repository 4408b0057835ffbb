/*
 * A client notification, derived from NotificationItemBase, that carries a target folder key, a
 * folder-move flag and a long-to-long dictionary of moved items.
 */
namespace JaldeMex.ProcessExpert.Application.Notifications
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Notifications", Name="MoveItemNotification")]
    public class MoveItemNotification : NotificationItemBase
    {
        #region Attributes
        /// <summary>
        /// Reads as 0 when unset.
        /// </summary>
        private long _targetfolderkey;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _foldermove;
        /// <summary>
        /// Dictionary keys are unique, so each long key can appear at most once. The serializer
        /// writes the dictionary as a sequence of key/value pairs. It is null until assigned.
        /// </summary>
        private Dictionary<long, long> _moveditems;
        #endregion
    
        #region Properties
            [DataMember(Name="TargetFolderKey")]
        public long TargetFolderKey
        {
            get { return this._targetfolderkey; }
            set { this._targetfolderkey = value; }
        }
            [DataMember(Name="FolderMove")]
        public bool FolderMove
        {
            get { return this._foldermove; }
            set { this._foldermove = value; }
        }
            [DataMember(Name="MovedItems")]
        public Dictionary<long, long> MovedItems
        {
            get { return this._moveditems; }
            set { this._moveditems = value; }
        }
        #endregion
    }
}
