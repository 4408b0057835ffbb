/*
 * Builds and maintains the equipment parameter rows of a Vijeo Constructor bulk update for one
 * participant element. The state handlers either delete the element's row through
 * EquipmentParameterGeneratorHelper or call GenerateEquipmentParameter. Most paths first get the
 * equipment parameter UpdateTable and return Failed when there is none. Generation resolves the
 * element's project data and handles a moved facet. It then deletes the row for a disabled
 * element, or validates the Name value, merges parameters with any existing table or DBF record
 * into one row, and records it in the helper's dictionary. A cluster's equipment data is loaded
 * through LoadEquipData only when its EquipParameterData is null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region Using Directives

    #endregion

    /// <summary>
    ///     Vijeo Constructor Equipment Parameter Component generator class
    /// </summary>
    public class EquipmentParameterGenerator : ParticipantElementGenerator
    {
        #region Member Variables: Private
        private ValidationResult validationResult;

        /// <summary>
        /// Set only by the ElementData constructor and null after the ParticipantElement one, yet
        /// HandleDeleted and RemoveDeletedElement read it.
        /// </summary>
        private ElementData elementData;

        #endregion

        #region Constructor

        /// <summary>
        ///   Initializes a new instance of the <see cref="EquipmentParameterGenerator"/> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        public EquipmentParameterGenerator(SupervisionProjectFacet facet, ParticipantElement element,
            VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipmentParameterGenerator" /> class.
        /// </summary>
        /// <param name="facet">The facet.</param>
        /// <param name="element">The element.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="validationResult">The validation result.</param>
        public EquipmentParameterGenerator(SupervisionProjectFacet facet, JaldeMex.ProcessExpert.Project.ElementData element,
            VjcBulkUpdate updates, ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
            this.elementData = element;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Handles the state of the non generated.
        /// </summary>
        /// <returns>Returns the generation result</returns>
        public override GenerateResult HandleNonGenerated()
        {
            // An empty value makes GenerateEquipmentParameter read the element's own Name
            // parameter instead.
            return this.GenerateEquipmentParameter(string.Empty);
        }

        /// <summary>
        /// Handles the state of the deleted.
        /// </summary>
        /// <returns>Returns the generation result</returns>
        public override GenerateResult HandleDeleted()
        {
            // A facet in the Deleted state uses the element data given at construction, presumably
            // because project data may no longer resolve it; any other state looks it up again.
            ElementData deletedElementData = this.Facet.AssignmentState == AssignmentState.Deleted ? this.elementData : this.GetElementFromProjectData();
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(this.Updates);

            if (equipmentParameterTable == null)
            {
                return GenerateResult.Failed;
            }

            Cluster cluster = this.DataProvider.Cluster;
            // The delete helper reads the cluster's equipment data, so it is loaded first if it
            // has not been loaded yet.
            if (cluster.EquipParameterData == null)
            {
                this.Updates.LoadEquipData(cluster);
            }

            EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(this.Facet, deletedElementData, this.DataProvider.Cluster, equipmentParameterTable);
            return GenerateResult.Generated;
        }

        /// <summary>
        /// Handles the state of the out of date.
        /// </summary>
        /// <returns>Returns the generation result</returns>
        public override GenerateResult HandleOutOfDate()
        {
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(this.Updates);
            if (equipmentParameterTable == null)
            {
                return GenerateResult.Failed;
            }

            Parameter equipmentNameParameter = ((SolverObject)this.Element).Parameters.FirstOrDefault(p => p.Identifier == "Name");
            string equipmentParameterValue = string.Empty;
            equipmentParameterValue = equipmentNameParameter != null ? equipmentNameParameter.GetStringValue() : string.Empty;

            // An existing Name means a row may already exist under it, so that row is removed
            // before being rebuilt; with an empty Name, generation falls back to reading Name
            // again and fails with a validation error.
            if (!string.IsNullOrEmpty(equipmentParameterValue))
            {
                ElementData deletedElementData = this.GetElementFromProjectData();
                EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(this.Facet, deletedElementData, this.DataProvider.Cluster, equipmentParameterTable);
            }

            return this.GenerateEquipmentParameter(equipmentParameterValue);
        }

        #endregion

        #region Private Methods
        private GenerateResult GenerateEquipmentParameter(string equipmentParameterValue)
        {
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(this.Updates);
            if (equipmentParameterTable == null)
            {
                return GenerateResult.Failed;
            }

            ElementData implicitElementData = this.GetElementFromProjectData();
            Cluster cluster = this.DataProvider.Cluster;
            // Runs before the enabled check, so a moved facet is handled for disabled elements as
            // well.
            EquipmentParameterGeneratorHelper.HandleMovedFacets(this.Facet, cluster, implicitElementData, equipmentParameterTable, false);

            // A disabled element gets no row: any row it had is removed and the result is still
            // Generated.
            if (!((SolverObject)this.Element).IsEnabled || DataProjectFacetHelper.IsElementDisabled(this.Element))
            {
                List<EquipmentParameters> tempEquipParams = new List<EquipmentParameters>();
                // A moved Genie facet whose key is absent from this cluster's dictionary still has
                // its row recorded under the cluster its ClusterKey names, so the row is removed
                // there instead.
                if (this.Facet is GenieProjectFacet && this.Facet.AssignmentState == AssignmentState.Moved && //// We need to remove as the code in old position adds the values
                    !EquipmentParameterGeneratorHelper.GetEquipParamDictionary(cluster).ContainsKey(this.Facet.Key.ToString()))
                {
                    // The earlier cluster is searched among the sibling clusters of the current
                    // one; if none matches, nothing is removed.
                    Cluster firstCluster = cluster.Parent.Clusters.FirstOrDefault(x => x.Key == (this.Facet as GenieProjectFacet).ClusterKey);
                    if (firstCluster != null && firstCluster.EquipParameterData == null)
                    {
                        this.Updates.LoadEquipData(firstCluster);
                    }

                    // Only the entry whose ElementKey equals this element's key is taken from the
                    // list stored under the facet key.
                    EquipmentParameters tempEquipParamData = firstCluster != null && EquipmentParameterGeneratorHelper.GetEquipParamDictionary(firstCluster).TryGetValue(this.Facet.Key.ToString(), out tempEquipParams)
                        ? tempEquipParams.FirstOrDefault(x => x.ElementKey == implicitElementData.Key) : null;
                    if (tempEquipParamData != null)
                    {
                        EquipmentParameterGeneratorHelper.RemoveDeletedElement(firstCluster, equipmentParameterTable, tempEquipParams, tempEquipParamData);
                    }
                }
                else
                {
                    EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(this.Facet, implicitElementData, cluster, equipmentParameterTable);
                }

                return GenerateResult.Generated;
            }

            // Callers other than HandleOutOfDate pass an empty string, so the value comes from the
            // Name parameter here.
            if (string.IsNullOrEmpty(equipmentParameterValue))
            {
                Parameter equipmentNameParameter = ((SolverObject)this.Element).Parameters.FirstOrDefault(p => p.Identifier == "Name");
                equipmentParameterValue = equipmentNameParameter == null ? string.Empty : equipmentNameParameter.GetStringValue();
            }

            if (string.IsNullOrEmpty(equipmentParameterValue))
            {
                string logMessage = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}' is empty",
                    this.Facet.Parent.Identifier, this.Element.Parent.Identifier, this.Element.Identifier, "Name");
                this.validationResult.AddErrorMessage(logMessage);
                return GenerateResult.Failed;
            }

            // A true result ends generation with Failed, so no row is written.
            bool uniqueNameValidated = false;
            uniqueNameValidated = EquipmentParameterGeneratorHelper.ValidateUniqueEquipmentParameterName(this.Element, this.Facet, cluster, this.validationResult, implicitElementData, equipmentParameterValue);
            if (uniqueNameValidated)
            {
                return GenerateResult.Failed;
            }

            // Returns an existing record for this equipment name from the update table or the DBF
            // file, or null.
            IDictionary<string, string> dbfData = EquipmentParameterGeneratorHelper.GetDataFromTableOrDbfFile(equipmentParameterTable, this.DataProvider.EquipmentName, cluster, equipmentParameterValue, this.DataProvider.IsDefaultCluster);
            Dictionary<string, string> mergedParameterValues = new Dictionary<string, string>();
            IDictionary<string, string> propertyColumnNameMapping;
            // An element class with no property-to-column map writes no row but still returns
            // Generated.
            if (VjcObjectModelHelper.VjcPropertyColumnNameMap.TryGetValue(this.Element.ClassName, out propertyColumnNameMapping))
            {
                bool isOutofDate = this.IsAssignedOutOfDate();
                bool isNonGenerated = this.IsAssignedNonGenerated();

                foreach (Parameter parameter in ((SolverObject)this.Element).Parameters)
                {
                    string propertyName;
                    if (propertyColumnNameMapping.TryGetValue(parameter.Identifier, out propertyName))
                    {
                        // For an out-of-date element only a null value falls back to the stored
                        // record. For example, a null value with stored "X" yields "X", while an
                        // empty string stays empty.
                        if ((dbfData != null && parameter.GetStringValue() == null) && isOutofDate && dbfData.ContainsKey(propertyName))
                        {
                            mergedParameterValues.Add(propertyName, dbfData[propertyName]);
                        }
                        else if (dbfData != null && isNonGenerated && (string.IsNullOrEmpty(parameter.GetStringValue())) && dbfData.ContainsKey(propertyName))
                        {
                            // For a non-generated element an empty value also falls back to the
                            // stored record, when the record has that column.
                            mergedParameterValues.Add(propertyName, dbfData[propertyName]);
                        }
                        else
                        {
                            // Dictionary.Add throws on a repeated key, so no two mapped parameters
                            // may share a column, and none may map to CLUSTER, EQUIP or SOCOID.
                            mergedParameterValues.Add(propertyName, parameter.GetStringValue());
                        }
                    }
                }

                // The default cluster is written with an empty CLUSTER column; any other cluster
                // is written with its identifier.
                mergedParameterValues.Add("CLUSTER", this.DataProvider.IsDefaultCluster ? string.Empty : cluster.Identifier);
                mergedParameterValues.Add("EQUIP", this.DataProvider.EquipmentName);
                mergedParameterValues.Add("SOCOID", implicitElementData.Key.ToString(CultureInfo.InvariantCulture));
                // A record found in the update table is replaced, not duplicated, by removing it
                // before the merged row is added.
                if (dbfData != null && EquipmentParameterGeneratorHelper.IsFromUpdateTable)
                {
                    equipmentParameterTable.UpdateRecords.Remove(dbfData);
                }

                equipmentParameterTable.UpdateRecords.Add(mergedParameterValues);

                // Records the name in the helper's dictionary so later unique-name checks and
                // deletes can find this row.
                EquipmentParameterGeneratorHelper.UpdateEquipmentParameterDictionary(this.Facet, implicitElementData, this.DataProvider.EquipmentName, cluster, equipmentParameterValue, this.DataProvider.IsDefaultCluster, false);
            }

            return GenerateResult.Generated;
        }

        /// <summary>
        /// Removes the deleted element.
        /// </summary>
        public override void RemoveDeletedElement()
        {
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(this.Updates);
            // Uses the element data kept from the ElementData constructor and the current
            // cluster's table.
            EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(this.Facet, this.elementData, this.DataProvider.Cluster, equipmentParameterTable);
        } 

        /// <summary>
        /// Handles the state.
        /// </summary>
        /// <returns>
        /// Return the status of Equipment Parameter generation.
        /// </returns>
        protected override GenerateResult HandleState()
        {
            // The general state handler regenerates from the element's own Name, like
            // HandleNonGenerated.
            return this.GenerateEquipmentParameter(string.Empty);
        }

        #endregion
    }
}
