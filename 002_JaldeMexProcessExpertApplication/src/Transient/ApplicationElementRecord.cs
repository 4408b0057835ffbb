namespace JaldeMex.ProcessExpert.Application.Transient
{
    using System.Collections.Generic;
    using System.Linq;
    using Data.Externalization;
    using Instantiation;
    using Instantiation.Transient;

    /// <summary>
    /// The element tree of an application instance in import/export: the root stands for the instance,
    /// each child for one of its exposed elements, holding the parameters and the selections of the
    /// optional elements directly below it.
    /// </summary>
    public class ApplicationElementRecord : ElementRecord
    {
        private const string SelectionParameter = "$Selection";

        /// <summary>
        /// Used when the record is read from a file.
        /// </summary>
        public ApplicationElementRecord()
        {
            this.Elements = new List<ApplicationElementRecord>();
        }

        /// <summary>
        /// Builds the record of the instance (parent null) with the records of all its elements.
        /// includeAllElements also lists every element (optional or not) in AllElements, as the CSV
        /// columns need.
        /// </summary>
        public ApplicationElementRecord(ApplicationInstance appInstance, ApplicationElementRecord parent, bool includeAllElements)
            : this(appInstance, null, parent, includeAllElements)
        {
        }

        private ApplicationElementRecord(Instance instance, InstanceStruct element, ApplicationElementRecord parent, bool includeAllElements)
        {
            this.ParentElementRecord = parent;
            var path = element == null ? string.Empty : element.FullPath;
            if (element == null)
            {
                this.Identifier = instance.Identifier;
                this.TemplateIdentifier = instance.TemplateIdentifier;
                this.TemplateVersion = instance.Template == null ? null : instance.Template.Version.ToString();
                this.FullPath = instance.FullPath;
            }
            else
            {
                this.Identifier = element.Identifier;
                this.TemplateIdentifier = element.Template == null ? null : element.Template.Identifier;
                this.TemplateVersion = element.Template == null || element.Template.Version == null ? null : element.Template.Version.ToString();
                this.FullPath = instance.FullPath + "|" + path;
            }

            // The parameters of this level, by category; the instance always has its $System category.
            var categories = instance.ExposedParameters
                .Where(p => (p.ParentPath ?? string.Empty) == path && p.Identifier != SelectionParameter)
                .GroupBy(p => p.Category)
                .Select(g =>
                {
                    var category = new CategorizedParameters { Category = g.Key };
                    category.InitializeParameterRecords(g.Select(p => new ParameterRecord(p, instance)).ToList());
                    return category;
                }).ToList();
            if (element == null && categories.All(c => c.Category != "$System"))
            {
                var system = new CategorizedParameters { Category = "$System" };
                system.InitializeParameterRecords(new List<ParameterRecord>());
                categories.Add(system);
            }

            this.Parameters = new Parameters(categories);

            var children = instance.ExposedElements.Where(e => (e.ParentPath ?? string.Empty) == path).OrderBy(e => e.Order).ToList();
            var selections = children.Where(e => e.IsOptional).Select(e => CreateSelection(instance, e)).ToList();
            var allElements = includeAllElements ? instance.ExposedElements.OrderBy(e => e.FullPath).Select(e => CreateSelection(instance, e)).ToList() : null;
            this.SetElementSelections(selections, allElements);
            this.Elements = children.Select(e => new ApplicationElementRecord(instance, e, this, false)).ToList();
            this.SetParentElementRecord();
        }

        /// <summary>
        /// Gets the records of the elements directly below this one.
        /// </summary>
        public IList<ApplicationElementRecord> Elements { get; private set; }

        /// <summary>
        /// Applies the selections, then the parameters of this level, then those of the elements below.
        /// existingMatchedRecords collects the paths of the elements selected. True when anything changed.
        /// </summary>
        public bool SetValues(Instance instance, ApplicationElementRecord rootRecord, ImportResult importResult, bool createAction, ref IList<string> existingMatchedRecords)
        {
            if (this.ElementSelections != null)
            {
                foreach (var selection in this.ElementSelections)
                {
                    selection.ElementRecord = this;
                    this.SetDataUpdated(selection.SetValue(instance, importResult, createAction, ref existingMatchedRecords));
                }
            }

            this.SetParameterValue(instance, this, importResult);
            if (this.Elements != null)
            {
                foreach (var element in this.Elements)
                {
                    element.InstanceRecord = this.InstanceRecord;
                    element.ParentElementRecord = this;
                    this.SetDataUpdated(element.SetValues(instance, rootRecord, importResult, createAction, ref existingMatchedRecords));
                }
            }

            return this.DataUpdated;
        }

        /// <summary>
        /// Writes the parameters and selections, then (XML) the elements below or (CSV) their
        /// parameters as further columns and every element's Enabled column.
        /// </summary>
        public override void WriteContents(IWriter writer)
        {
            if (writer is CsvSerializer)
            {
                this.WriteCsvParameters(writer);
                var selections = this.AllElements ?? this.Flatten().Where(r => r.ElementSelections != null).SelectMany(r => r.ElementSelections).ToList();
                foreach (var selection in selections)
                {
                    selection.Write(writer);
                }

                return;
            }

            base.WriteContents(writer);
            if (this.Elements != null && this.Elements.Count > 0)
            {
                writer.Write("Elements", this.Elements);
            }
        }

        /// <summary>
        /// Besides the base contents: the elements below (XML) and the Enabled columns (CSV).
        /// </summary>
        public override void ReadContents(IReader reader, string elementName)
        {
            var csvReader = reader as CsvDeserializer;
            if (elementName.ToLower() == "elements" && !(reader is CsvDeserializer))
            {
                this.Elements = reader.Read<IList<ApplicationElementRecord>>("Elements") ?? new List<ApplicationElementRecord>();
            }
            else if (csvReader != null && elementName.ToLower().EndsWith("enabled"))
            {
                csvReader.ElementHeader = elementName;
                var selection = new ElementSelectionRecord();
                selection.Read(reader);
                selection.ElementRecord = this;
                if (this.ElementSelections == null)
                {
                    this.ElementSelections = new List<ElementSelectionRecord>();
                }

                this.ElementSelections.Add(selection);
            }
            else
            {
                base.ReadContents(reader, elementName);
            }
        }

        /// <summary>
        /// Links the selections and the elements below to this record.
        /// </summary>
        public override void SetParentElementRecord()
        {
            base.SetParentElementRecord();
            if (this.Elements != null)
            {
                foreach (var element in this.Elements)
                {
                    element.ParentElementRecord = this;
                }
            }
        }

        private static ElementSelectionRecord CreateSelection(Instance instance, InstanceStruct element)
        {
            var selection = instance.ExposedParameters.FirstOrDefault(p => p.FullPath == element.FullPath + "|" + SelectionParameter);
            return new ElementSelectionRecord
            {
                Name = element.Identifier,
                FullPath = element.FullPath,
                Value = selection != null ? selection.Expression : element.IsEnabled.ToString(),
                IsSelectable = element.IsOptional
            };
        }

        private IEnumerable<ApplicationElementRecord> Flatten()
        {
            yield return this;
            if (this.Elements != null)
            {
                foreach (var record in this.Elements.SelectMany(e => e.Flatten()))
                {
                    yield return record;
                }
            }
        }

        private void WriteCsvParameters(IWriter writer)
        {
            if (this.Parameters != null)
            {
                this.Parameters.Write(writer);
            }

            if (this.Elements != null)
            {
                foreach (var element in this.Elements)
                {
                    element.WriteCsvParameters(writer);
                }
            }
        }
    }
}
