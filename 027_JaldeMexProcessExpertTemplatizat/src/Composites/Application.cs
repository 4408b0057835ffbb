using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Templatization.Composites
{
    /// <summary>
    /// Application object
    /// </summary>
    [DataContract(Name = "Application", Namespace = "JaldeMex.ProcessExpert.Templatization.Composites")]
    public class Application : Composite, IIdentifiable
    {
        /// <summary>
        /// Updates the cached object based on the events accumulated in its cache. 
        /// </summary>
        public override void FlushEventsQueue()
        {
            // Every override here only calls the base, so Application behaves in the cache exactly
            // like any other Composite. Its contract name is fixed by the attribute, so renaming
            // the class keeps the wire form.
            base.FlushEventsQueue();
        }

        /// <summary>
        /// Reloads the template cache with cached access point. 
        /// </summary>
        /// <param name="newValue">Cached access point.</param>
        public override void Reload(object newValue)
        {
            // The new value is passed to the base unchanged, null included.
            base.Reload(newValue);
        }
        
        /// <summary>
        /// Called before the deletion of an instance of the <see cref="Application" /> class. 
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
    }
}
