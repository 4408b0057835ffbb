using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Notification carrying both the old and the new parent, so a receiver can update both places
    /// after a move.
    /// </summary>
    [DataContract(Name = "MovedItems", Namespace = "JaldeMex.ProcessExpert.Core")]
    public class MovedItems : NotificationItemBase
    {
        #region FEATUREREF: 1461461 - Remember item selection in the related explorer
        /// <summary>
        /// Parent keys are longs and default to 0 when they are not set or not sent.
        /// </summary>
        private long _newparentkey;
        private long _oldparentkey;
        /// <summary>
        /// Holds the keys of every item moved in one operation; it may be null when no list was
        /// assigned.
        /// </summary>
        private List<long> _movedkeys;
        private string _system;
        #endregion

        #region FEATUREREF: 1461461 - Remember item selection in the related explorer
        /// <summary>
        /// Gets or sets the NewParentKey
        /// </summary>
        [DataMember(Name = "NewParentKey")]
        public long NewParentKey
        {
            get { return _newparentkey; }
            set { _newparentkey = value; }
        }
        /// <summary>
        /// Gets or sets the OldParentKey
        /// </summary>
        [DataMember(Name = "OldParentKey")]
        public long OldParentKey
        {
            get { return _oldparentkey; }
            set { _oldparentkey = value; }
        }
        #endregion
        /// <summary>
        /// Gets or sets the keys of the Item Moved
        /// </summary>
        [DataMember(Name = "MovedKeys")]
        public List<long> MovedKeys
        {
            get { return _movedkeys; }
            set { _movedkeys = value; }
        }
        /// <summary>
        /// Gets or sets the System
        /// </summary>
        [DataMember(Name = "System")]
        public string System
        {
            get { return _system; }
            set { _system = value; }
        }
    }
}
