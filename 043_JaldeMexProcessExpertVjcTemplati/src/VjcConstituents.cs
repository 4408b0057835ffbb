/*
 * Declares data-contract constituent types for the Vjc templatization, all derived from
 * VjcConstituent. It includes one abstract Alarm level, which Advanced extends here and Digital
 * extends in the facet file. None of these types adds fields, so each override of
 * FlushEventsQueue, Reload, OnDelete and UpdateOneToOneRelationship just forwards to its base. A
 * call on Advanced therefore runs through Alarm and VjcConstituent down to Constituent. Each
 * DataContract Name fixes the serialized type name, so the class name can change without altering
 * serialized data, but editing a Name value does alter it.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    #region Alarm

    /// <summary>
    /// Represents the <see cref="Alarm"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Alarm", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class Alarm : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Alarm has no fields of its own, so there is nothing for it to flush beyond what the
            // base keeps.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // Alarm has nothing of its own to copy from newValue. All copying happens in the base
            // chain, and this override does not check newValue's type.
            base.Reload(newValue);
        }

        /// <inheritdoc />
        public override void OnDelete()
        {
            // Deletion cleanup is left entirely to the base, because Alarm holds no references to
            // release.
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // The relationship name and the related id pass through unchanged, so their meaning
            // and validation are defined by the base.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region Advanced

    /// <summary>
    /// Represents the <see cref="Advanced"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "Advanced", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Advanced : Alarm
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Advanced forwards to Alarm, which forwards to VjcConstituent, so a flush here walks
            // the whole chain without extra steps.
            base.FlushEventsQueue();
        }

        /// <inheritdoc />
        public override void Reload(object newValue)
        {
            // Reload copies nothing Advanced-specific because the class declares no fields. A
            // subclass that adds data would copy it after this call, as GenieParameter does.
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
    }

    #endregion

    #region CalculatedVariable

    /// <summary>
    /// Represents the <see cref="CalculatedVariable"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "CalculatedVariable", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class CalculatedVariable : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // CalculatedVariable is a direct VjcConstituent subclass, not an alarm, and like the
            // other types here it only forwards.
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
    }

    #endregion

    #region Equipment

    /// <summary>
    /// Represents the <see cref="Equipment"/> for the Vjc templatization
    /// </summary>
    [DataContract(Name = "Equipment", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Equipment : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Equipment adds no data, so flushing only defers to VjcConstituent.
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
            // Relationship updates for equipment are handled entirely by the base, with the
            // arguments passed as received.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
    #endregion

    #region EquipmentParameter

    /// <summary>
    /// Represents the <see cref="EquipmentParameter"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "EquipmentParameter", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class EquipmentParameter : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // Like the other types here, EquipmentParameter has no state of its own, so the base
            // flush is its whole behaviour.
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
            // Deleting an equipment parameter releases only what the base tracks.
            base.OnDelete();
        }

        /// <inheritdoc />
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion

    #region EquipmentGroupofMessages

    /// <summary>
    /// Represents the <see cref="EquipmentGroupofMessages"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "EquipmentGroupofMessages", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class EquipmentGroupofMessages : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // EquipmentGroupofMessages adds nothing to the base flush. Its DataContract name keeps
            // this exact spelling, and serialized data depends on that spelling.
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
    }

    #endregion

    #region LocalVariable

    /// <summary>
    /// Represents the <see cref="LocalVariable"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "LocalVariable", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class LocalVariable : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // LocalVariable forwards each call unchanged, the same as the other direct
            // VjcConstituent subclasses here.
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
    }
    #endregion

    #region VariableDisk

    /// <summary>
    /// Represents the <see cref="VariableDisk"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "VariableDisk", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class VariableDisk : VjcConstituent
    {
        /// <inheritdoc />
        public override void FlushEventsQueue()
        {
            // VariableDisk also has no fields, so flushing is entirely the base's work.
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
            // The relationship update for VariableDisk is the base update with no extra
            // bookkeeping.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    #endregion
}
