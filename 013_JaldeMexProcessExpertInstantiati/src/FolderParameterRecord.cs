/*
 * Holds one folder parameter's identifier, description and value as strings and copies them onto a
 * Folder. It also reads and writes them through IReader/IWriter. SetValues only creates a
 * parameter, while UpdateValues creates it if needed and then updates it. Both pass through
 * UpdateFolderParameter, which copies each field that changed and sends one property-change
 * notification per field. Read handles two record shapes: CompactXmlDeserializer fields are
 * unquoted by Unquote, and other readers are unescaped inline.
 */
using System;
using System.Linq;

namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Globalization;
    using Core;
    using Data.Externalization;
    using Instantiation.Transient;

    public class FolderParameterRecord : IExternalizable
    {
        public string Identifier { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// If a parameter with the same identifier already exists, it is left untouched, reported
        /// through a Create notification and counted as one folder warning. Otherwise a new
        /// parameter is created and filled, and the changed flag is discarded.
        /// </summary>
        public void SetValues(Folder folder, ImportResult importResult)
        {
            if (folder.Parameters.Any(p => p.Identifier == this.Identifier))
            {
                string message = string.Format(CultureInfo.InvariantCulture, "{0} is not created - parameter with same identifier {1} already exists.", this.Identifier, this.Identifier);
                NotificationHelper.SendNotification("Create", folder.FullPath + "\\" + this.Identifier, message, "Folder", false);
                importResult.FoldersSummaryInfo.Warnings++;
            }
            else
            {
                var parameter = folder.CreateFolderParameter(Identifier);
                this.UpdateFolderParameter(folder, parameter);
            }
        }
        /// <summary>
        /// The notified entity is the folder path and the parameter identifier joined by a
        /// backslash, e.g. folder Root\A and identifier P1 give Root\A\P1.
        /// </summary>
        private static void SendPropertyNotification(string oldValue, string attribute, string newValue, FolderParameter folderParameter, Folder folder)
        {
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(new Data.ActionData
            {
                Entity = folder.FullPath + "\\" + folderParameter.Identifier,
                EntityType = "Folder",
                Attribute = attribute,
                OldValue = oldValue,
                NewValue = newValue
            }, folderParameter.Identifier);
        }
        /// <summary>
        /// A missing parameter is created before First looks it up. When Identifier is null or
        /// empty nothing is created, so First throws InvalidOperationException unless a parameter
        /// with that identifier already exists. Returns whether any field changed.
        /// </summary>
        public bool UpdateValues(Folder folder, ImportResult importResult)
        {
            if (!(folder.Parameters.Any(p => p.Identifier == this.Identifier)) && !string.IsNullOrEmpty(this.Identifier))
            {
                folder.CreateFolderParameter(this.Identifier);
            }
            FolderParameter folderParameter = folder.Parameters.First(p => p.Identifier == this.Identifier);
            return this.UpdateFolderParameter(folder, folderParameter);
        }
        private bool UpdateFolderParameter(Folder folder, FolderParameter folderParameter)
        {
            bool isChanged = false;
            // Values that differ only as null, empty or whitespace count as equal: a stored null
            // and an incoming "" cause no assignment and no notification.
            if (folderParameter.Description != this.Description)
            {
                if (!(string.IsNullOrWhiteSpace(folderParameter.Description) && string.IsNullOrWhiteSpace(this.Description)))
                {
                    string oldValue = folderParameter.Description;
                    folderParameter.Description = this.Description;
                    isChanged = true;
                    SendPropertyNotification(oldValue, "Description", folderParameter.Description, folderParameter, folder);
                }
            }
            if (folderParameter.Value != this.Value)
            {
                if (!(string.IsNullOrWhiteSpace(folderParameter.Value) && string.IsNullOrWhiteSpace(this.Value)))
                {
                    string oldValue = folderParameter.Value;
                    folderParameter.Value = this.Value;
                    if (!isChanged)
                    {
                        isChanged = true;
                    }
                    SendPropertyNotification(oldValue, "Value", folderParameter.Value, folderParameter, folder);
                }
            }
            return isChanged;
        }


        public void Read(IReader reader)
        {
            // The compact XML form stores each field under its own name, using the doubled-quote
            // escaping that Write produces.
            if (reader is CompactXmlDeserializer)
            {
                this.Identifier = reader.Read<string>("Identifier", ValueMode.Optional);
                this.Description = Unquote(reader.Read<string>("Description", ValueMode.Optional));
                this.Value = Unquote(reader.Read<string>("Value", ValueMode.Optional));
            }
            else
            {
                // Other readers expose all column names as one comma-separated string. Each column
                // is matched case-insensitively by substring, so any name containing $identifier,
                // $description or $value is picked up. A null name list leaves every field unset.
                string[] comaValues = reader.PeekName()?.Split(',');
                if (comaValues != null)
                    foreach (string param in comaValues)
                    {
                        if (param.ToLower().Contains("$identifier"))
                        {
                            this.Identifier = reader.Read<string>(param);
                        }
                        else if (param.ToLower().Contains("$description"))
                        {
                            string value = reader.Read<string>(param);
                            if (!string.IsNullOrEmpty(value))
                            {
                                // Doubled quotes are collapsed before the outer quotes are
                                // removed, so raw "a,""b""" becomes "a,"b"" and then a,"b". The
                                // outer pair is removed only when the text still holds a comma or
                                // quote and both starts and ends with a quote.
                                value = value.Replace("\"\"", "\"");
                                if (value.Contains(",") || value.Contains("\""))
                                {
                                    if (value.StartsWith("\"") && (value.EndsWith("\"")))
                                    {
                                        value = value.Substring(0, value.Length - 1);
                                        value = value.Substring(1, value.Length - 1);
                                    }
                                }
                            }
                            this.Description = value;
                        }
                        else if (param.ToLower().Contains("$value"))
                        {
                            string value = reader.Read<string>(param);
                            if (!string.IsNullOrEmpty(value))
                            {
                                value = value.Replace("\"\"", "\"");
                                if (value.Contains(",") || value.Contains("\""))
                                {
                                    if (value.StartsWith("\"") && (value.EndsWith("\"")))
                                    {
                                        value = value.Substring(0, value.Length - 1);
                                        value = value.Substring(1, value.Length - 1);
                                    }
                                }
                            }
                            this.Value = value;
                        }
                    }
            }
        }
        /// <summary>
        /// Removes one outer pair of quotes and then collapses doubled quotes, e.g. "a,""b""" gives
        /// a,"b". A lone " is returned unchanged because the length must exceed one.
        /// </summary>
        private static string Unquote(string value)
        {
            if (!string.IsNullOrEmpty(value) && value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
            }
            return value;
        }
        public void Write(IWriter writer)
        {
            // Reverses Read: quotes are doubled, and the text is wrapped in quotes when it holds a
            // comma or quote, so a,"b" is written as "a,""b""". The escaped text is stored back
            // into Value and Description, so the object keeps the quoted form after writing.
            if (!string.IsNullOrEmpty(this.Value))
            {
                this.Value = this.Value.Replace("\"", "\"\"");
                this.Value = (this.Value.Contains(",")) || (this.Value.Contains("\"")) ? string.Format("\"{0}\"", this.Value) : this.Value;
            }
            if (!string.IsNullOrEmpty(this.Description))
            {
                this.Description = this.Description.Replace("\"", "\"\"");
                this.Description = (this.Description.Contains(",")) || (this.Description.Contains("\"")) ? string.Format("\"{0}\"", this.Description) : this.Description;
            }
            writer.Write<string>("Identifier", this.Identifier, ValueMode.Optional);
            writer.Write<string>("Description", this.Description, ValueMode.Optional);
            writer.Write<string>("Value", this.Value, ValueMode.Optional);
        }
    }
}
