namespace JaldeMex.ProcessExpert.Application.Source.Model
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Core = JaldeMex.ProcessExpert.Core;
    using Data = JaldeMex.ProcessExpert.Data;
    using Instantiation = JaldeMex.ProcessExpert.Instantiation;
    using Transient = JaldeMex.ProcessExpert.Application.Transient;

    /// <summary>
    /// Manages the export project for pending interface link
    /// </summary>
    public class ApplicationPendingInterfaceLink : Core.ObjectContracts.IExportable
    {
        /// <summary>
        /// Project for pending interface link
        /// </summary>
        private PendingInterfaceLink pendingInterfaceLink;

        /// <summary>
        /// Exporting appplication Export record.
        /// </summary>
        private Transient.ApplicationExportRecord appicationExportRecord;

        /// <summary>
        /// Gets the application pending interface link records.
        /// </summary>
        public IList<JaldeMex.ProcessExpert.Application.Source.Transient.ApplicationPendingInterfaceLinkRecord> ApplicationInterPendingfaceLinkRecords
        {
            get => this.pendingInterfaceLink.ApplicationInterfacePendingLinkRecords;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationPendingInterfaceLink" /> class.
        /// </summary>
        /// <param name="appicationExportRecord">appicationExportRecord.</param>
        public ApplicationPendingInterfaceLink(Transient.ApplicationExportRecord appicationExportRecord)
        {
            this.pendingInterfaceLink = new PendingInterfaceLink();
            this.appicationExportRecord = appicationExportRecord;
        }

        /// <summary>
        /// Determines whether the externalizable object can be exported.
        /// </summary>
        /// <param name="reason">The disclaimer for the reason not to export.</param>
        /// <returns>
        ///   <c>true</c> if this instance can be exported; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExport(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        /// <summary>
        /// Exports the object to the specified file.
        /// </summary>
        /// <param name="formatter">The formatter params.</param>
        public void Export(Data.Externalization.IFormatter formatter)
        {
            // Populates ApplicationInterfacePendingLinkRecords
            this.PendingInterfacesLinks();

            // Records are appended without clearing the list first, so calling Export twice
            // duplicates every pending interface.
            formatter.Serialize("Interfaces", this.pendingInterfaceLink);
        }

        /// <summary>
        /// Gets all the pending interface links during the export.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public void PendingInterfacesLinks()
        {
            foreach (var application in this.appicationExportRecord.ApplicationInstances)
            {
                foreach (var interfaces in application.ExposedInterfaces)
                {
                    // Only interfaces with an empty link collection count as pending. With the
                    // null-conditional, a null interface gives a null count, so it is skipped.
                    if (interfaces?.InterfaceLinks.Count == 0)
                    {
                        JaldeMex.ProcessExpert.Application.Source.Transient.ApplicationPendingInterfaceLinkRecord pendingValidationInterfaceLink = new JaldeMex.ProcessExpert.Application.Source.Transient.ApplicationPendingInterfaceLinkRecord(application, interfaces);
                        this.pendingInterfaceLink.ApplicationInterfacePendingLinkRecords.Add(pendingValidationInterfaceLink);
                    }
                }
            }
        }
    }
}
