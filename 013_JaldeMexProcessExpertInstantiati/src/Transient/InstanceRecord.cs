/*
 * Captures one instance's location, identifier and exposed interfaces as a record that can be read
 * from or written to XML or CSV. The constructor takes a snapshot of an `Instance`.
 * `GetExposedParameters` builds a dictionary of that instance's parameters keyed by dotted path on
 * its first call and keeps it. `Read` and `Write` handle the fixed fields and call virtual hooks
 * so subclasses can add their own attributes. `WriteCsv` writes the identifier, then the subclass
 * attributes, then the location, as either a header row or a value row depending on the writer's
 * `IsHeader` flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.DataTypeUtils;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public class InstanceRecord: IExternalizable
    {
        protected const string InterfacesLabel = "Interfaces";
        protected const string InterfacesLabelLower = "interfaces";
        /// <summary>
        /// Cache filled on the first `GetExposedParameters` call; later calls return this same
        /// dictionary and ignore the instance they are given.
        /// </summary>
        private Dictionary<string, InstanceParameter> parameters;
        private string identifier;

        public string Location { get; private set; }

        public string InstanceAction { get; set; }

        public IEnumerable<InterfaceRecord> InterfaceRecords { get; protected set; }

        public string Identifier => this.identifier;

        public InstanceRecord(Instance instance)
        {
            Location = instance.Parent.FullPath;
            // `Select` is deferred, so each enumeration of `InterfaceRecords` reads
            // `instance.ExposedInterfaces` again and creates new `InterfaceRecord` objects.
            InterfaceRecords = instance.ExposedInterfaces.Select(interf => new InterfaceRecord(interf));
            identifier = instance.Identifier;
        }

        public Dictionary<string, InstanceParameter> GetExposedParameters(Instance instance)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, InstanceParameter>();
                foreach (var parameter in instance.ExposedParameters)
                {
                    // Keys use the same dotted form as `ParameterRecord.Identifier`, e.g.
                    // "Group|Speed" becomes "Group.Speed", so imported records can be matched by
                    // name; `Dictionary.Add` throws if two parameters map to the same key.
                    var parameterName = parameter.FullPath.Replace("|", ParameterRecord.XmlPathSeperator);
                    parameters.Add(parameterName, parameter);
                }
            }
            return parameters;
        }

        protected virtual bool SetValues(Instance instance, ImportResult importResult, bool createAction)
        {
            return false;
        }

        public virtual void Read(IReader reader)
        {
            // The Action attribute is read only from XML; a CSV reader leaves `InstanceAction`
            // unchanged.
            if(reader is XmlDeserializer)
            {
                this.InstanceAction = reader.Read<string>("Action", Constants.ValueMode.M);
            }
            this.OnReadAttributes(reader);
        }

        protected virtual void ReadContents(IReader reader, string elementName)
        {
            // The three checks are independent: "Location" must match case exactly and is not
            // trimmed, while "$location" and ":$Action" match in any case and are trimmed.
            if (elementName == "Location")
            {
                this.Location = reader.Read<string>("Location");
            }
            if (elementName.Equals("$location", StringComparison.OrdinalIgnoreCase))
            {
                this.Location = reader.Read<string>(elementName).Trim();
            }
            if (elementName.Equals(":$Action", StringComparison.OrdinalIgnoreCase))
            {
                this.InstanceAction = reader.Read<String>(elementName).Trim();
            }
        }

        

        public virtual void Write(IWriter writer)
        {
            // Always writes "Create", whatever `InstanceAction` holds.
            writer.Write("Action", "Create", Constants.ValueMode.M);
            this.OnWriteAttributes(writer);
            writer.Write("Location", this.Location);
        }

        public void WriteCsv(CsvSerializer writer)
        {
            if (writer.GetValue<bool>("IsHeader"))
            {
                writer.Write("$Identifier", "$Identifier(Non_Editable)");
            }
            else
            {
                // The key is the raw identifier and the value is the identifier with surrounding
                // whitespace removed.
                writer.Write(this.identifier, this.identifier.TrimStart().TrimEnd());
            }
            // Subclass attributes are written between the identifier and location columns in both
            // header and value rows, so the columns stay aligned.
            this.OnWriteAttributes(writer);
            if (writer.GetValue<bool>("IsHeader"))
            {
                writer.Write("$Location", "$Location");
            }
            else
            {
                writer.Write(this.Location, this.Location.TrimStart().TrimEnd());
            }
        }

        protected virtual void OnReadAttributes(IReader reader)
        {

        }

        protected virtual void OnWriteAttributes(IWriter writer)
        {
        }

        /// <summary>
        /// `First` throws `InvalidOperationException` when parameters exist but there is no
        /// "$System" category; an empty string comes back when there are no parameters or no
        /// "$Name" record.
        /// </summary>
        public static string GetName(ElementRecord rootRecord)
        {
            var parameters = rootRecord.Parameters;
            if (parameters != null)
            {
                var nameParam = parameters.Categories.First(cat => cat.Category == "$System").ParameterRecords.FirstOrDefault(param => param.Identifier == "$Name");
                if(nameParam != null)
                {
                    return nameParam.Value;
                }
            }
            return string.Empty;
        }
    }
}
