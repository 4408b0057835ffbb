/*
 * Flattens an interface link between two instances into a record of strings, seen from the side of
 * one chosen instance, and moves that record in and out of externalized form. The constructor
 * copies both ends of the link and swaps them when the chosen instance is not the link's source.
 * Read takes fixed, required names, while ReadContents takes case-insensitive "$" keys and is the
 * only way the NewDestination values are filled. Write picks at run time the WriteInternal
 * overload that matches the writer's concrete type, either XML or CSV, and both forms always emit
 * the action "Create".
 */
using System;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public class InterfaceLinkRecord : IExternalizable
    {
        #region Constants
        /// <summary>
        /// These labels are shared by Read and both WriteInternal overloads. Other names are
        /// written inline as literals, and each read key has to match its write key exactly for a
        /// value to round-trip.
        /// </summary>
        private const string SourcePathLabel = "SourcePath";

        private const string DestinationPathLabel = "DestinationPath";

        private const string SourceInterfacePathLabel = "SourceInterfacePath";

        private const string DestinationInterfacePathLabel = "DestinationInterfacePath";

        private const string SourceInstanceNameLabel = "SourceInstanceName";

        private const string DestinationInstanceNameLabel = "DestinationInstanceName";
        #endregion

        #region Properties
        /// <summary>
        /// Read and ReadContents set this, but neither writer outputs it. Both writers emit the
        /// fixed text "Create" instead.
        /// </summary>
        public string Action { get; set; }

        public string SourcePath { get; private set; }

        public string DestinationPath { get; private set; }

        /// <summary>
        /// The NewDestination values are set only by ReadContents. Neither writer outputs them; the
        /// CSV writer puts empty cells in their place.
        /// </summary>
        public string NewDestinationPath { get; private set; }

        public string SourceInterfaceIdentifier { get; private set; }

        public string DestinationInterfaceIdentifier { get; private set; }

        public string NewDestinationInterfaceIdentifier { get; private set; }

        public string SourceInterfacePath { get; private set; }

        public string DestinationInterfacePath { get; private set; }

        public string NewDestinationInterfacePath { get; private set; }

        public string SourceInstanceTemplateIdentifier { get; private set; }

        public string DestinationInstanceTemplateIdentifier { get; private set; }

        public string NewDestinationInstanceTemplateIdentifier { get; private set; }

        public string SourceInstanceIdentifier { get; private set; }

        public string DestinationInstanceIdentifier { get; private set; }

        public string SourceInstanceName { get; private set; }

        public string DestinationInstanceName { get; private set; }

        public string NewDestinationInstanceName { get; private set; }

        /// <summary>
        /// Nothing in this class assigns either flag. The protected setters leave that to derived
        /// classes. The XML writer emits them, as false unless they are set, and Read does not read
        /// them back.
        /// </summary>
        public bool IsSourceInstanceHierarchical { get; protected set; }

        public bool IsDestinationInstanceHierarchical { get; protected set; }

        /// <summary>
        /// This is filled by the constructor or by the "$bindingtype" key. Only the CSV writer
        /// outputs it, and Read does not read it.
        /// </summary>
        public string BindingType { get; protected set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The link's SourceInstance is compared with sourceInstance using ==. Any instance other
        /// than the link's source takes the swapped branch. Both instances need a Parent, and their
        /// Template must be a BaseTemplate, or the explicit cast throws InvalidCastException.
        /// </summary>
        public InterfaceLinkRecord(InterfaceLink interfaceLink, Instance sourceInstance)
        {
            if (interfaceLink.SourceInstance == sourceInstance)
            {
                this.SourcePath = interfaceLink.SourceInstance.Parent.FullPath;
                this.DestinationPath = interfaceLink.DestinationInstance.Parent.FullPath;

                this.SourceInterfaceIdentifier = interfaceLink.SourceInterface.Identifier;
                this.DestinationInterfaceIdentifier = interfaceLink.DestinationInterface.Identifier;

                // The "|" separators in the interface parent path become backslashes. For example,
                // "A|B|C" becomes "A\B\C", and an empty path stays empty.
                this.SourceInterfacePath = interfaceLink.SourceInterface.ParentPath.Replace("|", "\\");
                this.DestinationInterfacePath = interfaceLink.DestinationInterface.ParentPath.Replace("|", "\\");

                this.SourceInstanceTemplateIdentifier = ((BaseTemplate)interfaceLink.SourceInstance.Template).Identifier;
                this.DestinationInstanceTemplateIdentifier = ((BaseTemplate)interfaceLink.DestinationInstance.Template).Identifier;

                this.SourceInstanceIdentifier = interfaceLink.SourceInstance.Identifier;
                this.DestinationInstanceIdentifier = interfaceLink.DestinationInstance.Identifier;

                this.SourceInstanceName = interfaceLink.SourceInstance.Name;
                this.DestinationInstanceName = interfaceLink.DestinationInstance.Name;
            }
            else
            {
                // In this branch the link's destination end becomes this record's source, and the
                // link's source end becomes this record's destination.
                this.SourcePath = interfaceLink.DestinationInstance.Parent.FullPath;
                this.DestinationPath = interfaceLink.SourceInstance.Parent.FullPath;

                this.SourceInterfaceIdentifier = interfaceLink.DestinationInterface.Identifier;
                this.DestinationInterfaceIdentifier = interfaceLink.SourceInterface.Identifier;

                this.SourceInterfacePath = interfaceLink.DestinationInterface.ParentPath.Replace("|", "\\");
                this.DestinationInterfacePath = interfaceLink.SourceInterface.ParentPath.Replace("|", "\\");

                this.SourceInstanceTemplateIdentifier = ((BaseTemplate)interfaceLink.DestinationInstance.Template).Identifier;
                this.DestinationInstanceTemplateIdentifier = ((BaseTemplate)interfaceLink.SourceInstance.Template).Identifier;

                this.SourceInstanceIdentifier = interfaceLink.DestinationInstance.Identifier;
                this.DestinationInstanceIdentifier = interfaceLink.SourceInstance.Identifier;

                this.SourceInstanceName = interfaceLink.DestinationInstance.Name;
                this.DestinationInstanceName = interfaceLink.SourceInstance.Name;
            }

            // The binding type is stored as its string form in both branches, because it does not
            // depend on direction.
            this.BindingType = interfaceLink.InterfaceLinkBindingType.ToString();
        }

        #endregion

        #region IExternalizable implementation

        /// <summary>
        /// Every value is required. These are the same names the XML writer emits, apart from the
        /// two hierarchical flags. BindingType and the NewDestination values are not touched here.
        /// </summary>
        public virtual void Read(IReader reader)
        {
            this.Action = reader.Read<string>("Action", ValueMode.Required);
            this.DestinationPath = reader.Read<string>(DestinationPathLabel, ValueMode.Required);
            this.DestinationInstanceName = reader.Read<string>(DestinationInstanceNameLabel, ValueMode.Required);
            this.DestinationInstanceTemplateIdentifier = reader.Read<string>("DestinationInstanceTemplateIdentifier", ValueMode.Required);
            this.DestinationInstanceIdentifier = reader.Read<string>("DestinationInstanceIdentifier", ValueMode.Required);
            this.DestinationInterfacePath = reader.Read<string>(DestinationInterfacePathLabel, ValueMode.Required);
            this.DestinationInterfaceIdentifier = reader.Read<string>("DestinationInterfaceIdentifier", ValueMode.Required);
            this.SourcePath = reader.Read<string>(SourcePathLabel, ValueMode.Required);
            this.SourceInstanceName = reader.Read<string>(SourceInstanceNameLabel, ValueMode.Required);
            this.SourceInstanceTemplateIdentifier = reader.Read<string>("SourceInstanceTemplateIdentifier", ValueMode.Required);
            this.SourceInstanceIdentifier = reader.Read<string>("SourceInstanceIdentifier", ValueMode.Required);
            this.SourceInterfacePath = reader.Read<string>(SourceInterfacePathLabel, ValueMode.Required);
            this.SourceInterfaceIdentifier = reader.Read<string>("SourceInterfaceIdentifier", ValueMode.Required);
        }

        /// <summary>
        /// The element name is lower-cased only for matching, while the original name is passed to
        /// the reader. So "$SourceLocation" and "$sourcelocation" reach the same case. Unknown
        /// names are ignored without error, which leaves their properties unchanged.
        /// </summary>
        public void ReadContents(IReader reader, string elementName)
        {
            var lowerName = elementName.ToLower();
            switch (lowerName)
            {
                // Only the action key starts with ":". All the other keys start with "$".
                case ":$action":
                    this.Action = reader.Read<string>(elementName);
                    break;
                // The "location" keys fill the Path properties, not separate location fields.
                case "$sourcelocation":
                    this.SourcePath = reader.Read<string>(elementName);
                    break;
                case "$sourceinstancename":
                    this.SourceInstanceName = reader.Read<string>(elementName);
                    break;
                case "$sourceinstancetemplateidentifier":
                    this.SourceInstanceTemplateIdentifier = reader.Read<string>(elementName);
                    break;
                case "$sourceinterfacepath":
                    this.SourceInterfacePath = reader.Read<string>(elementName);
                    break;
                case "$sourceinterfaceidentifier":
                    this.SourceInterfaceIdentifier = reader.Read<string>(elementName);
                    break;
                case "$destinationlocation":
                    this.DestinationPath = reader.Read<string>(elementName);
                    break;
                case "$destinationinstancename":
                    this.DestinationInstanceName = reader.Read<string>(elementName);
                    break;
                case "$destinationinstancetemplateidentifier":
                    this.DestinationInstanceTemplateIdentifier = reader.Read<string>(elementName);
                    break;
                case "$destinationinterfacepath":
                    this.DestinationInterfacePath = reader.Read<string>(elementName);
                    break;
                case "$destinationinterfaceidentifier":
                    this.DestinationInterfaceIdentifier = reader.Read<string>(elementName);
                    break;
                // These five keys are the only way the NewDestination properties get values.
                case "$newdestinationlocation":
                    this.NewDestinationPath = reader.Read<string>(elementName);
                    break;
                case "$newdestinationinstancename":
                    this.NewDestinationInstanceName = reader.Read<string>(elementName);
                    break;
                case "$newdestinationinstancetemplateidentifier":
                    this.NewDestinationInstanceTemplateIdentifier = reader.Read<string>(elementName);
                    break;
                case "$newdestinationinterfacepath":
                    this.NewDestinationInterfacePath = reader.Read<string>(elementName);
                    break;
                case "$newdestinationinterfaceidentifier":
                    this.NewDestinationInterfaceIdentifier = reader.Read<string>(elementName);
                    break;
                case "$bindingtype":
                    this.BindingType = reader.Read<string>(elementName);
                    break;
            }
        }

        /// <summary>
        /// The action is always written as "Create", whatever Action holds. The destination fields
        /// come first, then the source fields, and each group ends with its hierarchical flag.
        /// </summary>
        public virtual void WriteInternal(CompactXmlSerializer writer)
        {
            writer.Write<string>("Action", "Create", ValueMode.Required);
            writer.Write<string>(DestinationPathLabel, this.DestinationPath, ValueMode.Required);
            writer.Write<string>(DestinationInstanceNameLabel, this.DestinationInstanceName, ValueMode.Required);
            writer.Write<string>("DestinationInstanceTemplateIdentifier", this.DestinationInstanceTemplateIdentifier, ValueMode.Required);
            writer.Write<string>("DestinationInstanceIdentifier", this.DestinationInstanceIdentifier, ValueMode.Required);
            writer.Write<string>(DestinationInterfacePathLabel, this.DestinationInterfacePath, ValueMode.Required);
            writer.Write<string>("DestinationInterfaceIdentifier", this.DestinationInterfaceIdentifier, ValueMode.Required);
            writer.Write<bool>("IsDestinationInstanceHierarchical", this.IsDestinationInstanceHierarchical, ValueMode.Required);
            writer.Write<string>(SourcePathLabel, this.SourcePath, ValueMode.Required);
            writer.Write<string>(SourceInstanceNameLabel, this.SourceInstanceName, ValueMode.Required);
            writer.Write<string>("SourceInstanceTemplateIdentifier", this.SourceInstanceTemplateIdentifier, ValueMode.Required);
            writer.Write<string>("SourceInstanceIdentifier", this.SourceInstanceIdentifier, ValueMode.Required);
            writer.Write<string>(SourceInterfacePathLabel, this.SourceInterfacePath, ValueMode.Required);
            writer.Write<string>("SourceInterfaceIdentifier", this.SourceInterfaceIdentifier, ValueMode.Required);
            writer.Write<bool>("IsSourceInstanceHierarchical", this.IsSourceInstanceHierarchical, ValueMode.Required);
        }

        /// <summary>
        /// The CSV form has its own column order: the action, then five source columns, then five
        /// destination columns, then five empty columns, then the binding type. The two instance
        /// identifiers and the hierarchical flags are not written here. The first value is written
        /// under the key "WithoutLeadingComma".
        /// </summary>
        public virtual void WriteInternal(CsvSerializer writer)
        {
            writer.Write<string>("WithoutLeadingComma", "Create");
            writer.Write<string>(SourcePathLabel, this.SourcePath);
            writer.Write<string>(SourceInstanceNameLabel, this.SourceInstanceName);
            writer.Write<string>("SourceInstanceTemplateIdentifier", this.SourceInstanceTemplateIdentifier);
            writer.Write<string>(SourceInterfacePathLabel, this.SourceInterfacePath);
            writer.Write<string>("SourceInterfaceIdentifier", this.SourceInterfaceIdentifier);
            writer.Write<string>(DestinationPathLabel, this.DestinationPath);
            writer.Write<string>(DestinationInstanceNameLabel, this.DestinationInstanceName);
            writer.Write<string>("DestinationInstanceTemplateIdentifier", this.DestinationInstanceTemplateIdentifier);
            writer.Write<string>(DestinationInterfacePathLabel, this.DestinationInterfacePath);
            writer.Write<string>("DestinationInterfaceIdentifier", this.DestinationInterfaceIdentifier);
            // These five empty cells come in the same order as the $newdestination keys that
            // ReadContents accepts: location, instance name, template identifier, interface path,
            // interface identifier.
            writer.Write<string>(DestinationPathLabel, string.Empty);
            writer.Write<string>(DestinationInstanceNameLabel, string.Empty);
            writer.Write<string>("DestinationInstanceTemplateIdentifier", string.Empty);
            writer.Write<string>(DestinationInterfacePathLabel, string.Empty);
            writer.Write<string>("DestinationInterfaceIdentifier", string.Empty);
            writer.Write<string>("BindingType", this.BindingType);
        }

        /// <summary>
        /// Casting to dynamic moves overload resolution to run time, based on the writer's actual
        /// type. A CompactXmlSerializer reaches the XML overload and a CsvSerializer reaches the
        /// CSV overload. Any other IWriter with no matching overload fails with a
        /// RuntimeBinderException.
        /// </summary>
        public virtual void Write(IWriter writer)
        {
            this.WriteInternal((dynamic)writer);
        }

        #endregion

        /// <summary>
        /// This changes the link argument, not this instance. It can set the private setters of
        /// another record because it is declared in the same class. isSourceInstance picks which
        /// end's identifier is replaced.
        /// </summary>
        public void SetInstanceIdentifier(InterfaceLinkRecord link, string identifier, bool isSourceInstance)
        {
            if (isSourceInstance)
            {
                link.SourceInstanceIdentifier = identifier;
            }
            else
            {
                link.DestinationInstanceIdentifier = identifier;
            }
        }
    }
}
