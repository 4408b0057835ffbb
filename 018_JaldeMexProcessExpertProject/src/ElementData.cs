using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class ElementData is a contract class that reflects a model. This model represents the element identifier and custom data.
    ///</summary>
    [DataContract(Name="ElementData", Namespace="JaldeMex.ProcessExpert.Project", IsReference=true)]
    public class ElementData : JaldeMex.ProcessExpert.Data.Entity
    {
        #region Public Fields
        #endregion
        #region Properties
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of ElementData's flushing method FlushEventsQueue in charge of clearing ElementData's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            // ElementData adds no members, so every method here only defers to the base entity.
            base.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values of the given ElementData entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity ElementData</param>
        public override void Reload(object newValue) 
        {
            // No fields of its own to copy; the reload is entirely the base behavior.
            base.Reload(newValue);
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            // Nothing of its own to release before the base delete.
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the ElementData entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // All relationship names are handled by the base class.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        #endregion
        #region Other code
        #endregion
    }
}
