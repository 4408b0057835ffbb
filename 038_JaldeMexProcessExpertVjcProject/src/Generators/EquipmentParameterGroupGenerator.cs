/*
 * Writes one equipment parameter record per filled-in parameter of a parameter-group element into
 * the shared equipment parameter update table. Each record is named from the group name, taken
 * from the element's required NAME parameter, plus an underscore and a shortened parameter
 * identifier. Each regeneration reloads the element data from project data and handles facets
 * moved between clusters first. Disabled elements get no records; their existing equipment
 * parameters are deleted instead, including ones still registered under a sibling cluster.
 * Out-of-date runs first delete records built from the previously generated group name, and every
 * write also registers the name in the cluster's equipment parameter dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrepareDbf;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    public class EquipmentParameterGroupGenerator : ParticipantElementGenerator
    {
        private ValidationResult validationResult;
        /// <summary>
        /// Element data used for keys and previously generated values; set by the ElementData
        /// constructor and replaced from project data on every regeneration, so later calls see
        /// whichever was assigned last.
        /// </summary>
        private ElementData elementData;
        /// <summary>
        /// When true, a non-empty parameter value overwrites or supplies VALUE regardless of what
        /// the assignment-state rules chose; both constructors set it to false.
        /// </summary>
        public bool ForceEquipDbfUpdate { get; set; }

        public EquipmentParameterGroupGenerator(
            SupervisionProjectFacet facet,
            ParticipantElement element,
            VjcBulkUpdate updates,
            ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
            ForceEquipDbfUpdate = false;
        }

        public EquipmentParameterGroupGenerator(
            SupervisionProjectFacet facet,
            ElementData element,
            VjcBulkUpdate updates,
            ValidationResult validationResult)
            : base(facet, element, updates, validationResult)
        {
            this.validationResult = validationResult;
            elementData = element;
            ForceEquipDbfUpdate = false;
        }

        public override GenerateResult HandleNonGenerated()
        {
            return GenerateEquipmentParameterGroup();
        }

        public override GenerateResult HandleDeleted()
        {
            // In DeletedPendingChange the ElementData field from the constructor is used;
            // otherwise the element is read from project data.
            var element = Facet.AssignmentState == AssignmentState.DeletedPendingChange
                              ? elementData
                              : GetElementFromProjectData();
            var table = VjcProjectHelper.GetEquipmentParameterTable(Updates);
            if (table == null)
            {
                return GenerateResult.ValidationError;
            }
            var cluster = DataProvider.Cluster;
            // The cluster's equipment data is loaded only if it has not been loaded yet, before
            // the delete check reads it.
            if (cluster.EquipParameterData == null)
            {
                Updates.LoadEquipData(cluster);
            }
            EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(Facet, element, DataProvider.Cluster, table, true);
            return GenerateResult.Success;
        }

        private GenerateResult GenerateEquipmentParameterGroup(bool isOutOfDate = false)
        {
            var table = VjcProjectHelper.GetEquipmentParameterTable(Updates);
            if (table == null)
            {
                return GenerateResult.ValidationError;
            }
            // Reloaded on every run so keys and stored generated values come from project data
            // rather than from what the constructor received.
            elementData = GetElementFromProjectData();
            var cluster = DataProvider.Cluster;
            // Handle case where Facet is moved from cluster to default cluster
            EquipmentParameterGeneratorHelper.HandleMovedFacets(Facet, cluster, elementData, table, true);
            // A disabled element produces no records: its existing equipment parameters are
            // deleted and Success is returned.
            if (!Element.IsEnabled || DataProjectFacetHelper.IsElementDisabled(Element))
            {
                var equParameterList = new List<EquipmentParameters>();
                // The sibling-cluster search runs only for an out-of-date GenieProjectFacet whose
                // key is absent from the current cluster's dictionary.
                if(Facet.AssignmentState == AssignmentState.AssignedOutOfDate &&
                    Facet is GenieProjectFacet &&
                    !EquipmentParameterGeneratorHelper.GetEquipParamDictionary(cluster).ContainsKey(Facet.Key.ToString()))
                {
                    //We need to delete the IsTag equipment parameter when the facet is move from ClusterA (where the unit are) to ClusterB (where the units(IsTag) are) but registred in ClusterA
                    var clustercollection = cluster.Parent.Clusters;
                    Cluster clusterdbf = null;
                    // Clusters are scanned in collection order, loading each one's equipment data
                    // if needed; the first whose key map holds the facet key supplies the list. If
                    // none matches, the list stays empty and nothing is removed.
                    foreach (var item in clustercollection)
                    {
                        if (item.EquipParameterData == null)
                        {
                            Updates.LoadEquipData(item);
                        }
                        if (item.EquipParameterData != null && item.EquipParameterData.EquipParamKeyMap.ContainsKey(Facet.Key.ToString())) 
                        {
                            equParameterList = item.EquipParameterData.EquipParamKeyMap[Facet.Key.ToString()];
                            clusterdbf = item;
                            break;
                        }
                    }
                    // The matches for this element's key are copied into a separate list first, so
                    // the loop does not enumerate equParameterList, which each removal call
                    // receives.
                    var toRemove = equParameterList.Where(x => x.ElementKey == elementData.Key).ToList();
                    foreach (var item in toRemove)
                    {
                        EquipmentParameterGeneratorHelper.RemoveDeletedElement(clusterdbf, table, equParameterList, item);
                    }
                }

                EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(Facet, elementData,
                                                                                         DataProvider.Cluster, table, true);
                return GenerateResult.Success;
            }

            // Update Equipment Parameter only if its value is not empty
            var equipmentParameterGroupName = Element.Parameters.FirstOrDefault(
                    param => param.Identifier.Equals("NAME", StringComparison.OrdinalIgnoreCase)).GetStringValue();

            // An empty group name fails the element before any record is written; the message
            // names the facet container, facet, element and the Name field.
            if (string.IsNullOrEmpty(equipmentParameterGroupName))
            {
                var message = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}' is empty",
                                                            Facet.Parent.Identifier, Element.Parent.Identifier,
                                                            Element.Identifier, "Name");
                validationResult.AddErrorMessage(message);
                return GenerateResult.ValidationError;
            }

            // Only out-of-date runs read the old group name from the stored generated value under
            // "Name"; otherwise it stays empty.
            var oldEquipmentParameterGroupName = string.Empty;
            if (isOutOfDate)
            {
                oldEquipmentParameterGroupName = GetGeneratedEquipmentParameterGroupName(elementData, "Name");
            }

            // Every parameter except Disabled and NAME, both compared case-insensitively, is
            // handled as an equipment parameter.
            var parameters = Element.Parameters.Where(
                    param => !param.Identifier.Equals("Disabled", StringComparison.OrdinalIgnoreCase) &&
                    !param.Identifier.Equals("NAME", StringComparison.OrdinalIgnoreCase));

            foreach (var parameter in parameters)
            {
                // A blank value writes nothing; on an out-of-date run the record generated earlier
                // for this parameter is deleted, but only when a non-empty generated value was
                // stored under its identifier.
                if (string.IsNullOrWhiteSpace(parameter.GetStringValue()))
                {
                    if (GetGeneratedEquipmentParameterForOOD(elementData, parameter.Identifier, isOutOfDate))
                    {
                        RemoveEquipmentParameter(parameter, cluster, oldEquipmentParameterGroupName, table);
                    }
                    continue;
                }

                // The first ValidationError stops the loop, and records already queued for earlier
                // parameters stay in the table.
                var result = UpdateEquipParameterTable(equipmentParameterGroupName, parameter, cluster, isOutOfDate,
                                                       oldEquipmentParameterGroupName);
                if (result == GenerateResult.ValidationError)
                {
                    return GenerateResult.ValidationError;
                }
            }
            return GenerateResult.Success;
        }

        /// <summary>
        /// True only on out-of-date runs where elementData holds a non-empty generated value for
        /// the given parameter name.
        /// </summary>
        private bool GetGeneratedEquipmentParameterForOOD(ElementData elementData, string parameterName, bool isOutOfDate)
        {
            if (isOutOfDate)
            {
                var oldEquipParamName = GetGeneratedEquipmentParameterGroupName(elementData, parameterName);
                if (string.IsNullOrEmpty(oldEquipParamName))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the stored generated value for the name, or an empty string when elementData is
        /// null or has no entry for it.
        /// </summary>
        private string GetGeneratedEquipmentParameterGroupName(ElementData elementData, string parameterName)
        {
            if (elementData != null)
            {
                if (elementData.ParameterValueMapping.ContainsKey(parameterName))
                {
                    return elementData.ParameterValueMapping[parameterName];
                }
            }
            return string.Empty;
        }
        public override GenerateResult HandleOutOfDate()
        {
            // Differs from a normal run only by passing true, which turns on the lookups and
            // removals based on previously generated names.
            return GenerateEquipmentParameterGroup(true);
        }

        private GenerateResult UpdateEquipParameterTable(string equipmentParameterGroupName,
                                                                    Parameter parameter, Cluster cluster, bool isOutOfDate,
                                                                    string oldEquipmentParameterGroupName = "")
        {
            var fields = new Dictionary<string, string>();
            var table = VjcProjectHelper.GetEquipmentParameterTable(Updates);
            if (table == null)
            {
                return GenerateResult.ValidationError;
            }

            // Drops the first seven characters of the identifier and trims the rest: group PUMP1
            // with identifier "ABCDEFG Speed" gives "PUMP1_Speed". An identifier shorter than
            // seven characters makes Substring throw.
            var equipParamName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", equipmentParameterGroupName, parameter.Identifier.Substring(7).Trim());

            if (isOutOfDate)
            {
                // The record under the old group name is deleted before the uniqueness check and
                // the row lookup below run.
                RemoveEquipmentParameter(parameter, cluster, oldEquipmentParameterGroupName, table);
            }

            bool isValidateResult = false;
            isValidateResult = EquipmentParameterGeneratorHelper.ValidateUniqueEquipmentParameterName(Element, Facet, cluster, validationResult, elementData, equipParamName);
            if (isValidateResult)
            {
                //Duplicate Equipmentparameter name found so update skipped
                return GenerateResult.ValidationError;
            }
            //Get the row if its already present in the Equipment.dbf
            var row = EquipmentParameterGeneratorHelper.GetDataFromTableOrDbfFile(table, DataProvider.EquipmentName,
                                                                                  cluster, equipParamName, DataProvider.IsDefaultCluster);
            // CLUSTER is empty for the default cluster and otherwise holds the current cluster's
            // identifier.
            fields.Add("NAME", equipParamName);
            fields.Add("ISTAG", "FALSE");
            fields.Add("CLUSTER", DataProvider.IsDefaultCluster ? string.Empty : DataProvider.Cluster.Identifier);
            fields.Add("EQUIP", DataProvider.EquipmentName);

            // Update the value if the previous value is found or the facet is deleted or the facet is included again and its status is assigned non generher
            if (IsAssignedOutOfDate())
            {
                if (parameter.GetStringValue() == null && row != null && row.ContainsKey("VALUE"))
                {
                    fields.Add("VALUE", row["VALUE"]);
                }
                else
                {
                    fields.Add("VALUE", parameter.GetStringValue());
                }
            }
            // Non-generated: the new value is written when it is non-empty or no row exists; an
            // empty value with an existing row keeps that row's VALUE, or leaves VALUE unset if
            // the row has none.
            if (IsAssignedNonGenerated())
            {
                //For situation when element is assigned and its facet assigned not generated or when a element and element parameter is new
                if (row == null || !(String.IsNullOrEmpty(parameter.GetStringValue())))
                {
                    fields.Add("VALUE", parameter.GetStringValue());
                }
                else if (row != null && String.IsNullOrEmpty(parameter.GetStringValue()) && row.ContainsKey("VALUE"))
                {
                    fields.Add("VALUE", row["VALUE"]);
                }
            }

            //Force update Equipment dbf, mainly use while change created by user in xml  but not reflected in equipment dbf
            if(this.ForceEquipDbfUpdate)
            {
                if (!(String.IsNullOrEmpty(parameter.GetStringValue())))
                {
                    if (!fields.ContainsKey("VALUE"))
                    {
                        fields.Add("VALUE", parameter.GetStringValue());
                    }
                    else
                    {
                        fields["VALUE"] = parameter.GetStringValue();
                    }
                }
            }

            // SOCOID ties the record to this element's key.
            fields.Add("SOCOID", elementData.Key.ToString(CultureInfo.InvariantCulture));
            // Remove the older data of already existing equipment parameter group
            if (row != null && EquipmentParameterGeneratorHelper.IsFromUpdateTable)
            {
                table.UpdateRecords.Remove(row);
            }
            table.UpdateRecords.Add(fields);
            EquipmentParameterGeneratorHelper.UpdateEquipmentParameterDictionary(Facet, elementData,
                DataProvider.EquipmentName, cluster, equipParamName, DataProvider.IsDefaultCluster, true);
            return GenerateResult.Success;
        }

        private void RemoveEquipmentParameter(Parameter parameter, Cluster cluster, string oldEquipmentParameterGroupName, UpdateTable updateTable)
        {
            // Delete the older equipment parameter group and equipment parameter
            var oldEquipParamName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", oldEquipmentParameterGroupName, parameter.Identifier.Substring(7).Trim());
            var equipParamDictionary = EquipmentParameterGeneratorHelper.GetEquipParamDictionary(cluster);
            var entityKeyInStr = Facet.Key.ToString();
            // A record is deleted only if the cluster dictionary has the facet key and its list
            // holds an entry with this element's key and the old name.
            if (equipParamDictionary.ContainsKey(entityKeyInStr))
            {
                List<EquipmentParameters> equParameterList = equipParamDictionary[entityKeyInStr];
                var equipmentParameter = equParameterList.FirstOrDefault(
                    p => p.ElementKey == elementData.Key && p.Name == oldEquipParamName);

                if (equipmentParameter != null)
                {
                    // Delete the older row if found
                    EquipmentParameterGeneratorHelper.RemoveDeletedElement(cluster, updateTable, equParameterList,
                                                                           equipmentParameter);
                }
            }
        }

        public override void RemoveDeletedElement()
        {
            // Passes the elementData field, which holds whatever the constructor or the last
            // regeneration assigned.
            var table = VjcProjectHelper.GetEquipmentParameterTable(Updates);
            EquipmentParameterGeneratorHelper.VerifyAndDeleteEquipmentParameter(Facet, elementData,
                                                                                          DataProvider.Cluster, table, true);
        }

        protected override GenerateResult HandleState()
        {
            // State-driven handling runs the normal generation, with out-of-date removals turned
            // off.
            return GenerateEquipmentParameterGroup();
        }
    }
}
