/*
 * A NotificationItemBase subtype that adds a single long, ParameterParentKey, serialized under
 * that name.
 */
namespace JaldeMex.ProcessExpert.Application.Notifications
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Notifications", Name="ParameterModifiedNotification")]
    public class ParameterModifiedNotification : NotificationItemBase
    {
        #region Attributes
        /// <summary>
        /// A plain long, so an unset key reads as 0 and can't be told apart from an explicit 0.
        /// </summary>
        private long _parameterparentkey;
        #endregion
    
        #region Properties
            [DataMember(Name="ParameterParentKey")]
        public long ParameterParentKey
        {
            get { return this._parameterparentkey; }
            set { this._parameterparentkey = value; }
        }
        #endregion
    }
}
