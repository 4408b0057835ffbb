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
    /// Class ProjectDomainRoot is a contract class that reflects a model. This model represents the root Project aggregate holding all projects.
    ///</summary>
    [DataContract(Name="ProjectDomainRoot", Namespace="JaldeMex.ProcessExpert.Project")]
    public class ProjectDomainRoot : ProjectItem, IIdentifiable
    {
        #region Public Fields
        #endregion
        #region Properties

        /// Collection of Projects
        [DataMember(Name="Projects")] 
        public JaldeMex.ProcessExpert.Data.References<Project> Projects
        {
            // Reference comparison of the collection instance; replacing it with an equal list
            // still notifies.
            get => _projects; 
            set 
            {
                if (_projects != value)
                {
                    _projects = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Projects"));
                }
            }
        } 
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of ProjectDomainRoot's flushing method FlushEventsQueue in charge of clearing ProjectDomainRoot's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            base.FlushEventsQueue();
            // Projects must be non-null or this flush throws.
            this.Projects.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values of the given ProjectDomainRoot entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity ProjectDomainRoot</param>
        public override void Reload(object newValue) 
        {
            base.Reload(newValue);
            ProjectDomainRoot newProjectDomainRoot = newValue as ProjectDomainRoot;
            if (newProjectDomainRoot != null)
            {
                // Projects are merged in place with ApplyChanges; a source that is not a
                // ProjectDomainRoot only reloads the base part.
                this.Projects.ApplyChanges(newProjectDomainRoot.Projects);
            }
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            // All project references are cleared before the base delete runs.
            this.Projects.ClearReferences();
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the ProjectDomainRoot entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // No relationships of its own; every name goes to the base class.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        private JaldeMex.ProcessExpert.Data.References<Project> _projects; 
        #endregion
        #region Other code
        #endregion
    }
}
