namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Vjc.Tools;

    /// <summary>
    /// Updated and deleted objects of a page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PageUpdateInfo
    {
        /// <summary>
        /// Gets or sets PageName
        /// </summary>
        [DataMember]
        public string? PageName { get; set; }

        /// <summary>
        /// Gets the UpdateObjects list.
        /// </summary>
        [DataMember]
        public IList<short>? UpdateObjects { get; set; }

        /// <summary>
        /// Gets the DeleteObjects list.
        /// </summary>
        [DataMember]
        public IList<short>? DeleteObjects { get; set; }

        /// <summary>
        /// Adds the updated animations numbers.
        /// </summary>
        /// <param name="updateObjects">The animation numbers.</param>
        public void AddUpdateObject(IList<short> updateObjects)
        {
            // This replaces any earlier list rather than appending, despite the name.
            UpdateObjects = updateObjects;
        }

        /// <summary>
        /// Adds the deleted animations numbers.
        /// </summary>
        /// <param name="deletedObjects">The deleted animation numbers.</param>
        public void AddDeletedObject(IList<short> deletedObjects)
        {
            // As with updates, a later call overwrites the deleted list instead of merging.
            DeleteObjects = deletedObjects;
        }
    }
}
