using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// This class defines a node item which has to be displayed on the import tree
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class NodeItem
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type identifier.
        /// </summary>
        /// <value>
        /// The type identifier.
        /// </value>
        [DataMember]
        public short TypeId { get; set; }

        /// <summary>
        /// Gets or sets the validity.
        /// </summary>
        /// <value>
        /// The validity.
        /// </value>
        [DataMember]
        public Validity Validity { get; set; }

        /// <summary>
        /// Gets or sets the project category.
        /// </summary>
        /// <value>
        /// The project category.
        /// </value>
        [DataMember]
        public ProjectType ProjectCategory { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selection enable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selection enable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSelectionEnable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selection visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selection visible; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSelectionVisible { get; set; }

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        [DataMember]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<NodeItem> Children { get; set; }

        /// <summary>
        /// Gets or sets the dependency items.
        /// </summary>
        /// <value>
        /// The dependency items.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<Guid> DependencyItems { get; set; }

        /// <summary>
        /// Gets or sets the conflict data list.
        /// </summary>
        /// <value>
        /// The conflict data list.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<ProjectConflict> ProjectConflicts { get; set; }

        /// <summary>
        /// Gets or sets the page template conflict data list.
        /// </summary>
        /// <value>
        /// The conflict data list.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<PageTemplateConflict> PageTemplateConflicts { get; set; }


        /// <summary>
        /// List of invalid containers in project to be exported.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<string> InvalidContainers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [container exists for partial import].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [container exists for partial import]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ContainerExistsForPartialImport { get; set; }

        /// <summary>
        /// Gets or sets the containers that exists.
        /// </summary>
        /// <value>
        /// The containers that exists.
        /// </value>
        [DataMember]
        public long NumberOfContainersThatExists { get; set; }
        /// <summary>
        /// This flag and SelectionChangesByUser have no DataMember attribute, so they are lost when
        /// a node is serialized.
        /// </summary>
        public bool FullImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether selection is set by the user.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selection is set by user; otherwise, <c>false</c>.
        /// </value>
        public bool SelectionChangesByUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [project is password protected].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [project is password protected]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsPasswordProtected { get; set; }

        /// <summary>
        /// Defaults to an empty string, and Comment does too, so neither is null on a new node.
        /// </summary>
        [DataMember]
        public string WarningMessage { get; set; }

        [DataMember]
        public bool IsCommunicationItem { get; set; }

        #region [Constructors]
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeItem"/> class.
        /// </summary>
        public NodeItem()
        {
            // Every collection starts out empty and non-null, so callers can add items without
            // checking for null.
            Children = new List<NodeItem>();
            DependencyItems = new List<Guid>();
            ProjectConflicts = new List<ProjectConflict>();
            PageTemplateConflicts = new List<PageTemplateConflict>();
            InvalidContainers = new List<string>();
            // A new node starts selected, selectable, visible and Valid, with ControlProject as
            // its category. Builders clear these flags where needed.
            IsSelected = true;
            IsSelectionEnable = true;
            IsSelectionVisible = true;
            Validity = Validity.Valid;
            // A fresh Guid is assigned to each node. Other nodes refer to it through
            // DependencyItems, and a deserialized node keeps the Guid that was serialized.
            UniqueId = Guid.NewGuid();
            ProjectCategory = ProjectType.ControlProject;
            Comment = string.Empty;
            IsPasswordProtected = false;
            WarningMessage = string.Empty;
            IsCommunicationItem = false;
        }

        /// <summary>
        /// Only the identifier and description are copied. Every other member keeps the default set
        /// by the parameterless constructor.
        /// </summary>
        public NodeItem(ProjectItem projectItem)
            : this()
        {
            Identifier = projectItem.Identifier;
            Description = projectItem.Description;
        }

        public NodeItem(ProjectItemRecord projectItemRecord)
            : this()
        {
            Identifier = projectItemRecord.Identifier;
            Description = projectItemRecord.Description;
        }
        #endregion

        public void AddChild(NodeItem nodeItem)
        {
            Children.Add(nodeItem);
        }

        /// <summary>
        /// Sets this node's Validity from the given items. It is Invalid if all of them are
        /// Invalid, Valid if all are Valid, and PartialValid otherwise. An empty list satisfies the
        /// first All test, so it yields Invalid. For example, items that are {Valid, Invalid} yield
        /// PartialValid.
        /// </summary>
        public void Validate(IList<NodeItem> items)
        {
            bool AreAllChildrenValid = items.All(s => s.Validity == Validity.Valid);

            if (items.All(s => s.Validity == Validity.Invalid))
            {
                Validity = Validity.Invalid;
                return;
            }

            if (AreAllChildrenValid)
            {
                Validity = Validity.Valid;
                return;
            }

            Validity = Validity.PartialValid;
        }

        /// <summary>
        /// This only ever sets the flag to true. Once a deselected child has been seen, selecting
        /// it again does not reset the flag.
        /// </summary>
        public void CheckIfUserHasDoneChildSelectionChanges(NodeItem childNodeItem)
        {
            if (childNodeItem != null && !childNodeItem.IsSelected)
            {
                SelectionChangesByUser = true;
            }
        }
    }
}
