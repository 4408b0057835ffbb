namespace JaldeMex.ProcessExpert.Application.Notifications
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;
   using FoundationEssentials.ClientNotification;

   /// <summary>
   /// Notification if an item is moved.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Notifications")]
   public class MoveItemNotification : NotificationItemBase
   {
      /// <summary>
      /// Gets or sets the target parent key.
      /// </summary>
      /// <value>The target parent key.</value>
      [DataMember]
      public long TargetFolderKey { get; set; }

      /// <summary>
      /// Gets or sets the moved Item keys
      /// key -> source key
      /// value -> destination key
      /// Hierarchical Folder will have more than one item moved.
      /// All other entity will have only one item to be moved.
      /// </summary>
      /// <value>The moved item keys.</value>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
      [DataMember]
      public Dictionary<long, long> MovedItems { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether a folder is moved or all other entity
      /// </summary>
      /// <value><c>true</c>folder is moved; otherwise, <c>false</c> for all other entity.</value>
      [DataMember]
      public bool FolderMove { get; set; }
   }
}
