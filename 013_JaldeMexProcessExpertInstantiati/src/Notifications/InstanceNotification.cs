/*
 * Serializable notification for a single instance. Its equality and hash code depend only on
 * InstanceKey, so a HashSet keeps one entry per key.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Instantiation.Notifications
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
  public class InstanceNotification : NotificationItemBase
  {
    /// <summary>
    /// Assumes other is non-null; the public Equals overload checks for null before calling this
    /// one.
    /// </summary>
    protected bool Equals(InstanceNotification other)
    {
      return InstanceKey == other.InstanceKey;
    }

    public override int GetHashCode()
    {
      return InstanceKey.GetHashCode();
    }

    [DataMember]
    public long InstanceKey { get; set; }

    /// <summary>
    /// Null or any object that is not an InstanceNotification compares unequal; subclass objects
    /// are compared by key.
    /// </summary>
    public override bool Equals(object obj)
    {
      var notification = obj as InstanceNotification;
      if (notification == null)
      {
        return false;
      }

      return Equals(notification);
    }
  }
}
