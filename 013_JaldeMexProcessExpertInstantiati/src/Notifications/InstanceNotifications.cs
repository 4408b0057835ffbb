/*
 * Serializable batch of per-instance notifications tagged with a system name; the set keeps one
 * entry per instance key through InstanceNotification equality.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Instantiation.Notifications
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
  public class InstanceNotifications : NotificationItemBase
  {
    public InstanceNotifications()
    {
      // An object made with new starts with an empty set, so callers can add to it right away
      // without a null check.
      Instances = new HashSet<InstanceNotification>();
    }

    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
    [DataMember]
    public HashSet<InstanceNotification> Instances { get; set; }

    /// <summary>
    /// This property is a plain string that is serialized with the batch.
    /// </summary>
    [DataMember]
    public string System { get; set; }
  }
}
