using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Executable
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Instantiation;

    using Project;

    using Topology;

    /// <summary>
    /// Mapping specifies a correspondance between the interface of an applicative <see cref="Executable"/> and
    /// a service handler or a device.
    /// If the interface concerns a service corresponding to a service handler then the mapping is of the type <see cref="ServiceMapping"/>
    /// </summary>
    /// <remarks>
    /// Persistency is handled by Read/Write methods of HardwareMapping/ServiceMapping class.
    /// </remarks>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public abstract class Mapping : Entity, IDeletable<Mapping>
    {
        #region Fields

        /// <summary>
        /// Stored as a reference wrapper so persistence keeps a link to the parent rather than a
        /// copy. The property converts it to and from an Executable.
        /// </summary>
        [DataMember(Name = "Parent")]
        [Persistent]
        private Reference<Executable> parentReference;

        #endregion

        #region Properties

        /// <summary>
        ///  Gets or sets the parent <see cref="Executable"/>.
        /// </summary>
        [Persistent]
        public Executable Parent
        {
            get
            {
                return this.parentReference;
            }

            internal set
            {
                // Change notification fires only on a real change, so assigning the current parent
                // again raises nothing.
                if (this.parentReference != value)
                {
                    Executable oldValue = this.parentReference;
                    this.parentReference = value;
                    this.OnModified("Parent", value, oldValue, true);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the object that deletes this mapping.
        /// </summary>
        /// <returns>The parent <see cref="Executable"/>.</returns>
        public virtual IDeletor<Mapping> GetDeletor()
        {
            // Deleting a mapping goes through its parent executable. With no parent set, the
            // deletor returned is null.
            return this.Parent;
        }

        /// <summary>
        /// Gets the message shown to confirm the deletion.
        /// </summary>
        /// <returns>An empty string.</returns>
        public virtual string ConfirmationMessage()
        {
            // An empty string here means the deletion carries no specific confirmation text.
            return string.Empty;
        }

        #endregion
    }
}
