namespace JaldeMex.ProcessExpert.Application.Source.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data = JaldeMex.ProcessExpert.Data;

    /// <summary>
    /// Manages the exporting of Interface Link
    /// </summary>
    public class PendingInterfaceLink : Data.Externalization.IExternalizable
    {
        /// <summary>
        /// Gets or sets the application pending interface records.
        /// </summary>
        public IList<JaldeMex.ProcessExpert.Application.Source.Transient.ApplicationPendingInterfaceLinkRecord> ApplicationInterfacePendingLinkRecords { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PendingInterfaceLink" /> class.
        /// </summary>
        public PendingInterfaceLink()
        {
            this.ApplicationInterfacePendingLinkRecords = new List<Transient.ApplicationPendingInterfaceLinkRecord>();
        }

        /// <summary>
        /// Gets the pending interface link header
        /// </summary>
        public string PendingLinkHeader
        {
            get
            {
                // The column order must match the positional writes in
                // ApplicationPendingInterfaceLinkRecord.Write.
                return ":Interfaces" + Environment.NewLine + ":$Location,$InstanceName,$InstanceTemplateIdentifier,$InterfacePath,$InterfaceIdentifier" + Environment.NewLine;
            }
        }

        /// <summary>
        /// Writes interface assignment operation.
        /// </summary>
        /// <param name="writer">The <see cref="Data.Externalization.IWriter" /> that defines how to write the data.</param>
        public void Write(Data.Externalization.IWriter writer)
        {
            // Unlike the link export, this section, header included, is omitted entirely when
            // there are no pending interfaces.
            if (this.ApplicationInterfacePendingLinkRecords.Any())
            {
                writer.Write<string>("LinksHeader", this.PendingLinkHeader, new Data.Externalization.OptionCollection { ValueMode = Data.Externalization.ValueMode.Raw });
                foreach (var linkRecord in this.ApplicationInterfacePendingLinkRecords)
                {
                    writer.Write<JaldeMex.ProcessExpert.Application.Source.Transient.ApplicationPendingInterfaceLinkRecord>("Interfaces", linkRecord);
                    writer.Write<string>("Link", Environment.NewLine, new Data.Externalization.OptionCollection { ValueMode = Data.Externalization.ValueMode.Raw });
                }
            }
        }

        /// <summary>
        /// Reads from the specified <see cref=" Data.Externalization.IReader" />.
        /// </summary>
        /// <param name="reader">The <see cref=" Data.Externalization.IReader" /> that defines how to write the data.</param>
        public void Read(Data.Externalization.IReader reader)
        {
            throw new NotSupportedException();
        }
    }
}
