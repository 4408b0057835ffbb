/*
 * Base for externalizable project item records. It copies identifier, description and validity
 * status from a live item and writes or reads them under fixed keys. Subclasses call the base
 * Write and Read first and then handle their own fields.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Represents base project to be exported.
    /// </summary>
    public abstract class ProjectItemRecord : IExternalizable
    {
        /// <summary>
        /// Gets the project identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        public ValidityStatusType ValidityStatus { get; set; }

        #region [Constructors]

        protected ProjectItemRecord(ProjectItem projectItem)
        {
            Identifier = projectItem.Identifier;
            Description = projectItem.Description;
            ValidityStatus = projectItem.ValidityStatus;
            // The hash code is the item key cast to int and is fixed at construction. Read does
            // not change it.
            hashCode = (int)projectItem.Key;

            // When the execution context reports cancellation, an audit entry with a default
            // action data value is recorded, and construction still completes.
            if (SvcExecutionContext.Current.IsCancellationRequested)
            {
                SvcExecutionContext.Current.AuditProvider.Record(default(Data.ActionData));
            }
        }

        /// <summary>
        /// These keys must match those in Read for the values to survive a round trip.
        /// </summary>
        public virtual void Write(IWriter writer)
        {
            writer.Write("Identifier", Identifier);
            writer.Write("Description", Description);
            writer.Write("ValidityStatus", ValidityStatus);
        }

        public virtual void Read(IReader reader)
        {
            Identifier = reader.Read<string>("Identifier");
            Description = reader.Read<string>("Description");
            ValidityStatus = reader.Read<ValidityStatusType>("ValidityStatus");
        }

        private readonly int hashCode;
        public override int GetHashCode()
        {
            return hashCode;
        }
        #endregion
    }
}
