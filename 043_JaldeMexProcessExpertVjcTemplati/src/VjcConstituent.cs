using JaldeMex.ProcessExpert.Templatization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Constituent class is the abstract class that represent the entity type for the constituents.
    /// </summary>
    [DataContract(Name = "VjcConstituent", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcConstituent : Constituent
    {
        #region Internal Methods

        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Only forwards to the base, so constituents share Constituent's flushing; owned
            // collections added later must also be flushed here.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // The base reload copies the inherited state; this type defines no extra members to
            // copy from the new value.
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            // Deletion is delegated unchanged; references owned by subclasses should be cleared
            // before this call.
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Forwards the relationship and id unchanged; this type maps no relationship of its
            // own.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }

        #endregion
    }
}
