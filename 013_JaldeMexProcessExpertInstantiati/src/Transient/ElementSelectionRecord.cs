/*
 * Holds one element selection, a name and a value, read from XML or CSV and written to compact XML
 * or CSV. SetValue resolves the selection to a '|' separated "$Selection" parameter path through
 * the owning ElementRecord's parent chain. It normalizes the value to boolean import format and
 * writes it to the instance's matching exposed parameter, sending notifications and counting
 * warnings on bad input. ElementRecord must be set before SetValue is called;
 * ElementRecord.SetParentElementRecord assigns it after a read.
 */
namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Exceptions;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.DataTypeUtils;

    /// <summary>
    /// Class that holds the ElementSelectionRecord
    /// </summary>
    public class ElementSelectionRecord : IExternalizable, IMultiExternalizable
    {
        /// <summary>
        /// Gets or sets the full path
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the element record
        /// </summary>
        public ElementRecord ElementRecord { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is selectable.
        /// </summary>
        public bool IsSelectable { get; set; }       

        /// <summary>
        /// Reads record from reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            // XML rows carry Name and Value as separate required entries.
            if (reader is XmlDeserializer)
            {
                this.Name = reader.Read<string>("Name", ValueMode.Required);
                this.Value = reader.Read<string>("Value", ValueMode.Required);              
            }
            else
            {
                // A CSV header is a dotted path; trailing segments equal to "enabled" in any case
                // are skipped from the end. For example, "A.B.Enabled" gives the name "B". If
                // every segment is "enabled", Name stays empty.
                string header = ((CsvDeserializer)reader).ElementHeader;
                string[] stringValue = header.Split('.');
                string elementName = string.Empty;
                for (int c = stringValue.Count() - 1; c >= 0; c--)
                {
                    if (stringValue[c].ToLower() != "enabled")
                    {
                        elementName = stringValue[c];
                        break;
                    }
                }

           this.Name = elementName;
           // The value is read under the whole header, not under the trimmed name.
           this.Value = reader.Read<string>(header);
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
        /// Sets the parameter
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="importResult">Import result containing instances and summary</param>
        /// <param name="createAction">Holds true or false</param>
        /// <param name="importedElementSelections">Refer to the list of imported ElementSelection</param>        
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Suppression is ok")]
        public bool SetValue(Instance instance, ImportResult importResult, bool createAction, ref IList<string> importedElementSelections)
        {
            string fullPath, elementPath;

            // A record with no parent uses the bare Name. Otherwise GetParentPath supplies the
            // prefix, so an ElementRecord "E" directly under a root gives "E|Name".
            if (this.ElementRecord.ParentElementRecord == null)
            {
                elementPath = this.Name;
            }
            else
            {
                elementPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", this.GetParentPath(this.ElementRecord), "" + "|", this.Name);
            }

            const string ReferenceValue = "$Selection";
            // Continuing the example, the target parameter path becomes "E|Name|$Selection".
            fullPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", elementPath, "" + "|", ReferenceValue);            

            string formattedValue;

            // When the value cannot be converted, nothing is written to the instance. A warning is
            // sent whose wording depends on createAction and on whether the value was empty, and
            // the method falls through to return false.
            if (!ImportExportDataConverter.ConvertToImportFormat(this.Value, CanonicalType.Boolean, null, out formattedValue))
            {
                string message = string.Empty;
                string valueChanged = createAction ? "has been set to false" : "has not been changed";

                if (string.IsNullOrEmpty(this.Value))
                {
                    message = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} element selection {1} because value is empty.",
                        instance?.NotificationEntityDisplayName + " " + elementPath.Replace("|", @"\"),
                        valueChanged);
                }
                else
                {
                    message = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} element selection {1} because value [{2}] is incorrect.",
                        instance?.NotificationEntityDisplayName + " " + elementPath.Replace("|", @"\"),
                        valueChanged,
                        this.Value);
                }

                NotificationHelper.SendNotification("Update", instance?.FullPath, message, "Instance", false);
                // Each rejected value adds one warning to the import summary.
                importResult.InstancesSummaryInfo.Warnings++;
            }
            else
            {
                // Value keeps the normalized form from here on, so later writes output it rather
                // than the raw input.
                this.Value = formattedValue;

                // The lookup uses an exact path match; if no exposed parameter matches, nothing is
                // set and false is returned.
                InstanceParameter exposedParameter = instance.ExposedParameters.FirstOrDefault(p => p.FullPath == fullPath);

                // A set is attempted only when the current expression differs from the normalized
                // value.
                if (exposedParameter != null && exposedParameter.Expression != this.Value)
                {
                    string oldValue = exposedParameter.Expression;

                    try
                    {
                        instance.SetParameterValue(fullPath, this.Value);

                        ActionData actionData = new ActionData
                        {
                            Attribute = fullPath.Replace("|", @"\"),
                            Entity = instance.FullPath,
                            EntityType = "Instance",
                            OldValue = oldValue,
                            NewValue = this.Value
                        };

                        // During a create action no property-change notification is sent;
                        // otherwise the old and new values are reported with '\' separators.
                        if (oldValue != this.Value && !createAction)
                        {
                            NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, instance.Identifier);
                        }

                        // The caller's list (passed by ref and expected non-null) collects element
                        // paths whose selection is now true.
                        if (this.Value.ToBool())
                        {
                            importedElementSelections.Add(elementPath);
                        }

                        // True is returned only here, when the parameter value was actually
                        // changed.
                        return true;
                    }
                    catch (IdentifierNotValidException e)
                    {
                        // On IdentifierNotValidException the previous expression is written back
                        // before the warning is sent. Other exceptions propagate to the caller.
                        instance.SetParameterValue(fullPath, oldValue);

                        string message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} parameter value is not set to {1} - " + e.Message,
                            exposedParameter.FullPath,
                            this.Value);

                        NotificationHelper.SendNotification("Update", instance.FullPath, message, "Instance", false);

                        importResult.InstancesSummaryInfo.Warnings++;
                        return false;
                    }
                }

                // An unchanged selection that is already true is still recorded, so the list ends
                // up holding every selection that is true after the call.
                if (exposedParameter != null && exposedParameter.Expression.ToBool())
                {
                    importedElementSelections.Add(elementPath);
                }
            }

            return false;
        }

        /// <summary>
        /// Get Parent Path
        /// </summary>
        /// <param name="elementRecord">The ParentERs</param>
        /// <returns>Retuns string</returns>
        private string GetParentPath(ElementRecord elementRecord)
        {
            // Recursion stops at the record whose parent is the root, so the root's identifier
            // never appears. For a chain Root > A > B called with B, the inner call on A returns
            // "A" and the result is "A|B". The caller must ensure
            // elementRecord.ParentElementRecord is not null.
            if (elementRecord.ParentElementRecord.ParentElementRecord == null)
            {
                return elementRecord.Identifier;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", this.GetParentPath(elementRecord.ParentElementRecord), "" + "|", elementRecord.Identifier);
        }

        #region Write

        /// <summary>
        /// Save data to the specified Xml serializer.
        /// </summary>
        /// <param name="writer">The Xml writer.</param>
        void IMultiExternalizable.Write(CompactXmlSerializer writer)
        {
            writer.Write("Name", this.Name, ValueMode.Required);
            writer.Write("Value", this.Value, ValueMode.Required);
        }

        /// <summary>
        /// Save data to the specified Csv serializer.
        /// </summary>
        /// <param name="writer">The Csv writer.</param>
        void IMultiExternalizable.Write(CsvSerializer writer)
        {
            // The writer's "IsHeader" value decides between the header row and the data row.
            if (writer.GetValue<bool>("IsHeader"))// isHeader Write the Name
            {
                // Header names mirror what Read parses: FullPath "A|B" with IsSelectable set
                // becomes "A.B.Enabled", and a non-selectable one gets ".Enabled(Non_Editable)".
                string add = this.IsSelectable ? ".Enabled" : ".Enabled(Non_Editable)";
                writer.Write("Name", this.FullPath.Replace("|", ".") + add);
            }
            else
            {
                // For data rows, Value is passed as both the label and the written value.
                writer.Write(this.Value, this.Value);
            }
        }

        #endregion

        #region Read

        /// <summary>
        /// Reads data from the specified Xml deserializer.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        void IMultiExternalizable.Read(CompactXmlDeserializer reader)
        {
            // Reads through these explicit overloads are rejected; records are read only through
            // Read(IReader).
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Reads data from the specified Xml deserializer.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        void IMultiExternalizable.Read(XmlDeserializer reader)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
