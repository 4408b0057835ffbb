using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;

using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Services as Defined in the Design Document.
    /// This class contains the properties for the PEServices which are same for both the 
    /// Singleton and non signleton services.
    /// e.g Report Specification , OpcServiceSpecification
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public abstract class PeService : ProjectItem, IDeletable<PeService>, IDeletable
    {
        /// <summary>
        /// Held as a reference so the project is persisted as a link, not as a copy.
        /// </summary>
        [Persistent]
        private Reference<Project> project;

        /// <summary>
        /// Gets or sets the control project.
        /// </summary>
        /// <value>
        /// The control project.
        /// </value>
        [Persistent]
        public Project Project
        {
            get
            {
                return project;
            }

            set
            {
                if (project != value)
                {
                    Project oldValue = project;
                    project = value;
                    // Changing the owning project passes false as the last argument to OnModified,
                    // as the lock flag does.
                    this.OnModified("Project", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is locked for modification.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is locked for modification; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsLockedForModification()
        {
            // A service counts as locked only while another holder has an exclusive write lock,
            // which also drives ShowLock.
            return this.IsWriteLockedExclusively();
        }

        /// <summary>
        /// Gets the deletor.
        /// </summary>
        public abstract IDeletor<PeService> GetDeletor();

        /// <summary>
        /// Text shown when asking the user to confirm deletion of this service.
        /// </summary>
        public abstract string ConfirmationMessage();
    }
}
