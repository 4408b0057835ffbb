/*
 * Holds a folder's identifier, alias, description, area and parameters as a record that can be
 * written to XML or CSV, read back, and applied to a live Folder. The constructor takes a snapshot
 * of a Folder with the action "Create". ReadAttributes and ReadContents fill the fields from a
 * reader. SetValues and UpdateValues push the fields back onto a folder through
 * SetFolderProperties, sending a property-change notification for each value that changes, and
 * then hand each parameter record the same folder. Write goes through an externalizable object
 * built around this record, while WriteXml and WriteCsv write the fields directly.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System;
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using System.Linq;

    public class FolderRecord : IExternalizable
    {
        /// <summary>
        /// ReadContents switches on lower-cased element names, so the lower-case constants serve as
        /// case labels and the capitalised ones are the keys passed to the reader and writer.
        /// </summary>
        protected const string AreaLabel = "Area";
        protected const string AreaLabelLower = "area";
        protected const string DollerAreaLabel = "$Area";
        protected const string DollerAreaLabelsmall = "$area";
        protected const string FolderParametersLabel = "Parameters";
        protected const string FolderParametersLabelLower = "parameters";
        /// <summary>
        /// Holds the folder's Key as a string. It is written only as the UID attribute, and only
        /// when IncludeUidAttribute is set.
        /// </summary>
        private string folderUid;
        public string Identifier { get; set; }

        public string Action { get; set; }

        public string Alias { get; set; }

        public string Description { get; set; }

        public string Area { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// A null alias or description becomes an empty string, so SetFolderProperties later
        /// compares against "" rather than null.
        /// </summary>
        public FolderRecord(Folder folder)
        {
            this.Identifier = folder.Identifier;
            this.Action = "Create";
            this.folderUid = folder.Key.ToString();
            this.Alias = folder.Alias == null ? string.Empty : folder.Alias;
            this.Description = folder.Description == null ? string.Empty : folder.Description;
            // Area is kept only when the folder has a parent with a different area. For example,
            // parent area "A" and folder area "A" gives an empty Area, as does a folder with no
            // parent. SetFolderProperties ignores a blank Area, so an inherited area is never
            // written back explicitly.
            this.Area = (folder.Parent != null && folder.Area != folder.Parent.Area) ? folder.Area : string.Empty;
            // folder.Parameters must be non-null here, otherwise Select throws. Each parameter is
            // copied into a FolderParameterRecord with its identifier, description and value.
            this.Parameters = folder.Parameters.Select(parameter => new FolderParameterRecord() { Identifier = parameter.Identifier, Description = parameter.Description, Value = parameter.Value }).ToList();
            // The externalizable receives this record, and Write delegates to it.
            this.FolderRecordExternalizable = new JaldeMex.FolderRecordExternalizable(this);
        }

        /// <summary>
        /// May be replaced wholesale by ReadContents, so SetValues and UpdateValues check it for
        /// null before use.
        /// </summary>
        private IList<FolderParameterRecord> Parameters { get; set; }

        private IMultiExternalizable FolderRecordExternalizable { get; set; }

        /// <summary>
        /// False by default. When true, WriteAttributes adds the UID attribute.
        /// </summary>
        public bool IncludeUidAttribute { get; set; }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="importResult">The import result.</param>
        protected virtual void SetValues(Folder folder, ImportResult importResult)
        {
            // Folder-level properties are applied first, then every parameter record. The modified
            // flag from SetFolderProperties is discarded here.
            this.SetFolderProperties(folder, importResult);

            if (this.Parameters != null)
            {
                foreach (var parameter in this.Parameters)
                {
                    parameter.SetValues(folder, importResult);
                }
            }
        }

        /// <summary>
        /// Builds the ActionData with the folder's full path as the entity and "Folder" as the
        /// entity type, tagged with the folder identifier.
        /// </summary>
        private static void SendPropertyNotification(string oldValue, string attribute, string newValue, Folder folder)
        {
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(
                       new JaldeMex.ProcessExpert.Data.ActionData() { Entity = folder.FullPath, EntityType = "Folder", Attribute = attribute, OldValue = oldValue, NewValue = newValue }, folder.Identifier);
        }

        /// <summary>
        /// Updates the values.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="isEmptyParameter">Returns true if any of the Parameter is Empty</param>
        /// <returns>Indicates if the the folder has been modified.</returns>
        protected virtual bool UpdateValues(Folder folder, ImportResult importResult, out bool isEmptyParameter)
        {
            // isEmptyParameter is true when any parameter record has a null or empty identifier.
            // Such records are skipped in the loop below rather than applied.
            if (this.Parameters != null)
            {
                if (this.Parameters.Any(p => string.IsNullOrEmpty(p.Identifier)))
                {
                    isEmptyParameter = true;
                }
                else
                {
                    isEmptyParameter = false;
                }
            }
            else
            {
                isEmptyParameter = false;
            }
            // The folder properties decide the starting value of the modified flag, and the
            // parameters can only turn it from false to true.
            var folderModified = this.SetFolderProperties(folder, importResult);

            if (this.Parameters != null)
            {
                foreach (var parameter in this.Parameters)
                {
                    if (!string.IsNullOrEmpty(parameter.Identifier))
                    {
                        // UpdateValues is called for every named parameter even after
                        // folderModified is already true, so all parameter updates are applied.
                        // The flag only accumulates.
                        var paramModified = parameter.UpdateValues(folder, importResult);

                        if (folderModified == false)
                        {
                            if (paramModified == true)
                            {
                                folderModified = true;
                            }
                        }
                    }
                }
            }

            return folderModified;
        }

        /// <summary>
        /// Compares alias, area and description with the folder, assigns each one that differs, and
        /// returns whether at least one assignment succeeded.
        /// </summary>
        private bool SetFolderProperties(Folder folder, ImportResult importResult)
        {
            var changesMade = false;
            if (folder.Alias != this.Alias)
            {
                // Two blank values count as equal. For example, folder alias null and record alias
                // "" differ by reference but are both blank, so nothing is assigned and no
                // notification is sent.
                if (!string.IsNullOrWhiteSpace(folder.Alias) || !string.IsNullOrWhiteSpace(this.Alias))
                {
                    string previousAlias = folder.Alias;
                    try
                    {
                        // If the new alias breaks identifier uniqueness, the setter throws. The
                        // old alias is then restored, a warning notification is sent and the
                        // folder warning count rises by one. changesMade stays unset, because the
                        // throw comes before it.
                        folder.Alias = this.Alias;
                        changesMade = true;
                        SendPropertyNotification(previousAlias, "Alias", folder.Alias, folder);
                    }
                    catch (JaldeMex.ProcessExpert.Core.Exceptions.IdentifierNotValidException)
                    {
                        folder.Alias = previousAlias;
                        string messageString = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "{0} alias [{1}] is not updated - resulted in instance identifier uniqueness violation.",
                            this.Identifier,
                            this.Alias);
                        NotificationHelper.SendNotification("Update", folder.FullPath, messageString, "Folder", false);
                        importResult.FoldersSummaryInfo.Warnings++;
                    }
                }
            }

            // Only a non-blank record area is applied, so an empty Area never clears the folder's
            // area.
            if (folder.Area != this.Area && !string.IsNullOrWhiteSpace(this.Area))
            {
                var previousArea = folder.Area;
                folder.Area = this.Area;
                if (!changesMade)
                {
                    changesMade = true;
                }

                SendPropertyNotification(previousArea, FolderRecord.AreaLabel, folder.Area, folder);
            }

            // Uses the same blank-equals-blank rule as Alias, but without any exception handling.
            if (folder.Description != this.Description)
            {
                if (!string.IsNullOrWhiteSpace(folder.Description) || !string.IsNullOrWhiteSpace(this.Description))
                {
                    var previousValue = folder.Description;
                    folder.Description = this.Description;
                    if (!changesMade)
                    {
                        changesMade = true;
                    }

                    SendPropertyNotification(previousValue, "Description", folder.Description, folder);
                }
            }

            return changesMade;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public virtual void Read(IReader reader)
        {
            // Only Identifier and Action come from attributes. The remaining fields are filled by
            // ReadContents.
            this.ReadAttributes(reader);
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="list">The list.</param>
        /// <param name="header">The header.</param>
        public virtual void Read(IReader reader, List<object> list, string[] header)
        {
            // This overload reads the same attributes as the single-argument Read.
            this.ReadAttributes(reader);
        }

        /// <summary>
        /// Reads the attributes.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadAttributes(IReader reader)
        {
            // CompactXmlDeserializer reads plain mandatory names. Other readers use the
            // "$Identifier" and ":$Action" keys, matching the $-prefixed names that ReadContents
            // handles.
            if (reader is CompactXmlDeserializer)
            {
                this.Identifier = reader.Read<string>("Identifier", ValueMode.Mandatory);
                this.Action = reader.Read<string>("Action", ValueMode.Mandatory);
            }
            else
            {
                this.Identifier = reader.Read<string>("$Identifier");
                this.Action = reader.Read<string>(":$Action");
            }
        }

        /// <summary>
        /// Reads the contents.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementName">Name of the element.</param>
        protected virtual void ReadContents(IReader reader, string elementName)
        {
            // Lower-casing makes the match case-insensitive. Plain names are read with the
            // capitalised key, and $-prefixed names with the element name exactly as received.
            switch (elementName.ToLower())
            {
                case "alias":
                    this.Alias = reader.Read<string>("Alias");
                    break;
                case "$alias":
                    this.Alias = reader.Read<string>(elementName);
                    break;
                case "description":
                    this.Description = reader.Read<string>("Description");
                    break;
                case "$description":
                    // Reverses the quoting that WriteCsv applies. Doubled quotes are collapsed
                    // first, then the outer quotes are stripped if the text contains a comma or a
                    // quote. For example, "a, ""b""" becomes a, "b".
                    string description = reader.Read<string>(elementName);
                    if (!string.IsNullOrEmpty(description))
                    {
                        description = description.Replace("\"\"", "\"");
                        if (description.Contains(",") || description.Contains('\"'))
                        {
                            if (description.StartsWith("\"") && description.EndsWith("\""))
                            {
                                // Removes the last character, and the next line removes the first.
                                description = description.Substring(0, description.Length - 1);
                                description = description.Substring(1, description.Length - 1);
                            }
                        }
                    }

                    this.Description = description;
                    break;
                case AreaLabelLower:
                    this.Area = reader.Read<string>(FolderRecord.AreaLabel);
                    break;
                case DollerAreaLabelsmall:
                    this.Area = reader.Read<string>(elementName);
                    break;
                case FolderParametersLabelLower:
                    // A "parameters" element replaces the whole parameter list with the list read
                    // under the "Parameters" key.
                    this.Parameters = reader.Read<IList<FolderParameterRecord>>(FolderRecord.FolderParametersLabel);
                    break;
                default:
                    // Any other element whose name contains "parameter" in any case is read as an
                    // optional, multiple list, replacing any list read before.
                    if (elementName.ToLower().Contains("Parameter".ToLower()))
                    {
                        this.Parameters = reader.Read<IList<FolderParameterRecord>>(elementName, ValueMode.Optional | ValueMode.Multiple);
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void Write(IWriter writer)
        {
            // The dynamic cast lets the externalizable's Write overload be chosen at run time from
            // the writer's concrete type.
            this.FolderRecordExternalizable.Write((dynamic)writer);
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void WriteXml(IWriter writer)
        {
            // Attributes are written before contents.
            this.WriteAttributes(writer);
            this.WriteContents(writer);
        }

        /// <summary>
        /// Writes the CSV.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void WriteCsv(IWriter writer)
        {
            // Changes Description in place: quotes are doubled, then the text is wrapped in quotes
            // if it contains a comma or a quote. For example, a, "b" becomes "a, ""b""". Calling
            // WriteCsv twice quotes the text again.
            if (!string.IsNullOrEmpty(this.Description))
            {
                this.Description = this.Description.Replace("\"", "\"\"");
                this.Description = (this.Description.Contains(",") || this.Description.Contains('\"')) ? string.Format("\"{0}\"", this.Description) : this.Description;
            }

            // Columns are written in a fixed order: action, location, identifier, alias,
            // description, area, parameters.
            writer.Write("WithoutLeadingComma", this.Action);
            // Location and Identifier must be non-null before they are trimmed, and the
            // constructor does not set Location.
            writer.Write("Location", this.Location.TrimStart().TrimEnd());
            writer.Write("Identifier", this.Identifier.TrimStart().TrimEnd());
            writer.Write("Alias", this.Alias);
            writer.Write("Description", this.Description);
            writer.Write(AreaLabel, this.Area);
            writer.Write(FolderParametersLabel, this.Parameters, new OptionCollection());
        }

        /// <summary>
        /// Writes the attributes.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteAttributes(IWriter writer)
        {
            // Identifier and Action are mandatory. UID is added only when IncludeUidAttribute is
            // true.
            writer.Write("Identifier", this.Identifier, ValueMode.Mandatory);
            writer.Write("Action", this.Action, ValueMode.Mandatory);
            if (this.IncludeUidAttribute)
            {
                writer.Write("UID", this.folderUid, ValueMode.Mandatory);
            }
        }

        /// <summary>
        /// Writes the contents.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteContents(IWriter writer)
        {
            writer.Write("Alias", this.Alias);
            writer.Write("Description", this.Description);
            writer.Write(AreaLabel, this.Area);

            // The hook for derived classes writes its elements after area and before the parameter
            // list.
            this.WriteAdditionalProperties(writer);

            writer.Write(FolderParametersLabel, this.Parameters);
        }

        /// <summary>
        /// Reads the addition properties.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected virtual void ReadAdditionalProperties(IReader reader)
        {
        }

        /// <summary>
        /// Writes the additional properties.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected virtual void WriteAdditionalProperties(IWriter writer)
        {
        }
    }
}
