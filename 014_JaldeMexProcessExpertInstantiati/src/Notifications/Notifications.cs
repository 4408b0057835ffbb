namespace JaldeMex.ProcessExpert.Instantiation.Notifications
{
    /// <summary>
    /// Defines the FolderIdentifierModifiedNotification class.
    /// 
    /// This notification was added to improve performance and ensure consistency with the Rename of Folders and/or Attributes of
    /// Folders in the client
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "FolderIdentifierModifiedNotification", Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
    public class FolderIdentifierModifiedNotification : JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase
    {
        /// <summary>
        /// Serialized under the name "InstanceKey"; the client reads this name, so renaming the
        /// property is safe but changing the Name value breaks existing clients.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "InstanceKey")]
        public long InstanceKey { get; set; }
    }

    /// <summary>
    /// Defines the FolderIdentifierModifiedNotifications class.
    /// 
    /// This notification was added to improve performance and ensure consistency with the Rename of Folders and/or Attributes of
    /// Folders in the client
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "FolderIdentifierModifiedNotifications", Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
    public class FolderIdentifierModifiedNotifications : JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase
    {
        /// <summary>
        /// Because this is a HashSet, items are deduplicated by the element type's equality; with
        /// no Equals override shown, two notifications for the same key stay distinct entries.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Instances")]
        public System.Collections.Generic.HashSet<FolderIdentifierModifiedNotification> Instances { get; set; }

        /// <summary>
        /// The folder whose identifier changed; the instances in the set above are reported against
        /// this one key.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FolderKey")]
        public long FolderKey { get; set; }
    }

    /// <summary>
    /// Defines the InstanceNotification class.
    /// 
    /// This notification is used to determin the type of notification that needs to be sent to the client when an instance is modified
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "InstanceNotification", Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
    public class InstanceNotification : JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase
    {
        /// <summary>
        /// Key of the modified instance; the wire name must stay "InstanceKey" for clients to read
        /// it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "InstanceKey")]
        public long InstanceKey { get; set; }
    }

    /// <summary>
    /// Defines the InstanceNotifications class.
    /// 
    /// This notification is used to determin the type of notification that needs to be sent to the client when an instance is modified
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "InstanceNotifications", Namespace = "JaldeMex.ProcessExpert.Instantiation.Notifications")]
    public class InstanceNotifications : JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase
    {
        /// <summary>
        /// Set semantics rely on reference equality here as well, so duplicates of one instance key
        /// can still appear.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Instances")]
        public global::System.Collections.Generic.HashSet<InstanceNotification> Instances { get; set; }

        /// <summary>
        /// The data member is named "System", which shadows the System namespace inside this class;
        /// that is why the attributes in this class are written with the global:: prefix.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "System")]
        public string System { get; set; }
    }
}
