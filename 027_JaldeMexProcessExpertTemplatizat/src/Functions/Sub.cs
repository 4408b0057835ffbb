using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;


namespace JaldeMex.ProcessExpert.Templatization.Functions
{
    /// <summary>
    /// Contract name "Sub" and namespace are explicit, so renaming the class keeps the wire form.
    /// Changing either string breaks peers that still expect the old one.
    /// </summary>
    [DataContract(Name = "Sub", Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public class Sub : Function, IIdentifiable
    {

        /// <summary>
        /// Updates the cached object based on the events accumulated in its cache. 
        /// </summary>
        public override void FlushEventsQueue()
        {
            // All four overrides only call the base, so Sub behaves in the cache exactly like any
            // other Function.
            base.FlushEventsQueue();
        }
        
        /// <summary>
        /// Reloads the template cache with cached access point. 
        /// </summary>
        /// <param name="newValue">Cached access point.</param>
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }
        
        /// <summary>
        /// Called before the deletion of an instance of the <see cref="Sub" /> class. 
        /// </summary>
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// Updates one -to- one relationships based on a specified relationship.
        /// </summary>
        /// <param name="relationship">Relationship name.</param>
        /// <param name="relatedObjectId">Id of the related object to which <paramref name="relationship"/> points.</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    };
}
