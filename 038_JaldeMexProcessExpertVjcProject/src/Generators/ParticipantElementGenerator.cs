namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

    /// <summary>
    /// Class which defines the strategies to generate the Participant Element into the VJC DBF files
    /// </summary>
    public class ParticipantElementGenerator : ParticipantGenerator
    {
        #region Member Variables

        /// <summary>
        /// Validation result from facet's validate method
        /// </summary>
        private ValidationResult validationResult;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ParticipantElementGenerator class.
        /// This is the constructor for the current model.
        /// </summary>
        /// <param name="facet">Supervision Facet</param>
        /// <param name="element">Participant element</param>
        /// <param name="updates">Key/value pair containing the table and records.</param>
        /// <param name="validationResult">Validation result</param>
        public ParticipantElementGenerator(SupervisionProjectFacet facet, ParticipantElement element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(updates)
        {
            Facet = facet;
            Element = element;
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Initializes a new instance of the ParticipantElementGenerator class.
        /// This is the constructor for old model.
        /// </summary>
        /// <param name="facet">Supervision Facet</param>
        /// <param name="element">Participant element</param>
        /// <param name="updates">Key/value pair containing the table and records.</param>
        /// <param name="validationResult">Validation result</param>
        public ParticipantElementGenerator(SupervisionProjectFacet facet, ElementData element, VjcBulkUpdate updates, ValidationResult validationResult)
            : base(updates)
        {
            Facet = facet;
            ElementData = element;
            this.validationResult = validationResult;
        }

        #endregion Constructors

        /// <summary>
        /// Gets or sets the name of the IO device written to variable tag records.
        /// </summary>
        public string IoDeviceName { get; set; }

        #region Public Methods

        /// <summary>
        /// Creates records and add to dbf when facet is in non generated state
        /// </summary>
        /// <returns>Returns the GenerateResult</returns>
        public override GenerateResult HandleNonGenerated()
        {
            // Delegates to the private GenerateParticipantElement of this class; a derived class
            // that overrides this method replaces both the generate and the out-of-date paths.
            return this.GenerateParticipantElement();
        }

        /// <summary>
        /// Refresh records in the dbf as per the new values from Element Sheet
        /// </summary>
        /// <returns>Returns the GenerateResult </returns>
        public override GenerateResult HandleOutOfDate()
        {
            var result = GenerateResult.Success;

            // When the UI message was not modified, the element is regenerated unconditionally;
            // otherwise it is regenerated only if some parameter differs from its generated value.
            if (!this.UiMessageModified)
            {
                // Regeneration goes through the virtual HandleNonGenerated, so a derived
                // generator's own generation runs here too.
                result = this.HandleNonGenerated();
            }
            else if (this.Element.Parameters.Select(parameter => new KeyValuePair<Parameter, string>(parameter, this.Element.GetParameterValue(parameter.Identifier))).Select(pair => new KeyValuePair<KeyValuePair<Parameter, string>, string>(pair, this.Facet.GetGeneratedValue(pair.Key))).Where(a => a.Key.Value != a.Value).Select(a => a.Value).Any())
            {
                // Any result other than Success replaces the initial Success; when no parameter
                // differs, nothing is regenerated and Success is returned.
                var temp = this.HandleNonGenerated();
                if (temp != GenerateResult.Success)
                {
                    result = temp;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the participant element's data that are deleted into the deletedRecords list of the dbf
        /// </summary>
        /// <returns>Returns the GenerateResult</returns>
        public override GenerateResult HandleDeleted()
        {
            // An element deleted in the object model is taken from the stored ElementData, since
            // it can no longer be read from project data; otherwise the project data supplies it.
            var elementData = this.Facet.AssignmentState == AssignmentState.DeletedInObjectModel ? this.ElementData : this.GetElementFromProjectData();

            var table = this.Updates.GetUpdateTable(elementData.ClassName.GetUpdateTableName());
            // Records are deleted by the element key written with the invariant culture, matching
            // the form used when the record was added, for example key 1042 becomes "1042".
            table.DeleteRecords.Add(elementData.Key.ToString(CultureInfo.InvariantCulture));
            // The element is marked as no longer generated in the facet information kept by the
            // bulk update.
            this.Updates.UpdateFacetsInformation(elementData.Key, false);
            DataProjectFacetHelper.DeleteItemName(this.Facet, this.Updates, elementData);

            return GenerateResult.Success;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Records are geneated for the participant element and then updated in dbf files
        /// </summary>
        /// <returns>GenerateResult</returns>
        private GenerateResult GenerateParticipantElement()
        {
            // The facet parent is cast with "as" but used without a null check, so this path
            // expects the facet to sit under a TagContainer whose parent identifies the cluster.
            TagContainer tagContainer = this.Facet.Parent as TagContainer;
            string clusterName = tagContainer.Parent.Identifier;

            var table = this.Updates.GetUpdateTable(this.Element.ClassName.GetUpdateTableName());
            // A missing update table for the element class stops generation with
            // ConfigurationError before any record is queued.
            if (table == null)
            {
                return GenerateResult.ConfigurationError;
            }

            var element = this.GetElementFromProjectData();

            string elementIdentifier = element.Identifier;
            // Records in this table are matched by the SOCOID field, which holds the element key.
            table.TableKey = "SOCOID";
           
            var oid = element.Key;
            long facetDataKey = Facet.Key; 

            // A disabled element is removed from the table instead of being written, so toggling
            // it off deletes its record on the next generation.
            if (!this.Element.IsEnabled || DataProjectFacetHelper.IsElementDisabled(this.Element))
            {
                // delete element
                table.DeleteRecords.Add(oid.ToString(CultureInfo.InvariantCulture));

                // Equipment items exist only once the facet has been generated, so the cleanup is
                // skipped for a facet never generated.
                if (Facet.GenerationState != GenerationState.NotGenerated)
                {
                    var equipItemDictionary = VjcProjectHelper.GetEquipItemDictionary(Facet);
                    if (equipItemDictionary.ContainsKey(Facet.EquipmentName))
                    {
                        var equipItemList = equipItemDictionary[Facet.EquipmentName];
                        if (equipItemList.Any())
                        {
                            // Only items matching both the tag name, ignoring case, and this facet
                            // key are removed, so a same-named tag from another facet is kept.
                            equipItemList.RemoveAll(x => x.TagName.Equals(elementIdentifier, System.StringComparison.OrdinalIgnoreCase) && x.FacetKey.Equals(facetDataKey));
                        }
                    }
                }

                // Facet information is cleared only for the variable table, matching the
                // variable-tag-only update made when a record is written.
                if (string.Equals(table.TableName, "variable", System.StringComparison.OrdinalIgnoreCase))
                {
                    this.Updates.UpdateFacetsInformation(oid, false);
                }
            }
            else
            {
                Dictionary<string, string> record = null;
                record = DataProjectFacetHelper.GenerateFields(this.Element, oid.ToString(CultureInfo.InvariantCulture));

                // Fix Duration field for Alarm Tag to integer format
                DataProjectFacetHelper.FixDurationFields(record, table.TableName);
                // Dictionary.Add throws if the generated fields already hold CLUSTER, EQUIP or
                // UNIT, so GenerateFields must not produce these keys.
                record.Add("CLUSTER", clusterName);
                record.Add("EQUIP", DataProvider.EquipmentName);
                if (this.Element.Type.Equals("Variable Tag", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!string.IsNullOrEmpty(IoDeviceName))
                    {
                        record.Add("UNIT", IoDeviceName);
                    }

                    if (record.ContainsKey("ADDR"))
                    {
                        // The address from the element sheet is rewritten through the container's
                        // address generator, using the container identifier.
                        record["ADDR"] = tagContainer.AddressGenerator.GenerateVaraibleAddress(tagContainer.Identifier, record["ADDR"]);
                    }

                    // Marks the element as generated; only variable tags record this here.
                    this.Updates.UpdateFacetsInformation(element.Key, true);
                }

                table.UpdateRecords.Add(record);
            }

            return GenerateResult.Success;
        }

        /// <summary>
        /// VJC Does Not directly support Uint 32 Data type and tag generation fails for booleans on the server referenced from the connected UA server via reference.dbf
        /// </summary>
        /// <param name="tagContainer">TagContainer from this facet</param>
        /// <param name="record">record for RECORD table</param>
        private static void CheckForDataTypeConversionForUA(TagContainer tagContainer, Dictionary<string, string> record)
        {
            // Only a BYTE type on an OPC UA capable container is changed, to UINT; other types and
            // a null container leave the record as it is.
            if (tagContainer != null && tagContainer.IsOPCUASuppported() && record.ContainsKey("TYPE"))
            {
                if (record["TYPE"].Equals("BYTE", System.StringComparison.OrdinalIgnoreCase))
                {
                    record["TYPE"] = "UINT";
                }
            }
        }

        /// <summary>
        /// Adds the participant element's data that are deleted into the deletedRecords list of the dbf
        /// </summary>
        public override void RemoveDeletedElement()
        {
            // Same deletion as HandleDeleted without clearing facet information, always using the
            // stored ElementData.
            var table = this.Updates.GetUpdateTable(this.ElementData.ClassName.GetUpdateTableName());
            table.DeleteRecords.Add(this.ElementData.Key.ToString(CultureInfo.InvariantCulture));
            DataProjectFacetHelper.DeleteItemName(this.Facet, this.Updates, this.ElementData);
        }

        #endregion Private Methods
    }
}
