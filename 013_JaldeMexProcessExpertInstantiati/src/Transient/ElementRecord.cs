namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Exceptions;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Class that holds the element record 
    /// </summary>
    public class ElementRecord : IExternalizable, IMultiExternalizable
    {
        /// <summary>
        /// Gets or sets Identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets TemplateIdentifier
        /// </summary>
        public string TemplateIdentifier { get; set; }

        /// <summary>
        /// Gets or sets Template Version
        /// </summary>
        public string TemplateVersion { get; set; }

        /// <summary>
        /// Gets or sets full path
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is excluded.
        /// </summary>
        public bool IsExcluded { get; set; }

        /// <summary>
        /// Gets the Parameters
        /// </summary>
        public Parameters Parameters { get; protected set; }

        /// <summary>
        /// Gets or sets Element Selections
        /// </summary>
        public IList<ElementSelectionRecord> ElementSelections { get; set; }

        /// <summary>
        /// Gets AllElements
        /// </summary>
        public IList<ElementSelectionRecord> AllElements { get; private set; }

        /// <summary>
        /// Gets the Parent Element Record
        /// </summary>
        public ElementRecord ParentElementRecord { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether DataUpdated.
        /// </summary>
        public bool DataUpdated { get; private set; }

        /// <summary>
        /// Gets or sets the InstanceRecord
        /// </summary>
        public InstanceRecord InstanceRecord { get; set; }

        /// <summary>
        /// Sets the ElementSelections
        /// </summary>
        /// <param name="elementSelections"> List of element records </param>
        /// <param name="allElements">List of all the IElementSelectionRecords</param>
        protected void SetElementSelections(IList<ElementSelectionRecord> elementSelections, IList<ElementSelectionRecord> allElements)
        {
            // Both lists are stored as given, not copied, so later changes made by the caller show
            // through.
            this.ElementSelections = elementSelections;
            this.AllElements = allElements;
        }

        /// <summary>
        /// Sets ParameterValue
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="elementRecord">The element record</param>
        /// <param name="importResult">The importResult</param>
        protected void SetParameterValue(Instance instance, ElementRecord elementRecord, ImportResult importResult)
        {
            if (elementRecord.Parameters != null && elementRecord.Parameters.Categories != null)
            {
                foreach (CategorizedParameters categoriedParameters in elementRecord.Parameters.Categories)
                {
                    if (categoriedParameters.ParameterRecords != null)
                    {
                        foreach (ParameterRecord parameterRecord in categoriedParameters.ParameterRecords)
                        {
                            // Each result is recorded on this record, not on elementRecord.
                            // elementRecord.InstanceRecord must be non-null, and the exposed
                            // parameters are fetched again for every parameter record.
                            bool newDataUpdated = parameterRecord.SetValue(instance, importResult, elementRecord.InstanceRecord.GetExposedParameters(instance));
                            this.SetDataUpdated(newDataUpdated);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Data Updated
        /// </summary>
        /// <param name="valueUpdated">True if a value was updated</param>
        public void SetDataUpdated(bool valueUpdated)
        {
            // The flag is sticky because a false result never clears it. After results true and
            // then false, DataUpdated stays true.
            if (valueUpdated)
            {
                this.DataUpdated = true;
            }
        }

        /// <summary>
        /// Writes the record to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
            ((IMultiExternalizable)this).Write((dynamic)writer);
        }

        /// <summary>
        /// Save data to the specified Xml serializer.
        /// </summary>
        /// <param name="writer">The Xml writer.</param>
        void IMultiExternalizable.Write(CompactXmlSerializer writer)
        {
            // The XML form labels the identifier "Name", the same label Read passes to
            // ReadAttributes.
            this.WriteAttributes(writer, "Name");
            this.WriteContents(writer);
        }

        /// <summary>
        /// Save data to the specified Csv serializer.
        /// </summary>
        /// <param name="writer">The Csv writer.</param>
        void IMultiExternalizable.Write(CsvSerializer writer)
        {
            this.WriteAttributes(writer, "Name");
            this.WriteContents(writer);
        }

        /// <summary>
        /// Writes the attributes of this record to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="identifierLabel">Identifier Label </param>
        public virtual void WriteAttributes(IWriter writer, string identifierLabel)
        {
            // The overload is picked from the writer's runtime type. A writer that is neither
            // CompactXmlSerializer nor CsvSerializer fails binding at runtime.
            this.WriteAttributesInternal((dynamic)writer, identifierLabel);
        }

        /// <summary>
        /// Save data to the specified Xml serializer.
        /// </summary>
        /// <param name="writer">The Xml writer.</param>
        /// <param name="identifierLabel">Identifier Label </param>
        private void WriteAttributesInternal(CompactXmlSerializer writer, string identifierLabel)
        {
            writer.Write(identifierLabel, this.Identifier, ValueMode.Required);
            writer.Write("TemplateIdentifier", this.TemplateIdentifier, ValueMode.Required);
            writer.Write("Version", this.TemplateVersion, ValueMode.Required);
        }

        /// <summary>
        /// Save  CsvSerializer
        /// </summary>
        /// <param name="writer">The Csv writer.</param>
        /// <param name="identifierLabel">Identifier Label </param>
        private void WriteAttributesInternal(CsvSerializer writer, string identifierLabel)
        {
        }

        /// <summary>
        /// Writes the contents of this record to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void WriteContents(IWriter writer)
        {
            // The overload is picked at runtime, and the overloads here take a
            // CompactXmlSerializer or a CsvSerializer.
            this.WriteContentsInternal((dynamic)writer);
        }

        /// <summary>
        /// Write Contents Internal
        /// </summary>
        /// <param name="writer">The Csv writer.</param>
        private void WriteContentsInternal(CsvSerializer writer)
        {
        }

        /// <summary>
        /// Write Contents Internal
        /// </summary>
        /// <param name="writer">CompactXMlSerializer</param>
        private void WriteContentsInternal(CompactXmlSerializer writer)
        {
            writer.Write("Parameters", this.Parameters);
            writer.Write("ElementSelections", this.ElementSelections);
        }

        #region Read Methods

        /// <summary>
        /// Reads record from reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            if (reader is XmlDeserializer)
            {
                this.ReadAttributes(reader, "Name");

                // Each child element name is handed to ReadContents until PeekName returns null at
                // the end of this record's elements.
                string name = reader.PeekName();
                while (name != null)
                {
                    this.ReadContents(reader, name);
                    name = reader.PeekName();
                }
            }
            else
            {
                // Any reader other than XmlDeserializer reads only the attributes here, and no
                // child content is read.
                this.ReadAttributes(reader, "$InstanceName");
            }

            // Must run after the selections are read. It links each selection back to this record,
            // and ElementSelectionRecord.SetValue reads ElementRecord.ParentElementRecord, which
            // fails on a selection left unlinked.
            this.SetParentElementRecord();
        }

        /// <summary>
        /// Reads the attributes of this record from the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="identifierLabel">Identifier Label </param>
        public virtual void ReadAttributes(IReader reader, string identifierLabel)
        {
            if (reader is CompactXmlDeserializer)
            {
                this.Identifier = reader.Read<string>(identifierLabel, ValueMode.Required);
                this.TemplateIdentifier = reader.Read<string>("TemplateIdentifier", ValueMode.Required);
                this.TemplateVersion = reader.Read<string>("Version", ValueMode.Required);
            }
            else
            {
                // Here the Identifier is read only when the label is "$identifier", compared
                // ignoring case. With any other label, such as "$InstanceName", nothing is read
                // and Identifier keeps its value.
                if (string.Equals(identifierLabel, "$identifier", StringComparison.OrdinalIgnoreCase))
                {
                    this.Identifier = reader.Read<string>(identifierLabel).Trim();
                }
            }
        }

        /// <summary>
        /// Reads the template attributes from reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public virtual void ReadTemplateAttributes(IReader reader)
        {
            if (reader is CsvDeserializer)
            {
                this.TemplateIdentifier = ((CsvDeserializer)reader).TemplateIdentifier.Trim();
                this.TemplateVersion = ((CsvDeserializer)reader).TemplateVersion.Trim();

                // The instance name column is read only when no Identifier was set earlier. Trim
                // throws if the template identifier, the version or the read name is null.
                if (string.IsNullOrEmpty(this.Identifier))
                {
                    this.Identifier = reader.Read<string>("$InstanceName").Trim();
                }
            }
        }

        /// <summary>
        /// Reads the record contents of element name specified from reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementName">The element name to be read.</param>
        public virtual void ReadContents(IReader reader, string elementName)
        {
            // Element names match ignoring case, so "Parameters" and "PARAMETERS" both read the
            // parameter block.
            switch (elementName.ToLower())
            {
                case "parameters":
                    this.Parameters = reader.Read<Parameters>("Parameters");
                    break;
                case "$instancename":
                    this.Parameters = reader.Read<Parameters>(elementName, ValueMode.Optional);
                    break;
                case "elementselections":
                    if (reader is XmlDeserializer)
                    {
                        this.ElementSelections = reader.Read<IList<ElementSelectionRecord>>("ElementSelections");
                    }
                    else
                    {
                        // Outside XML the list is read from the column named by the deserializer's
                        // current ElementHeader.
                        this.ElementSelections = reader.Read<IList<ElementSelectionRecord>>(((CsvDeserializer)reader).ElementHeader, ValueMode.Required);
                    }

                    break;
                default:
                    if (reader is CsvDeserializer)
                    {
                        // Any CSV column whose name contains "Parameter" (case-sensitive) replaces
                        // ElementSelections with the list read from it. When several columns
                        // match, only the last one read is kept.
                        if (elementName.Contains("Parameter"))
                        {
                            this.ElementSelections = reader.Read<IList<ElementSelectionRecord>>(elementName);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets ParentElementRecords
        /// </summary>
        public virtual void SetParentElementRecord()
        {
            // A record without selections is left unchanged.
            if (this.ElementSelections != null)
            {
                foreach (ElementSelectionRecord record in this.ElementSelections)
                {
                    record.ElementRecord = this;
                }
            }
        }

        /// <summary>
        /// Reads data from the specified compact Xml deserializer.
        /// </summary>
        /// <param name="reader">The compact Xml reader.</param>
        public void Read(CompactXmlDeserializer reader)
        {
            // Reading goes through Read(IReader), and this overload always throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads data from the specified Xml deserializer.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        public void Read(XmlDeserializer reader)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
