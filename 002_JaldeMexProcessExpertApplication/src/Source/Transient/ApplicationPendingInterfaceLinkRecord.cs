namespace JaldeMex.ProcessExpert.Application.Source.Transient
{
    using System;
    using Data = JaldeMex.ProcessExpert.Data;
    using Instantiation = JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// Manages the export project for pending interface link
    /// </summary>
    public class ApplicationPendingInterfaceLinkRecord : Data.Externalization.IExternalizable
    {
        /// <summary>
        /// Gets or sets the pending interface instance location.
        /// </summary>
        public string PendingInterfaceInstanceLocation { get; set; }

        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        public string PendingInterfaceInstanceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the source instance template identifier.
        /// </summary>
        /// <value>
        /// The name of the source instance template identifier.
        /// </value>
        public string PendingInterfaceInstanceTemplateIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the destination interface path.
        /// </summary>
        public string PendingInterfacePath { get; set; }

        /// <summary>
        /// Gets or sets the destination interface identifier.
        /// </summary>
        public string PendingInterfaceIdentifier { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationPendingInterfaceLinkRecord" /> class.
        /// </summary>
        /// <param name="pendingInstance">The pending application instance.</param>
        /// <param name="pendingInterface">The pending interface.</param>
        public ApplicationPendingInterfaceLinkRecord(Instantiation.Instance pendingInstance, Instantiation.InstanceInterface pendingInterface)
        {
            // The location is the instance's full path minus its last backslash segment. For
            // example, "Area\\Unit\\App1" gives "Area\\Unit".
            this.PendingInterfaceInstanceLocation = this.GetPathName(pendingInstance.FullPath);
            this.PendingInterfaceInstanceName = pendingInstance.Name;
            this.PendingInterfaceInstanceTemplateIdentifier = pendingInstance.Template.Identifier;
            // Interfaces whose identifier starts with "NullInterface" get an empty path. Other
            // interface paths use "|" as a separator, which is turned into "\\" before the last
            // segment is trimmed, so "A|B|If1" gives "A\\B".
            this.PendingInterfacePath = pendingInterface.Identifier.StartsWith("NullInterface", StringComparison.OrdinalIgnoreCase) ? string.Empty : this.GetPathName(pendingInterface.FullPath.Replace("|", "\\"));
            this.PendingInterfaceIdentifier = pendingInterface.Identifier;
        }

        /// <summary>
        /// Gets the full name of the path.
        /// </summary>
        public string GetPathName(string fullPath)
        {
            // A path that contains no backslash is returned whole, and an empty string returns
            // empty.
            string path = string.Empty;

            if (fullPath.Contains("\\"))
            {
                int interfacePathIndex = fullPath.LastIndexOf("\\");

                path = fullPath.Substring(0, interfacePathIndex);
            }
            else
            {
                path = fullPath;
            }

            return path;
        }

        /// <summary>
        /// Writes the specified <see cref="JaldeMex.ProcessExpert.Data.Externalization.IWriter" />.
        /// </summary>
        /// <param name="writer">The <see cref="JaldeMex.ProcessExpert.Data.Externalization.IWriter" /> that defines how to write the data.</param>
        public void Write(Data.Externalization.IWriter writer)
        {
            // Values are written in a fixed positional order matching the pending-interface CSV
            // header: Location, InstanceName, InstanceTemplateIdentifier, InterfacePath,
            // InterfaceIdentifier. Reordering these calls shifts the columns.
            writer.Write<string>("WithoutLeadingComma", this.PendingInterfaceInstanceLocation);

            writer.Write<string>("PendingInterfaceInstanceLocation", this.PendingInterfaceInstanceName);
            writer.Write<string>("PendingInterfaceInstanceLocation", this.PendingInterfaceInstanceTemplateIdentifier);
            writer.Write<string>("PendingInterfaceInstanceLocation", this.PendingInterfacePath);
            writer.Write<string>("PendingInterfaceInstanceLocation", this.PendingInterfaceIdentifier);
        }

        /// <summary>
        /// Reads from the specified <see cref="JaldeMex.ProcessExpert.Data.Externalization.IReader" />.
        /// </summary>
        /// <param name="reader">The <see cref="JaldeMex.ProcessExpert.Data.Externalization.IReader" /> that defines how to read the data.</param>
        public void Read(Data.Externalization.IReader reader)
        {
            // These records are export-only and cannot be read back.
            throw new NotSupportedException();
        }
    }
}
