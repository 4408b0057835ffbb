using System;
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
    /// Class AssignmentInterface is a contract class that reflects a model. This model describes an interface that can be assigned to a facet.
    ///</summary>
    [DataContract(Name="AssignmentInterface", Namespace="JaldeMex.ProcessExpert.Project")]
    public class AssignmentInterface : AssignmentMember, IIdentifiable
    {
        #region Public Fields
        #endregion
        #region Properties

        /// The name of the assignment interface
        [DataMember(Name="Alias")] 
        public string Alias
        {
            // Serialized under the member name Alias, so renaming the property keeps the wire
            // format as long as the DataMember name stays.
            get => _alias; 
            set 
            {
                // The setter compares before assigning, so writing the same value raises no
                // PropertyChanged notification; string comparison here is by value.
                if (_alias != value)
                {
                    _alias = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Alias"));
                }
            }
        } 

        /// The flag that designates that the interface is enabled
        [DataMember(Name="IsEnabled")] 
        public bool IsEnabled
        {
            get => _isenabled; 
            set 
            {
                if (_isenabled != value)
                {
                    _isenabled = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
                }
            }
        } 

        /// The type of the role associated to the interface
        [DataMember(Name="Role")] 
        public RoleType Role
        {
            get => _role; 
            set 
            {
                if (_role != value)
                {
                    _role = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Role"));
                }
            }
        } 

        /// The role interface associated to the interface
        [DataMember(Name="RoleIdentifier")] 
        public string RoleIdentifier
        {
            get => _roleidentifier; 
            set 
            {
                if (_roleidentifier != value)
                {
                    _roleidentifier = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("RoleIdentifier"));
                }
            }
        } 

        /// Define the template the interface is mapped to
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

        /// The version of the template the interface is based on
        [DataMember(Name="TemplateVersion")] 
        public string TemplateVersion
        {
            get => _templateversion; 
            set 
            {
                if (_templateversion != value)
                {
                    _templateversion = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TemplateVersion"));
                }
            }
        } 

        /// The type of the assignment interface
        [DataMember(Name="Type")] 
        public InterfaceType Type
        {
            get => _type; 
            set 
            {
                if (_type != value)
                {
                    _type = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        } 
        /// <summary>
        /// This value is serialized as its own member and set without raising PropertyChanged, so
        /// changes to it are never reported to listeners.
        /// </summary>
        [DataMember(Name="Typek__EagerBackingProperty")] 
        public InterfaceType Typek__EagerBackingProperty
        {
            get => _typek__eagerbackingproperty; 
            // Plain assignment with no equality check or notification, unlike every other property
            // of this class.
            set => _typek__eagerbackingproperty = value; 
        } 
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of AssignmentInterface's flushing method FlushEventsQueue in charge of clearing AssignmentInterface's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            base.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values of the given AssignmentInterface entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity AssignmentInterface</param>
        public override void Reload(object newValue) 
        {
            // The base values are copied first, so this class's setters run after the inherited
            // state is already in place.
            base.Reload(newValue);
            // A null or differently typed argument leaves this instance's own fields untouched;
            // only the base part is reloaded then.
            AssignmentInterface newAssignmentInterface = newValue as AssignmentInterface;
            if (newAssignmentInterface != null)
            {
                // Each assignment goes through the setter, so Reload raises one notification per
                // field that actually differs and none for equal ones.
                this.Alias = newAssignmentInterface.Alias;
                this.IsEnabled = newAssignmentInterface.IsEnabled;
                this.Role = newAssignmentInterface.Role;
                this.RoleIdentifier = newAssignmentInterface.RoleIdentifier;
                this.TemplateIdentifier = newAssignmentInterface.TemplateIdentifier;
                this.TemplateVersion = newAssignmentInterface.TemplateVersion;
                this.Type = newAssignmentInterface.Type;
                // Copied directly like the other fields, but this assignment never raises a
                // notification.
                this.Typek__EagerBackingProperty = newAssignmentInterface.Typek__EagerBackingProperty;
            }
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the AssignmentInterface entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // No relationships of its own are handled here; every name is passed straight to the
            // base class.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        private string _alias; 
        private bool _isenabled; 
        private RoleType _role; 
        private string _roleidentifier; 
        private string _templateidentifier; 
        private string _templateversion; 
        private InterfaceType _type; 
        private InterfaceType _typek__eagerbackingproperty; 
        #endregion
        #region Other code
        #endregion
    }
}
