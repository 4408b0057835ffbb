using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class ProjectFacet is a contract class that reflects a model. This model's job is to provide all aspects that a facet in a Project can have.
    ///</summary>
    [DataContract(Name="ProjectFacet", Namespace="JaldeMex.ProcessExpert.Project")]
    public class ProjectFacet : ProjectItem, IIdentifiable
    {
        #region Public Fields
        #endregion
        #region Properties
        /// <summary>
        /// Setter raises PropertyChanged only when the assigned value differs from the stored one.
        /// </summary>
        [DataMember(Name="AssignmentState")] 
        public AssignmentState AssignmentState
        {
            get => _assignmentstate; 
            set 
            {
                if (_assignmentstate != value)
                {
                    _assignmentstate = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AssignmentState"));
                }
            }
        } 

        /// Describe if the facet can be generated or not
        [DataMember(Name="GenerationState")] 
        public virtual GenerationState GenerationState
        {
            // The property is virtual, so a derived class may replace this change check and
            // notification.
            get => _generationstate; 
            set 
            {
                if (_generationstate != value)
                {
                    _generationstate = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GenerationState"));
                }
            }
        } 

        /// Describe the unique identifier of the template associated to the instance holding the facet
        [DataMember(Name="TemplateIdentifier")] 
        public string TemplateIdentifier
        {
            get => _templateidentifier; 
            set 
            {
                if (_templateidentifier != value)
                {
                    _templateidentifier = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TemplateIdentifier"));
                }
            }
        } 
        /// <summary>
        /// Stored as a long; equal assignments are silent like the other scalar members.
        /// </summary>
        [DataMember(Name="InternalOrder")] 
        public long InternalOrder
        {
            get => _internalorder; 
            set 
            {
                if (_internalorder != value)
                {
                    _internalorder = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InternalOrder"));
                }
            }
        } 

        /// Describes the unique identifier of the instance holding the facet
        [DataMember(Name="InstanceIdentifier")] 
        public string InstanceIdentifier
        {
            get => _instanceidentifier; 
            set 
            {
                if (_instanceidentifier != value)
                {
                    _instanceidentifier = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InstanceIdentifier"));
                }
            }
        } 

        /// Describes the unique identifier of the template associated to the instance holding the facet
        [DataMember(Name="InstanceTemplateIdentifier")] 
        public string InstanceTemplateIdentifier
        {
            get => _instancetemplateidentifier; 
            set 
            {
                if (_instancetemplateidentifier != value)
                {
                    _instancetemplateidentifier = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InstanceTemplateIdentifier"));
                }
            }
        } 
        [DataMember(Name="Path")] 
        public string Path
        {
            get => _path; 
            set 
            {
                if (_path != value)
                {
                    _path = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Path"));
                }
            }
        } 
        /// <summary>
        /// Virtual like GenerationState, so overrides may change how assignment notifies.
        /// </summary>
        [DataMember(Name="InstanceKey")] 
        public virtual long InstanceKey
        {
            get => _instancekey; 
            set 
            {
                if (_instancekey != value)
                {
                    _instancekey = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("InstanceKey"));
                }
            }
        } 
        /// <summary>
        /// Serialized as its own member and assigned with no notification, separate from the
        /// InstanceFacet reference below.
        /// </summary>
        [DataMember(Name="InstanceFacetk__EagerBackingProperty")] 
        public JaldeMex.ProcessExpert.Application.InstanceFacet InstanceFacetk__EagerBackingProperty
        {
            get => _instancefacetk__eagerbackingproperty; 
            set => _instancefacetk__eagerbackingproperty = value; 
        }
        
        /// <summary>
        /// Property InstanceFacet is a reference to a InstanceFacet entity
        /// </summary>
        public JaldeMex.ProcessExpert.Application.InstanceFacet InstanceFacet
        {
            // Returns null when the reference holder itself is null; otherwise the value comes
            // from the holder.
            get {return _instancefacet == null ? null : _instancefacet.Value;}
        }
        
        /// <summary>
        /// A plain list serialized alongside MappingInterfaces; it is never notified on change and
        /// Reload does not copy it.
        /// </summary>
        [DataMember(Name="MappingInterfacesk__EagerBackingProperty")] 
        public List<AssignmentInterface> MappingInterfacesk__EagerBackingProperty
        {
            get => _mappinginterfacesk__eagerbackingproperty; 
            set => _mappinginterfacesk__eagerbackingproperty = value; 
        }
        
        /// <summary>
        /// Property MappingInterfaces is a reference to an AssignmentInterface collection
        /// </summary>
        [DataMember(Name="MappingInterfaces")] 
        public JaldeMex.ProcessExpert.Data.References<AssignmentInterface> MappingInterfaces
        {
            get => _mappinginterfaces; 
            set 
            {
                // Reference comparison of the collection instance, not of its contents.
                if (_mappinginterfaces != value)
                {
                    _mappinginterfaces = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("MappingInterfaces"));
                }
            }
        }
        
        /// <summary>
        /// Property Parent is a reference to a Container entity
        /// </summary>
        public Container Parent
        {
            // Null when the reference holder is null; the Parent has no setter and changes only
            // through UpdateOneToOneRelationship.
            get {return _parent == null ? null : _parent.Value;}
        }
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of ProjectFacet's flushing method FlushEventsQueue in charge of clearing ProjectFacet's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            base.FlushEventsQueue();
            // MappingInterfaces must be non-null here or the flush throws.
            this.MappingInterfaces.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values and relationships of the given ProjectFacet entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity ProjectFacet</param>
        public override void Reload(object newValue) 
        {
            // Base state is reloaded before the relationships and values of this facet.
            base.Reload(newValue);
            ProjectFacet newProjectFacet = newValue as ProjectFacet;
            if (newProjectFacet != null)
            {
                // Reads the key of the source's reference holder directly, so a source with a null
                // InstanceFacet holder throws here.
                this.UpdateOneToOneRelationship("InstanceFacet", newProjectFacet._instancefacet.Key);
                // The interface collection is merged in place, keeping this instance's collection
                // object.
                this.MappingInterfaces.ApplyChanges(newProjectFacet.MappingInterfaces);
                this.AssignmentState = newProjectFacet.AssignmentState;
                this.GenerationState = newProjectFacet.GenerationState;
                this.TemplateIdentifier = newProjectFacet.TemplateIdentifier;
                // Same as the InstanceFacet step: the source's Parent holder must not be null.
                this.UpdateOneToOneRelationship("Parent", newProjectFacet._parent.Key);
                this.InternalOrder = newProjectFacet.InternalOrder;
                this.InstanceIdentifier = newProjectFacet.InstanceIdentifier;
                this.InstanceTemplateIdentifier = newProjectFacet.InstanceTemplateIdentifier;
                this.Path = newProjectFacet.Path;
                this.InstanceKey = newProjectFacet.InstanceKey;
                // Copied last and without notification; MappingInterfacesk__EagerBackingProperty
                // is not copied at all.
                this.InstanceFacetk__EagerBackingProperty = newProjectFacet.InstanceFacetk__EagerBackingProperty;
            }
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            // Interface references are cleared before the base delete; MappingInterfaces must not
            // be null.
            this.MappingInterfaces.ClearReferences();
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the ProjectFacet entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Names are matched ordinal and case-insensitive, so "instancefacet" and
            // "InstanceFacet" both select this branch.
            if (string.Compare(relationship, "InstanceFacet", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A notification is raised only when Update reports a change, and it carries the
                // caller's spelling of the relationship name.
                if (_instancefacet.Update(relatedObjectId))
                {
                    this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                // Handled names return here and never reach the base class.
                return;
            }
            if (string.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_parent.Update(relatedObjectId))
                {
                    this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            // Only names other than InstanceFacet and Parent fall through to the base.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        private AssignmentState _assignmentstate; 
        private GenerationState _generationstate; 
        private string _templateidentifier; 
        private long _internalorder; 
        private string _instanceidentifier; 
        private string _instancetemplateidentifier; 
        private string _path; 
        private long _instancekey; 
        private JaldeMex.ProcessExpert.Application.InstanceFacet _instancefacetk__eagerbackingproperty; 
        private List<AssignmentInterface> _mappinginterfacesk__eagerbackingproperty;
        /// <summary>
        /// The reference holder itself is serialized under the name InstanceFacet, not the exposed
        /// property.
        /// </summary>
        [DataMember(Name="InstanceFacet")]
        private JaldeMex.ProcessExpert.Data.Reference<JaldeMex.ProcessExpert.Application.InstanceFacet> _instancefacet; 
        private JaldeMex.ProcessExpert.Data.References<AssignmentInterface> _mappinginterfaces; 
        /// <summary>
        /// Parent is serialized through this holder because the public property has no setter.
        /// </summary>
        [DataMember(Name="Parent")]
        private Data.Reference<Container> _parent; 
        #endregion
        #region Other code
        #endregion
    }
}
