namespace JaldeMex.ProcessExpert.Application.Source.Model
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Core = JaldeMex.ProcessExpert.Core;
    using Data = JaldeMex.ProcessExpert.Data;
    using Instantiation = JaldeMex.ProcessExpert.Instantiation;
    using Transient = JaldeMex.ProcessExpert.Application.Transient;

    /// <summary>
    /// Manages the export project for interface link
    /// </summary>
    public class ApplicationInterfaceLink : Core.ObjectContracts.IExportable
    {
        /// <summary>
        /// Interface Link
        /// </summary>
        private InterfaceLink interfaceLink;

        /// <summary>
        /// Gets the application interface link records.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public IList<Transient.ApplicationInterfaceLinkRecord> ApplicationInterfaceLinkRecords
        {
            // The records live on the wrapped InterfaceLink, so setting this property replaces the
            // list that will be serialized.
            get => this.interfaceLink.ApplicationInterfaceLinkRecords;
            set => this.interfaceLink.ApplicationInterfaceLinkRecords = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationInterfaceLink" /> class.
        /// </summary>
        public ApplicationInterfaceLink()
        {
            this.interfaceLink = new InterfaceLink();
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
            formatter.Serialize("InterfaceLinks", this.interfaceLink);
        }

        /// <summary>
        /// Exports the object to the specified file.
        /// </summary>
        /// <param name="formatter">The formatter params.</param>
        /// <param name="result">The export result.</param>
        public void Export(Data.Externalization.IFormatter formatter, Instantiation.Transient.ExportResult result)
        {
            this.Export(formatter);

            // Link counts are added to the result only for CSV. XML export counts through
            // ApplicationExportRecord.XmlNoOfLinksExported instead.
            if (formatter is Data.Externalization.CsvFormatter)
            {
                // ExportedLinkCount is incremented by the CSV write and never reset here, so
                // exporting the same object twice counts its links twice.
                for (var i = 0; i < this.interfaceLink.ExportedLinkCount; i++)
                {
                    result.Add(Instantiation.Transient.ExportResult.ExportedItem.Link);
                }
            }
        }
    }
}
