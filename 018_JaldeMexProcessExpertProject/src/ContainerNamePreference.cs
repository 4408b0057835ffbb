using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class ContainerNamePreference is a contract class that reflects a model. This model's job is to handle the naming preference in a container.
    ///</summary>
    [DataContract(Name="ContainerNamePreference", Namespace="JaldeMex.ProcessExpert.Project")]
    public class ContainerNamePreference : JaldeMex.ProcessExpert.Data.Entity
    {
        #region Public Fields
        #endregion
        #region Properties

        /// Name/Identifier preference of a container
        [DataMember(Name="Identifier")] 
        public string Identifier
        {
            get => _identifier; 
            set 
            {
                if (_identifier != value)
                {
                    _identifier = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
                }
            }
        } 

        /// Description preference of a container
        [DataMember(Name="Description")] 
        public string Description
        {
            get => _description; 
            set 
            {
                if (_description != value)
                {
                    _description = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Description"));
                }
            }
        } 

        /// Describes whether the preference is selected or not in the ui
        [DataMember(Name="IsSelected")] 
        public bool IsSelected
        {
            get => _isselected; 
            set 
            {
                if (_isselected != value)
                {
                    _isselected = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));
                }
            }
        } 

        /// Describes whether the preference is enable or not when advanced editing mode is set
        [DataMember(Name="IsExpressionEnabled")] 
        public bool IsExpressionEnabled
        {
            get => _isexpressionenabled; 
            set 
            {
                if (_isexpressionenabled != value)
                {
                    _isexpressionenabled = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsExpressionEnabled"));
                }
            }
        } 

        /// Expression in form of custom naming expression
        [DataMember(Name="SavedExpression")] 
        public string SavedExpression
        {
            get => _savedexpression; 
            set 
            {
                if (_savedexpression != value)
                {
                    _savedexpression = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SavedExpression"));
                }
            }
        } 
        [DataMember(Name="Tokens")] 
        public JaldeMex.ProcessExpert.Data.References<Token> Tokens
        {
            get => _tokens; 
            set 
            {
                // Reference comparison: assigning a different collection instance with the same
                // contents still raises a notification.
                if (_tokens != value)
                {
                    _tokens = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Tokens"));
                }
            }
        } 
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of ContainerNamePreference's flushing method FlushEventsQueue in charge of clearing ContainerNamePreference's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            base.FlushEventsQueue();
            // Tokens is dereferenced without a null check, so it must be set before flushing or
            // this throws.
            this.Tokens.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values of the given ContainerNamePreference entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity ContainerNamePreference</param>
        public override void Reload(object newValue) 
        {
            base.Reload(newValue);
            ContainerNamePreference newContainerNamePreference = newValue as ContainerNamePreference;
            if (newContainerNamePreference != null)
            {
                // Scalar fields are copied through setters, so each differing value raises its own
                // notification.
                this.Identifier = newContainerNamePreference.Identifier;
                this.Description = newContainerNamePreference.Description;
                this.IsSelected = newContainerNamePreference.IsSelected;
                this.IsExpressionEnabled = newContainerNamePreference.IsExpressionEnabled;
                // The token collection is merged in place with ApplyChanges rather than replaced,
                // so the Tokens instance keeps its identity and listeners attached to it.
                this.Tokens.ApplyChanges(newContainerNamePreference.Tokens);
                // Assigned after the tokens, so a listener on SavedExpression sees the already
                // merged token list.
                this.SavedExpression = newContainerNamePreference.SavedExpression;
            }
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            // Token references are cleared before the base delete runs; Tokens must not be null
            // here.
            this.Tokens.ClearReferences();
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the ContainerNamePreference entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // No relationships of its own; all names are forwarded to the base class.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        private string _identifier; 
        private string _description; 
        private bool _isselected; 
        private bool _isexpressionenabled; 
        private string _savedexpression; 
        private JaldeMex.ProcessExpert.Data.References<Token> _tokens; 
        #endregion
        #region Other code
        #endregion
    }
}
