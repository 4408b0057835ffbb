using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using MethodUtils = JaldeMex.ProcessExpert.Data.Entity;

namespace JaldeMex.ProcessExpert.Topology
{
    using System.Globalization;

    /// <summary>
    /// Provides class for physical resource.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology")]
    public abstract class PhysicalResource : BaseEntity, IDeletable<PhysicalResource>
    {
        /// <summary>
        /// Gets or sets the parent's reference.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [Persistent]
        [DataMember(Name = "Parent")]
        private Reference<Equipment> parent;

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [Persistent]
        public Equipment Parent
        {
            // Returns the owning equipment through the stored reference.
            get
            {
                return parent;
            }

            set
            {
                // Setting the same parent again raises no modification event.
                if (parent != value)
                {
                    var oldValue = parent;
                    parent = value;
                    OnModified(MethodUtils.NameOf(() => Parent), value, oldValue, true);
                }
            }
        }

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicalResource"/> 
        /// class.
        /// </summary>
        /// <param name="parent">The FolderEntity parent.</param>
        protected PhysicalResource(Equipment parent)
        {
            // The parent is set through the property, so construction raises a modification event
            // for Parent.
            Parent = parent;
        }
        #endregion

        #region IDeletable<PhysicalResource> Members

        /// <summary>
        /// Returns an <see cref="IDeletor"/> object that can
        /// be used to delete the implementing type.
        /// </summary>
        /// <returns>A deleter used to delete the implementing type.</returns>
        public IDeletor<PhysicalResource> GetDeletor()
        {
            // The owning equipment is the deletor, so a resource is always deleted through its
            // parent.
            return Parent;
        }

        #endregion

        #region IDeletable Members

        /// <summary>
        /// Returns a confirmation message to be displayed 
        /// before deleting an object.
        /// </summary>
        /// <returns>The confirmation message.</returns>
        public string ConfirmationMessage()
        {
            // The identifier is inserted with invariant culture, so the message does not depend on
            // the user's locale.
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }

        #endregion
        /// <summary>
        /// Applies the hardware instance parameter and tag mapping after entity equipment is created or updated
        /// </summary>
        /// <param name="hardwareInstance">The hardware instance.</param>
        /// <remarks>
        /// <para>
        /// This method is needed to apply the physical entityparameter and tag mapping to equipment after equipment is created or updated
        /// Since the actual parameter mapping validation is done by hardware entity model, and model may not exists while equipment is over
        /// set from localSql file, so hardware instance parameter mapping need to be applied after the actual instances are created
        /// </para>
        /// </remarks>
        public virtual void ApplyTemplate(TopologyInstance hardwareInstance)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsValid
        {
            get
            {
                // Resources report valid by default; derived types override this to add their own
                // checks.
                return true;
            }
        }
    }
}
