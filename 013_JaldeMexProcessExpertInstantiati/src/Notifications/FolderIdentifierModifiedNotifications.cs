/*
 * Serializable notification that groups per-instance folder identifier notifications under the key
 * of their folder.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Instantiation.Notifications
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
  public class FolderIdentifierModifiedNotifications : NotificationItemBase
  {
    /// <summary>
    /// No constructor creates this set, so it is null until assigned; the element type does not
    /// override Equals, so the set drops only repeated references, not repeated keys.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
    [DataMember]
    public HashSet<FolderIdentifierModifiedNotification> Instances { get; set; }

    [DataMember]
    public long FolderKey { get; set; }
  }
}
