/*
 * Holds one instance parameter as a dotted identifier and an exported text value. The constructor
 * converts the parameter's platform expression into invariant export text. `SetValue` finds the
 * live parameter in the dictionary from `InstanceRecord.GetExposedParameters`, converts the text
 * back, and applies it to the instance. A rejected identifier rolls the change back, and changes
 * and warnings are reported through `NotificationHelper` and `importResult`. `Read` and `Write`
 * cover XML and CSV, and the CSV path doubles or strips quotes on values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.DataTypeUtils;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public partial class ParameterRecord: IExternalizable, IMultiExternalizable
    {
        /// <summary>
        /// Replaces the "|" path separator in identifiers and in the keys built by
        /// `InstanceRecord.GetExposedParameters`, so both sides match.
        /// </summary>
        internal const string XmlPathSeperator = ".";

        public string Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// Used as the CSV header; non-system parameters get a prefix, e.g. "Speed" becomes
        /// "Parameter.Speed", while "$System" ones keep the bare identifier.
        /// </summary>
        public string IdentifierConfig
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public ParameterRecord(InstanceParameter parameter, Instance instance)
        {
            this.Identifier = parameter.FullPath.Replace("|", XmlPathSeperator);

            if (parameter.Category == "$System")
            {
                this.IdentifierConfig = this.Identifier;
            }
            else
            {
                this.IdentifierConfig = "Parameter." + this.Identifier;
            }

            // For "$Area" a value is recorded only when the instance has a parent and the area
            // differs from the parent's; otherwise `Value` stays null.
            if (parameter.Identifier == "$Area")
            {
                if (instance.Parent != null)
                {
                    if (parameter.Value != instance.Parent.Area)
                    {
                        this.Value = ConvertFromPlatformToInvariantCultureFormat(parameter);
                    }
                }
            }
            else
            {
                this.Value = ConvertFromPlatformToInvariantCultureFormat(parameter);
            }
        }

        /// <summary>
        /// Returns true only when the instance actually took a new value. It returns false when the
        /// identifier is not in the dictionary or is "$Name", when conversion fails, when the value
        /// is unchanged, or when it is rejected.
        /// </summary>
        public bool SetValue(Instance instance, ImportResult importResult, Dictionary<string, InstanceParameter> parameters)
        {
            //Getting Key
            InstanceParameter parameter;
            if (parameters.TryGetValue(this.Identifier, out parameter))
            {
                //Do not allow to change instance name
                if (parameter.Identifier != "$Name")
                {
                    return SetParameterValue(instance, importResult, parameter);

                }
            }
            return false;
        }

        private bool SetParameterValue(Instance instance, ImportResult importResult, InstanceParameter parameter)
        {
            // A backslash-separated path is used only in notification text.
            var fullPath = parameter.FullPath.Replace("|", "\\");

            string convertedValue;
            if (ConvertToPlatformFormat(parameter, this.Value, out convertedValue))
            {
                // An identical expression is skipped with no notification and no warning.
                if (parameter.Expression != convertedValue)
                {

                    // The old export value is taken before the expression is overwritten, so the
                    // notification can show both old and new values.
                    var oldValue = ConvertFromPlatformToInvariantCultureFormat(parameter);
                    var oldExpression = parameter.Expression;
                    parameter.Expression = convertedValue;
                    try
                    {
                        instance.SetParameterValue(parameter);

                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(new ActionData
                        {
                            Attribute = fullPath,
                            Entity = instance.FullPath,
                            EntityType = "Instance",
                            OldValue = oldValue,
                            NewValue = this.Value
                        }, instance.Identifier);
                        return true;
                    }
                    catch (IdentifierNotValidException exception)
                    {
                        // Restores and reapplies the previous expression so the instance stays as
                        // it was, then counts one warning.
                        parameter.Expression = oldExpression;
                        //rollback
                        instance.SetParameterValue(parameter);
                        var message = string.Format(CultureInfo.InvariantCulture, "{0} parameter value is not set to {1} - " + exception.Message, fullPath, this.Value);
                        NotificationHelper.SendNotification("Update", instance.FullPath, message, "Instance", false);
                        importResult.InstancesSummaryInfo.Warnings++;
                    }
                }
            }
            else
            {
                // Conversion failed, so the parameter is left untouched and one warning is
                // counted.
                var message = string.Format(CultureInfo.InvariantCulture, "{0} parameter has not been changed because value [{1}] is incorrect.", fullPath, this.Value);
                NotificationHelper.SendNotification("Update", instance.FullPath, instance?.NotificationEntityDisplayName + " " + message, "Instance", false);
                importResult.InstancesSummaryInfo.Warnings++;
            }
            return false;
        }

        public void Read(IReader reader)
        {
            var deserializer = reader as XmlDeserializer;
            if (deserializer != null)
            {
                this.Identifier = reader.Read<string>("Identifier", Constants.ValueMode.M);
                this.Value = reader.Read<string>("Value", Constants.ValueMode.M);
            }
            else
            {
                // For CSV, `Parameters.Read` sets `ElementHeader` to the column being read before
                // this runs.
                var elementHeader = ((CsvDeserializer)reader).ElementHeader;
                // If data has BOM characters, property names will get mutated. So, custom logic to verify identifiers as well.
                if (("$InstanceName$Description$Area".Contains(elementHeader)
                     || !elementHeader.Contains(XmlPathSeperator)))
                {
                    // The first test is a substring check on the joined system names, so the three
                    // system headers, or any header without a ".", are used whole; "$InstanceName"
                    // becomes "$Name".
                    this.Identifier = elementHeader == "$InstanceName" ? "$Name" : elementHeader;
                }
                else
                {
                    // Drops everything up to the first ".", e.g. "Parameter.Speed" becomes
                    // "Speed", which reverses the prefix added to `IdentifierConfig`.
                    this.Identifier = elementHeader == "$InstanceName" ? "$Name" : elementHeader.Substring(elementHeader.IndexOf(XmlPathSeperator[0]) + 1);
                }

                this.Value = reader.Read<string>(((CsvDeserializer)reader).ElementHeader, (string)null);

                //Data case "Symb1\r\nSymb2"." There is "." because symbols are attributes of one element.
                // It is also true for arrays of parameters (e.g. $Availability.Value.0_0), it is an attribute of element "Availability".
                if (!string.IsNullOrEmpty(this.Value))
                {
                    //Replace "" by "
                    this.Value = this.Value.Replace("\"\"", "\"");

                    // This unbraced `if` guards the next one: the outer quotes are stripped only
                    // when the value holds a comma or quote and both starts and ends with a quote,
                    // e.g. "a,b" in quotes becomes a,b; line breaks become spaces only in that
                    // case.
                    if(this.Value.Contains(",") || this.Value.Contains("\""))
                    if (this.Value.StartsWith("\"") &&
                        this.Value.EndsWith("\""))
                    {
                        this.Value = this.Value.Substring(0, this.Value.Length - 1);
                        this.Value = this.Value.Substring(1, this.Value.Length - 1);
                        this.Value = this.Value.Replace("\r\n", " ");
                        this.Value = this.Value.Replace("\n", " ");
                    }
                }
                
            }
        }

        /// <summary>
        /// The overload is chosen at runtime from the writer's actual type, which sends compact XML
        /// and CSV writers to their own `Write` methods below.
        /// </summary>
        public void Write(IWriter writer)
        {
            ((IMultiExternalizable)this).Write((dynamic)writer);
        }

        /// <summary>
        /// "$Area" is returned as its raw expression; for other types, the enumeration list is
        /// passed only for enum parameters so the converter can map their values.
        /// </summary>
        private static string ConvertFromPlatformToInvariantCultureFormat(InstanceParameter parameter)
        {
            if (parameter.Identifier == "$Area")
            {
                return parameter.Expression;
            }

            IList<Enumeration> enumerations = null;
            if (parameter.Type == CanonicalType.Enum)
            {
                enumerations = parameter.Enumerations;
            }
            string convertedValue;
            ImportExportDataConverter.ConvertToExportFormat(parameter.Expression, parameter.Type, enumerations, out convertedValue);

            return convertedValue;
        }

        /// <summary>
        /// "$Area" and "$Name" pass through unchanged and always succeed; other values succeed only
        /// if the converter accepts them for the parameter's type.
        /// </summary>
        private static bool ConvertToPlatformFormat(InstanceParameter parameter, string value, out string convertedValue)
        {
            if (parameter.Identifier == "$Area"
                || parameter.Identifier == "$Name")
            {
                convertedValue = value;
                return true;
            }

            IList<Enumeration> enumerations = null;
            if (parameter.Type == CanonicalType.Enum)
            {
                enumerations = parameter.Enumerations;
            }
            return ImportExportDataConverter.ConvertToImportFormat(value, parameter.Type, enumerations, out convertedValue);
        }

        public void Write(CompactXmlSerializer writer)
        {
            writer.Write("Identifier", this.Identifier, Constants.ValueMode.M);
            writer.Write("Value", this.Value, Constants.ValueMode.M);
        }

        /// <summary>
        /// "$Name" records write nothing at all. Header rows write `IdentifierConfig`, and value
        /// rows write the escaped value, which also overwrites `Value` itself.
        /// </summary>
        public void Write(CsvSerializer writer)
        {
            //Intrumenation config file header confirmness
            if (this.IdentifierConfig != "$Name")
            {
                if (writer.GetValue<bool>("IsHeader"))
                {
                    writer.Write("Identifier", this.IdentifierConfig);
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.Value))
                    {
                        //Replace " by ""
                        this.Value = this.Value.Replace("\"", "\"\"");
                        bool containsComma = this.Value.Contains(",");

                        // Example: a,"b becomes a,""b after doubling quotes, then gets wrapped as
                        // "a,""b" because it contains a comma.
                        this.Value = containsComma || this.Value.Contains("\"") ? string.Format("\"{0}\"", this.Value) : this.Value;

                        //Data case "Symb1\r\nSymb2"." There is "." because symbols are attributes of one element.
                        this.Value = this.Value.Replace("\r\n", " ");
                        this.Value = this.Value.Replace("\n", " ");
                    }
                    writer.Write("Value", this.Value);
                }
            }
        }

    }
}
