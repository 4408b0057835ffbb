namespace JaldeMex.ProcessExpert.Application.Source.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data = JaldeMex.ProcessExpert.Data;
    using Transient = JaldeMex.ProcessExpert.Application.Transient;

    /// <summary>
    /// Manages the exporting of Interface Link
    /// </summary>
    public class InterfaceLink : Data.Externalization.IExternalizable
    {
        /// <summary>
        /// Gets or sets the exported link count.
        /// </summary>
        public int ExportedLinkCount { get; set; }

        /// <summary>
        /// Gets the link header.
        /// </summary>
        public string LinkHeader
        {
            get
            {
                // The column order here must match the field order written by
                // ApplicationInterfaceLinkRecord; the header is emitted raw so that it is not
                // quoted or escaped.
                return Environment.NewLine + ":InterfaceLinks" + Environment.NewLine + ":$Action,$SourceLocation,$SourceInstanceName,$SourceInstanceTemplateIdentifier,$SourceInterfacePath,$SourceInterfaceIdentifier,$DestinationLocation,$DestinationInstanceName,$DestinationInstanceTemplateIdentifier,$DestinationInterfacePath,$DestinationInterfaceIdentifier,$NewDestinationLocation,$NewDestinationInstanceName,$NewDestinationInstanceTemplateIdentifier,$NewDestinationInterfacePath,$NewDestinationInterfaceIdentifier,$BindingType" + Environment.NewLine;
            }
        }

        /// <summary>
        /// Gets or sets the application interface link records.
        /// </summary>
        public IList<Transient.ApplicationInterfaceLinkRecord> ApplicationInterfaceLinkRecords { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceLink" /> class.
        /// </summary>
        public InterfaceLink()
        {
            this.ApplicationInterfaceLinkRecords = new List<Transient.ApplicationInterfaceLinkRecord>();
        }

        /// <summary>
        /// Reads from the specified <see cref="Data.Externalization.IReader" />.
        /// </summary>
        /// <param name="reader">The <see cref="Data.Externalization.IReader" /> that defines how to read the data.</param>
        public void Read(Data.Externalization.IReader reader)
        {
            reader.Read<List<Transient.ApplicationInterfaceLinkRecord>>("InterfaceLinks", Data.Externalization.ValueMode.List);
            // Reads one "InterfaceLink" record per loop pass until the reader has no more names.
            for (var name = reader.PeekName(); name != null; name = reader.PeekName())
            {
                this.ReadContents(reader);
            }
        }

        /// <summary>
        /// Reads the contents.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadContents(Data.Externalization.IReader reader)
        {
            // Read may run after a serializer has set the list to null, so the list is recreated
            // before adding to it.
            if (this.ApplicationInterfaceLinkRecords == null)
            {
                this.ApplicationInterfaceLinkRecords = new List<Transient.ApplicationInterfaceLinkRecord>();
            }

            this.ApplicationInterfaceLinkRecords.Add(reader.Read<Transient.ApplicationInterfaceLinkRecord>("InterfaceLink"));
        }

        /// <summary>
        /// Writes the specified <see cref="Data.Externalization.CsvSerializer" />.
        /// </summary>
        /// <param name="writer">The <see cref="Data.Externalization.CsvSerializer" /> that defines how to write the data.</param>
        private void WriteInternal(Data.Externalization.CsvSerializer writer)
        {
            // The CSV header is written even when there are no records, so an empty export still
            // contains the section.
            writer.Write<string>("LinksHeader", this.LinkHeader, new Data.Externalization.OptionCollection { ValueMode = Data.Externalization.ValueMode.Raw });
            if (this.ApplicationInterfaceLinkRecords.Any())
            {
                foreach (var linkRecord in this.ApplicationInterfaceLinkRecords)
                {
                    writer.Write<Transient.ApplicationInterfaceLinkRecord>("InterfaceLink", linkRecord);
                    // A raw newline ends each CSV record line.
                    writer.Write<string>("Link", Environment.NewLine, new Data.Externalization.OptionCollection { ValueMode = Data.Externalization.ValueMode.Raw });
                    this.ExportedLinkCount++;
                }
            }
        }

        /// <summary>
        /// Writes the specified <see cref="Data.Externalization.CompactXmlSerializer" />.
        /// </summary>
        /// <param name="writer">The <see cref="Data.Externalization.CompactXmlSerializer" /> that defines how to write the data.</param>
        private void WriteInternal(Data.Externalization.CompactXmlSerializer writer)
        {
            foreach (var linkRecord in this.ApplicationInterfaceLinkRecords)
            {
                writer.Write<Transient.ApplicationInterfaceLinkRecord>("InterfaceLink", linkRecord);
                // This is a static counter shared across all exports; it is never reset here.
                Transient.ApplicationExportRecord.XmlNoOfLinksExported++;
            }
        }

        /// <summary>
        /// Writes the specified <see cref="Data.Externalization.IWriter" />.
        /// </summary>
        /// <param name="writer">The <see cref="Data.Externalization.IWriter" /> that defines how to write the data.</param>
        public void Write(Data.Externalization.IWriter writer)
        {
            // The dynamic cast picks the CsvSerializer or CompactXmlSerializer overload at
            // runtime. Any other writer type throws a runtime binder exception.
            this.WriteInternal((dynamic)writer);
        }
    }
}
