/*
 * Carries the data shown to a user for one node of a tree: each NodeItem holds plain values plus a
 * list of child NodeItem objects, so a whole tree travels as one serialized object graph. Every
 * property just reads or writes its private field with no checks, events or derived values, so any
 * consistency between members is up to the code that fills them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class NodeItem is a contract class that reflects a model. This model's job is to provide informatio that should be presented to user
    ///</summary>
    [DataContract(Name="NodeItem", Namespace="JaldeMex.ProcessExpert.Project")]
    public class NodeItem 
    {
        #region Public Fields
        #endregion
        #region Properties
        /// <summary>
        /// Each DataMember Name fixes the serialized name independently of the property name, so
        /// changing one of these strings makes this type unable to read data written with the old
        /// name.
        /// </summary>
        [DataMember(Name="Identifier")] 
        public string Identifier
        {
            get => _identifier; 
            set => _identifier = value; 
        } 
        [DataMember(Name="Description")] 
        public string Description
        {
            get => _description; 
            set => _description = value; 
        } 
        /// <summary>
        /// Stored as a short, so only values from -32768 to 32767 fit.
        /// </summary>
        [DataMember(Name="TypeId")] 
        public short TypeId
        {
            get => _typeid; 
            set => _typeid = value; 
        } 
        [DataMember(Name="Validity")] 
        public Validity Validity
        {
            get => _validity; 
            set => _validity = value; 
        } 
        [DataMember(Name="ProjectCategory")] 
        public ProjectType ProjectCategory
        {
            get => _projectcategory; 
            set => _projectcategory = value; 
        } 
        [DataMember(Name="Comment")] 
        public string Comment
        {
            get => _comment; 
            set => _comment = value; 
        } 
        [DataMember(Name="IsSelected")] 
        public bool IsSelected
        {
            get => _isselected; 
            set => _isselected = value; 
        } 

        /// This field denotes if the node is enable for selection
        [DataMember(Name="IsSelectionEnable")] 
        public bool IsSelectionEnable
        {
            get => _isselectionenable; 
            set => _isselectionenable = value; 
        } 

        /// This field denotes if the node should be visible for selection
        [DataMember(Name="IsSelectionVisible")] 
        public bool IsSelectionVisible
        {
            get => _isselectionvisible; 
            set => _isselectionvisible = value; 
        } 
        /// <summary>
        /// A Guid field starts as Guid.Empty until a value is set; nothing here generates or checks
        /// uniqueness.
        /// </summary>
        [DataMember(Name="UniqueId")] 
        public Guid UniqueId
        {
            get => _uniqueid; 
            set => _uniqueid = value; 
        } 
        /// <summary>
        /// The setter keeps the given list itself rather than a copy, so later changes to that list
        /// show through this node; nothing here prevents a node from appearing in its own subtree,
        /// and a serializer walking such a cycle would not end.
        /// </summary>
        [DataMember(Name="Children")] 
        public List<NodeItem> Children
        {
            get => _children; 
            set => _children = value; 
        } 
        /// <summary>
        /// Holds bare Guid values; nothing in this type checks that they match the UniqueId of any
        /// node.
        /// </summary>
        [DataMember(Name="DependencyItems")] 
        public List<Guid> DependencyItems
        {
            get => _dependencyitems; 
            set => _dependencyitems = value; 
        } 
        [DataMember(Name="ProjectConflicts")] 
        public List<ProjectConflict> ProjectConflicts
        {
            get => _projectconflicts; 
            set => _projectconflicts = value; 
        } 
        [DataMember(Name="PageTemplateConflicts")] 
        public List<PageTemplateConflict> PageTemplateConflicts
        {
            get => _pagetemplateconflicts; 
            set => _pagetemplateconflicts = value; 
        } 
        [DataMember(Name="InvalidContainers")] 
        public List<string> InvalidContainers
        {
            get => _invalidcontainers; 
            set => _invalidcontainers = value; 
        } 
        /// <summary>
        /// This flag and NumberOfContainersThatExists are stored separately, so a flag of false
        /// with a nonzero count is possible unless the caller keeps them in line.
        /// </summary>
        [DataMember(Name="ContainerExistsForPartialImport")] 
        public bool ContainerExistsForPartialImport
        {
            get => _containerexistsforpartialimport; 
            set => _containerexistsforpartialimport = value; 
        } 
        [DataMember(Name="NumberOfContainersThatExists")] 
        public long NumberOfContainersThatExists
        {
            get => _numberofcontainersthatexists; 
            set => _numberofcontainersthatexists = value; 
        } 
        [DataMember(Name="IsPasswordProtected")] 
        public bool IsPasswordProtected
        {
            get => _ispasswordprotected; 
            set => _ispasswordprotected = value; 
        } 
        /// <summary>
        /// No link to the other members is kept here, so a message may be set while every flag is
        /// false.
        /// </summary>
        [DataMember(Name="WarningMessage")] 
        public string WarningMessage
        {
            get => _warningmessage; 
            set => _warningmessage = value; 
        } 
        [DataMember(Name="IsCommunicationItem")] 
        public bool IsCommunicationItem
        {
            get => _iscommunicationitem; 
            set => _iscommunicationitem = value; 
        } 
        #endregion
		
        #region Public Methods
        #endregion
		
        #region Private Fields
        private string _identifier; 
        private string _description; 
        private short _typeid; 
        private Validity _validity; 
        private ProjectType _projectcategory; 
        private string _comment; 
        private bool _isselected; 
        private bool _isselectionenable; 
        private bool _isselectionvisible; 
        private Guid _uniqueid; 
        /// <summary>
        /// All list fields start as null and stay null until assigned, so readers of Children and
        /// the other lists must handle null as well as empty.
        /// </summary>
        private List<NodeItem> _children; 
        private List<Guid> _dependencyitems; 
        private List<ProjectConflict> _projectconflicts; 
        private List<PageTemplateConflict> _pagetemplateconflicts; 
        private List<string> _invalidcontainers; 
        private bool _containerexistsforpartialimport; 
        private long _numberofcontainersthatexists; 
        private bool _ispasswordprotected; 
        private string _warningmessage; 
        private bool _iscommunicationitem; 
        #endregion
        #region Other code
        #endregion
    }
}
