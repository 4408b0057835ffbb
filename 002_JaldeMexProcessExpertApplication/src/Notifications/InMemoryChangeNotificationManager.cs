namespace JaldeMex.ProcessExpert.Application.Notifications
{
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;
   using JaldeMex.ProcessExpert.Core;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.FoundationEssentials;
   using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
   using JaldeMex.ProcessExpert.FoundationEssentials.Services;

   /// <summary>
   /// Represents a pending property change notification of an in memory long edition.
   /// </summary>
   public class PropertyChangeNotificationItem
   {
      /// <summary>
      /// Gets or sets the in memory long edition id.
      /// </summary>
      /// <value>The in memory long edition id.</value>
      public Guid InMemoryLongEditionId { get; set; }

      /// <summary>
      /// Gets or sets the old value.
      /// </summary>
      /// <value>The old value.</value>
      public string OldValue { get; set; }

      /// <summary>
      /// Gets or sets the new value.
      /// </summary>
      /// <value>The new value.</value>
      public string NewValue { get; set; }

      /// <summary>
      /// Gets or sets the attribute.
      /// </summary>
      /// <value>The attribute.</value>
      public string Attribute { get; set; }

      /// <summary>
      /// Gets or sets the identifier.
      /// </summary>
      /// <value>The identifier.</value>
      public string Identifier { get; set; }

      /// <summary>
      /// Gets or sets the full path.
      /// </summary>
      /// <value>The full path.</value>
      public string FullPath { get; set; }
   }

   /// <summary>
   /// This is a singleton class to manage the In Memory Change Notification. This class provides
   /// Thread Save methods to manage the In Memory Change Notification
   /// </summary>
   public sealed class InMemoryChangeNotificationManager
   {
      #region Fields
      /// <summary>
      /// In Memory Change Notification List
      /// </summary>
      private static readonly List<PropertyChangeNotificationItem> PropertyChangeNotificationItemList = new List<PropertyChangeNotificationItem>();

      /// <summary>
      /// The singleton instance 
      /// </summary>
      private static readonly Lazy<InMemoryChangeNotificationManager> InMemoryChangeNotificationManagerInstance = new Lazy<InMemoryChangeNotificationManager>(() => new InMemoryChangeNotificationManager());

      /// <summary>
      /// Prevents a default instance of the <see cref="InMemoryChangeNotificationManager"/> class from being created. 
      /// </summary>
      private InMemoryChangeNotificationManager()
      {
      }
      #endregion

      #region Singleton Accessors
      /// <summary>
      /// Gets the instance.
      /// </summary>
      /// <value>The instance.</value>
      public static InMemoryChangeNotificationManager Instance
      {
         // Singleton accessor
         get { return InMemoryChangeNotificationManagerInstance.Value; }
      }
      #endregion

      #region Manage In Memory Change Notification
      /// <summary>
      /// Adds the notification messages.
      /// </summary>
      /// <param name="oldValue">Old Value of the attribute.</param>
      /// <param name="newValue">New Value of the attribute.</param>
      /// <param name="attribute">The attribute.</param>
      /// <param name="identifier">The identifier for instance, method or sub method.</param>
      ///  <param name="fullPath">The full path for the instance or method.</param>
      public static void EnqueueNotificationMessages(string oldValue, string newValue, string attribute, string identifier, string fullPath)
      {
         // Every access to the shared static list happens under this lock, because calls can come
         // from several threads.
         lock (PropertyChangeNotificationItemList)
         {
            bool addPropertyNotification = true;
            PropertyChangeNotificationItem removePropertyChangeNotificationItem = null;

            foreach (var propertyChangeNotificationItem in PropertyChangeNotificationItemList)
            {
               // Matching is by attribute name, identifier and current long edition; only the first
               // match is touched.
               if (propertyChangeNotificationItem.Attribute == attribute && propertyChangeNotificationItem.Identifier == identifier && propertyChangeNotificationItem.InMemoryLongEditionId == SvcExecutionContext.Current.Info.InvocationInfo.InMemoryLongEditionId)
               {
                  // A change back to the recorded original cancels out, so the pending item is
                  // dropped. Example: A to B then B to A leaves nothing.
                  if (propertyChangeNotificationItem.OldValue == newValue)
                  {
                     removePropertyChangeNotificationItem = propertyChangeNotificationItem;
                  }
                  else
                  {
                     // Otherwise the first old value is kept and only the new value advances, so A
                     // to B then B to C reports A to C.
                     propertyChangeNotificationItem.NewValue = newValue;
                  }

                  addPropertyNotification = false;
                  break;
               }
            }

            if (removePropertyChangeNotificationItem != null)
            {
               // Removal happens after the loop, because the list cannot be changed while it is
               // being enumerated.
               PropertyChangeNotificationItemList.Remove(removePropertyChangeNotificationItem);
            }

            if (addPropertyNotification)
            {
               // Tagged with the current long edition, so the completion handler picks out only
               // its own items.
               PropertyChangeNotificationItemList.Add(new PropertyChangeNotificationItem { InMemoryLongEditionId = SvcExecutionContext.Current.Info.InvocationInfo.InMemoryLongEditionId, OldValue = oldValue, NewValue = newValue, Attribute = attribute, Identifier = identifier, FullPath = fullPath }); 
            }
         }
      }

      /// <summary>
      /// Dequeues the notification messages.
      /// </summary>
      [Subscribe(Source = typeof(object), Message = typeof(ServiceExecutionCompletionNotification))]
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "source not required but added becaue of structure of event subscriber")]
      public static void HandleInMemoryLongEditionCompletion(object source, ServiceExecutionCompletionNotification notification)
      {
         // Get the PropertyChange Notifications for this InMemoryLongEdition
         List<PropertyChangeNotificationItem> propertyChangeNotificationItemListForService;

         lock (PropertyChangeNotificationItemList)
         {
            // A copy is taken under the lock so that sending later runs without holding it.
            propertyChangeNotificationItemListForService = PropertyChangeNotificationItemList.Where(propertyChangeNotificationItem => propertyChangeNotificationItem.InMemoryLongEditionId == notification.InMemoryLongEditionId).ToList();
         }

         if (propertyChangeNotificationItemListForService.Any())
         {
            // Only raise notification if the Service Execution is successful.
            if (notification.TransactionStatus == TransactionStatus.Success)
            {
               // Send Name Change Notification
               string actionText = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Instance");
               // A single summary notification uses the first item's path for the whole batch.
               NotificationHelper.SendNotification(
                  "Update",
                  propertyChangeNotificationItemListForService[0].FullPath,
                  actionText,
                  "Instance",
                  false);

               // Send Property Bag change notification
               SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
               foreach (var propertyChangeNotificationItem in propertyChangeNotificationItemListForService)
               {
                  NotificationHelper.SendPropertyChangeNotificationWithAttribute(
                     new ActionData
                  {
                     Attribute = propertyChangeNotificationItem.Attribute,
                     Entity = propertyChangeNotificationItem.FullPath,
                     EntityType = "Instance",
                     OldValue = propertyChangeNotificationItem.OldValue,
                     NewValue = propertyChangeNotificationItem.NewValue
                  },
                  propertyChangeNotificationItem.Identifier);
               }

               // Queuing is turned off before Success so that the completion record goes out at
               // once.
               SvcExecutionContext.Current.AuditProvider.QueueNotifications = false;
               SvcExecutionContext.Current.AuditProvider.Success("Completed");
            }

            // Remove the processed Property Change Notifications
            lock (PropertyChangeNotificationItemList)
            {
               // Items are removed whether or not the transaction succeeded, so failed editions
               // leave nothing behind.
               foreach (var propertyChangeNotificationItem in propertyChangeNotificationItemListForService)
               {
                  PropertyChangeNotificationItemList.Remove(propertyChangeNotificationItem);
               }
            }
         }
      }
      #endregion
   }
}
