using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// The PhysicalLevel class contains information about the different levels in the
    /// physical model.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    [Persistible]
    public class PhysicalLevel : Entity, IUpdatable
    {
        #region Fields
        [Persistent]
        private PhysicalModelLevel physicalModelLevel;
        /// <summary>
        /// Name passed to LockForModification before the level is changed.
        /// </summary>
        private const string Level = "PhysicalLevel";
        #endregion

        /// <summary>
        /// Gets or sets the level for the physical model.
        /// </summary>
        [Persistent]
        [DataMember]
        public PhysicalModelLevel PhysicalModelLevel
        {
            get
            {
                return this.physicalModelLevel;
            }
            set
            {
                if (physicalModelLevel != value)
                {
                    PhysicalModelLevel oldPhysicalModelLevel = physicalModelLevel;
                    physicalModelLevel = value;
                    OnModified("PhysicalModelLevel", value, oldPhysicalModelLevel, true);
                }
            }
        }

        /// <summary>
        /// Determines whether this object can be updated with the provided update arguments.
        /// </summary>
        /// <param name="args">The update arguments to use.</param>
        /// <param name="reasonNotUpdate">The reason why the object cannot be updated.</param>
        /// <returns>True if the object can be updated, false otherwise.</returns>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // A null argument is the only case refused here. Any other argument is accepted with
            // an empty reason.
            if (args == null)
            {
                reasonNotUpdate = "Update Argument is null.";
                return false;
            }

            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Updates the object with the provided update arguments.
        /// </summary>
        /// <param name="args">The update arguments to use.</param>
        public void Update(UpdateArgs args)
        {
            // The entity is locked for modification before the level is assigned.
            this.LockForModification(Level);
            // NewValue must hold a PhysicalModelLevel. Any other type fails at this cast.
            this.PhysicalModelLevel = (PhysicalModelLevel)args.NewValue;
        }
    }
}
