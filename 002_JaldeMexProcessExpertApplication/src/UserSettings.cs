/*
 * Stores per-user settings as a persisted list of PhysicalLevel entries. The constructor creates
 * seven entries, each starting at PhysicalModelLevel.Instance. Callers see the entries only
 * through a read-only wrapper.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Represents the object to store user specific setttings.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    [Persistible]
    public class UserSettings : Entity
    {
        #region fields

        private const string Settings = "UserSettings";
        /// <summary>
        /// This is the number of entries each new settings object receives in the constructor.
        /// </summary>
        private const int SupportedLevelCount = 7;

        [Persistent]
        [DataMember(Name = "PhysicalLevels")]
        private References<PhysicalLevel> physicalLevels;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the physical level for the model.
        /// </summary>
        [ExposeAsReadOnly]
        [Persistent]
        public IList<PhysicalLevel> PhysicalLevels
        {
            // Each get wraps the stored References in a new ReadOnlyCollection, so callers cannot
            // add or remove levels, although each PhysicalLevel can still be changed.
            get { return new ReadOnlyCollection<PhysicalLevel>(this.physicalLevels); }
            private set
            {
                if (this.physicalLevels != value)
                {
                    var oldValue = this.physicalLevels;
                    // The incoming list is wrapped in a References owned by this entity under
                    // "PhysicalLevels"; OnModified receives the original argument, not the
                    // wrapper.
                    this.physicalLevels = new References<PhysicalLevel>(value, this, "PhysicalLevels");
                    this.OnModified("PhysicalLevels", value, oldValue, true);
                }
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Initializes a new instance of the UserSettings class.
        /// </summary>
        public UserSettings()
        {
            // The setter must run first so that physicalLevels is non-null; the loop then adds to
            // the field directly, bypassing the setter.
            PhysicalLevels = new List<PhysicalLevel>();
            for (int i = 0; i < SupportedLevelCount; i++)
            {
                this.physicalLevels.Add(new PhysicalLevel { PhysicalModelLevel = PhysicalModelLevel.Instance });
            }
        }
        #endregion Methods
    }
}
