/*
 * Abstract, data-contract-serialized Composite used as a base type for the Vjc templatization.
 * Each of its four overrides only calls the same member on Composite, so flushing, reloading,
 * deleting and relationship updates behave exactly as in the base. Subclasses override here to add
 * Vjc-specific steps.
 */
using JaldeMex.ProcessExpert.Templatization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Composite class is the generic class that represent the composite facets.
    /// </summary>
    [DataContract(Name = "VjcComposite", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcComposite : Composite
    {
        #region Internal Methods

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }

        #endregion
    }
}
