/*
 * Serializable notification carrying the key of one instance affected by a folder identifier
 * change; FolderIdentifierModifiedNotifications groups these.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Instantiation.Notifications
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
  public class FolderIdentifierModifiedNotification : NotificationItemBase
  {
    [DataMember]
    public long InstanceKey { get; set; }
  }
}
