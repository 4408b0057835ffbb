namespace JaldeMex.ProcessExpert.Application.Notifications
{
   using System.Runtime.Serialization;
   using FoundationEssentials.ClientNotification;

   /// <summary>
   /// Notification if parameter is modified
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Notifications")]
   public class ParameterModifiedNotification : NotificationItemBase
   {
      /// <summary>
      /// Gets or sets the key for parameter's direct parent
      /// Its either instance or method instance
      /// </summary>
      /// <value>The parameter parent key.</value>
      [DataMember]
      public long ParameterParentKey { get; set; }
   }
}
