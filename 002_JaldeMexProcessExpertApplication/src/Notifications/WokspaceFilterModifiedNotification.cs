namespace JaldeMex.ProcessExpert.Application.Notifications
{
   using System.Runtime.Serialization;
   using FoundationEssentials.ClientNotification;

   /// <summary>
   /// Notification if the linked instance filter of a workspace is modified
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Notifications")]
   public class WokspaceFilterModifiedNotification : NotificationItemBase
   {
      /// <summary>
      /// Gets or sets the workspace key.
      /// </summary>
      /// <value>The workspace key.</value>
      [DataMember]
      public long WorkspaceKey { get; set; }

      /// <summary>
      /// Gets or sets the Filter Info.
      /// </summary>
      [DataMember]
      public LinkedInstanceFilterInfo InstanceFilterInfo { get; set; }
   }
}
