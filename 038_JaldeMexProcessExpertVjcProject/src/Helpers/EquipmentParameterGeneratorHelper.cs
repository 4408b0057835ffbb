namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

    /// <summary>
    /// This class provides me methods that are used in equipment parameter generator.
    /// </summary>
    public static class EquipmentParameterGeneratorHelper
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether dictionary value is from update Table or from dbf.
        /// </summary>
        public static bool IsFromUpdateTable { get; private set; }
        #endregion
        #region Public Methods

        /// <summary>
        /// This method checks whether parameterName is unique in given dictionary.
        /// </summary>
        /// <param name="participantElement"> Represents participant element. </param>
        /// <param name="projectFacet">Represents project facet.</param>
        /// <param name="cluster">Represents Cluster.</param>
        /// <param name="validationResult">For validation purpose.</param>
        /// <param name="elementData">Represent elementData or genie element.</param>
        /// <param name="nameParam">Represents nameParameter.</param>
        /// <returns>Represents method whether name is unique(false) or validation Failed (true).</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static bool ValidateUniqueEquipmentParameterName(ParticipantElement participantElement, ProjectFacet projectFacet, Cluster cluster, ValidationResult validationResult, ElementData elementData, string nameParam)
        {
            return ValidateParameterName(validationResult, participantElement, projectFacet, cluster, elementData, nameParam);
        }

        /// <summary>
        /// This method will verify whether dependent vjcs are remain in project, if not then deletes the entry in dbf.
        /// </summary>
        /// <param name="facet">Represents project facet.</param>
        /// <param name="elementData">Represents element data.</param>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="updateTable">Represents update table.</param>
        /// <param name="isEquipParamGroupGenerator">Represents is Equipment parameter group generation.</param>
        public static void VerifyAndDeleteEquipmentParameter(ProjectFacet facet, ElementData elementData, Cluster cluster, UpdateTable updateTable, bool isEquipParamGroupGenerator = false)
        {
            IDictionary<string, List<EquipmentParameters>> cldEquipParams = GetEquipParamDictionary(cluster);
            string key = facet.Key.ToString();
            if (cldEquipParams.ContainsKey(key))
            {
                List<EquipmentParameters> equipmentList = cldEquipParams[key];
                // Group generation can give one element several parameters, so every entry of the
                // element is removed. Otherwise only the first entry of the element is removed.
                if (isEquipParamGroupGenerator)
                {
                    // The matches are copied with ToList because RemoveDeletedElement removes
                    // items from equipmentList, and doing that while enumerating the query itself
                    // would throw.
                    List<EquipmentParameters> deleteEquipParamGenerator = equipmentList.Where(x => x.ElementKey == elementData.Key).ToList();
                    foreach (var equipmentParameter in deleteEquipParamGenerator)
                    {
                        RemoveDeletedElement(cluster, updateTable, equipmentList, equipmentParameter);
                    }
                }
                else
                {
                    EquipmentParameters equipmentParameter = equipmentList.FirstOrDefault(x => x.ElementKey == elementData.Key);
                    if (equipmentParameter != null)
                    {
                        RemoveDeletedElement(cluster, updateTable, equipmentList, equipmentParameter);
                    }
                }
            }
        }

        /// <summary>
        /// This method will remove deleted elements.
        /// </summary>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="updateTable">Represents update table.</param>
        /// <param name="equipmentParameterList">Represents equipment parameter list.</param>
        /// <param name="equipmentParameter">Represents equipment parameters.</param>
        public static void RemoveDeletedElement(Cluster cluster, UpdateTable updateTable, List<EquipmentParameters> equipmentParameterList, EquipmentParameters equipmentParameter)
        {
            // The delete check runs before the entry is taken out of the list, because
            // CanDeleteEquipmentParameters counts this entry as one of the users.
            VerifyAndDeleteEquipmentParameter(cluster, updateTable, equipmentParameter);
            equipmentParameterList.Remove(equipmentParameter);
        }

        /// <summary>
        /// This method will verify whether dependent vjcs are remain in project, if not then deletes the entry in dbf.
        /// </summary>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="updateTable">Represents updateTable.</param>
        /// <param name="equipmentParameter">Represents equipment parameter.</param>
        public static void VerifyAndDeleteEquipmentParameter(Cluster cluster, UpdateTable updateTable, EquipmentParameters equipmentParameter)
        {
            // The delete key is queued only when no other element in the cluster still uses the
            // same equipment and parameter name.
            if (CanDeleteEquipmentParameters(equipmentParameter.EquipmentName, cluster, equipmentParameter.Name))
            {
                string clusterName = string.Empty;
                // Records in the default cluster are keyed with an empty cluster name. Other
                // records use the old cluster name, which keeps the key in line with the name
                // stored in the table.
                if (!equipmentParameter.IsDefaultCluster)
                {
                    clusterName = cluster.Identifier != cluster.OldClusterName ? cluster.OldClusterName : cluster.Identifier;
                }

                // The key order is name, then cluster, then equipment, and this must match the
                // field order the delete step expects for a table record.
                DbfKeyCollection dbfKey = new DbfKeyCollection { equipmentParameter.Name, clusterName, equipmentParameter.EquipmentName };
                updateTable.DeleteRecords.Add(dbfKey);
            }
        }

        /// <summary>
        /// This method returns unique key for a given clusterName,EquipmentName and EquipmentParamensterName.
        /// </summary>
        /// <param name="clusterName">Represents cluster name.</param>
        /// <param name="equipmentName">Represents equipment name.</param>
        /// <param name="equipmentParamName">Represents equipment parameter name.</param>
        /// <returns>Represent concatenated string.</returns>
        public static string GetEquipmentParameterKey(string clusterName, string equipmentName, string equipmentParamName)
        {
            // For example, cluster "C1", equipment "Pump" and parameter "Speed" give
            // "C1_Pump_Speed". Parts that contain underscores can make two different triples
            // produce the same key.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", clusterName, equipmentName, equipmentParamName);
        }

        /// <summary>
        /// This method will check whether there is any genie using same equipment parameters in other domain and if its there then we cannot delete the entry from dbf.
        /// </summary>
        /// <param name="equipmentName">Represents equipment Name.</param>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="equipmentParameterName">Represents equipment Parameter Name.</param>
        /// <returns> returns whether equipmentParameter can be deleted or not.</returns>
        public static bool CanDeleteEquipmentParameters(string equipmentName, Cluster cluster, string equipmentParameterName)
        {
            IDictionary<string, List<EquipmentParameters>> cldEquipParams = GetEquipParamDictionary(cluster);
            var equipmentListCollection = cldEquipParams.Values;
            List<EquipmentParameters> matchingEquipParemeter = new List<EquipmentParameters>();
            bool canDeleteEquipmentParameter = false;
            if (cluster != null)
            {
                // Matching uses the old cluster name whenever it differs from the current
                // identifier, so records still filed under the name the cluster had before a
                // rename are found. For example, with an identifier of "B" and an old name of "A",
                // only entries whose cluster name is "A" are counted.
                string clusterName = cluster.Identifier != cluster.OldClusterName ? cluster.OldClusterName : cluster.Identifier;

                foreach (var equipmentList in equipmentListCollection)
                {
                    matchingEquipParemeter.AddRange(equipmentList.Where(x => x.ClusterName.Equals(clusterName, StringComparison.OrdinalIgnoreCase) && x.EquipmentName.Equals(equipmentName, StringComparison.OrdinalIgnoreCase) && x.Name.Equals(equipmentParameterName, StringComparison.OrdinalIgnoreCase)));

                    // Reading stops as soon as two users are found, because a second user is
                    // enough to keep the record. The entry being removed is itself still in the
                    // map when this is called from RemoveDeletedElement, so one match means
                    // nothing else uses the parameter.
                    if (matchingEquipParemeter.Count > 1)
                    {
                        break;
                    }
                }

                // Zero or one match allows deletion. A null cluster always gives false, because
                // the flag keeps its initial value.
                if (matchingEquipParemeter.Count <= 1)
                {
                    canDeleteEquipmentParameter = true;
                }
            }

            return canDeleteEquipmentParameter;
        }

        /// <summary>
        /// This method will update the equipment parameter along with element key, equipmentName, parameterName, and default cluster.
        /// </summary>
        /// <param name="facet">Represent project facet.</param>
        /// <param name="elementData">Represent element data.</param>
        /// <param name="equipName">Represents Equipment name.</param>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="equipmentParameterName">Represents equipment Parameter Name.</param>
        /// <param name="isDefaultClusterName">Represents whether its default cluster or not.</param>
        /// <param name="isEquipmentGroupGeneration">Represents if its equipment parameter group generation.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public static void UpdateEquipmentParameterDictionary(ProjectFacet facet, ElementData elementData, string equipName, Cluster cluster, string equipmentParameterName, bool isDefaultClusterName, bool isEquipmentGroupGeneration = false)
        {
            IDictionary<string, List<EquipmentParameters>> cldEquipParams = GetEquipParamDictionary(cluster);
            // Creates the facet's list the first time so that the lookup below cannot throw. With
            // a null cluster the dictionary is a fresh copy, so anything added here is discarded.
            if (!cldEquipParams.ContainsKey(facet.Key.ToString()))
            {
                cldEquipParams.Add(facet.Key.ToString(), new List<EquipmentParameters>());
            }

            List<EquipmentParameters> equipParameter = cldEquipParams[facet.Key.ToString()];
            // In group generation an element can own several parameters, so an entry is matched on
            // both element key and name. Otherwise each element has one entry, and that entry is
            // overwritten with the new values.
            EquipmentParameters equipmentParameterInfo = isEquipmentGroupGeneration ? equipParameter.FirstOrDefault(x => x.ElementKey == elementData.Key && x.Name == equipmentParameterName) :
                                                         equipParameter.FirstOrDefault(x => x.ElementKey == elementData.Key);

            if (equipmentParameterInfo == null)
            {
                EquipmentParameters equipmentParameter = new EquipmentParameters
                {
                    ElementKey = elementData.Key,
                    ClusterName = cluster.Identifier,
                    ClusterKey = cluster.Key,
                    EquipmentName = equipName,
                    Name = equipmentParameterName,
                    IsDefaultCluster = isDefaultClusterName,
                    ParameterIdentifier = elementData.Identifier
                };

                cldEquipParams[facet.Key.ToString()].Add(equipmentParameter);
            }
            else
            {
                // The element key and the parameter identifier are left unchanged. Only the
                // cluster and name data are refreshed.
                equipmentParameterInfo.ClusterName = cluster.Identifier;
                equipmentParameterInfo.ClusterKey = cluster.Key;
                equipmentParameterInfo.EquipmentName = equipName;
                equipmentParameterInfo.Name = equipmentParameterName;
                equipmentParameterInfo.IsDefaultCluster = isDefaultClusterName;
            }
        }

        /// <summary>
        /// This method will update the cluster Dictionary.
        /// </summary>
        /// <param name="newCluster">Represent New Cluster.</param>
        /// <param name="genieProject">Represent Genie Project.</param>
        /// <param name="equipmentInfo">Represent equipment Info.</param>
        /// <param name="existingCluster">Represent old Cluster.</param>
        /// <param name="resetDefaultCluster">Represents whether to reset default Cluster or not.</param>
        public static void UpdateClusterMapWithEquipmentParameterInfo(Cluster newCluster, ProjectFacet genieProject, EquipmentParameters equipmentInfo, Cluster existingCluster = null, bool resetDefaultCluster = false)
        {
            // The entry is moved only when the cluster has changed, the entry is marked as
            // default, or its stored cluster name differs from the new cluster's identifier, and
            // only when the old cluster holds a list for this facet.
            if (existingCluster != null && (existingCluster.Key != newCluster.Key || equipmentInfo.IsDefaultCluster || newCluster.Identifier != equipmentInfo.ClusterName) &&
                           existingCluster.EquipParameterData.EquipParamKeyMap.ContainsKey(genieProject.Key.ToString()))
            {
                EquipmentParameters equipmentParameter = GetEquipmentParameter(genieProject, equipmentInfo, existingCluster);

                if (equipmentParameter != null)
                {
                    equipmentParameter.ClusterName = newCluster.Identifier;
                    equipmentParameter.ClusterKey = newCluster.Key;
                    if (resetDefaultCluster)
                    {
                        equipmentParameter.IsDefaultCluster = false;
                    }

                    // The entry is removed from the old cluster before it is added to the new one,
                    // so it is never listed in both clusters.
                    existingCluster.EquipParameterData.EquipParamKeyMap[genieProject.Key.ToString()].Remove(equipmentParameter);
                    if (!newCluster.EquipParameterData.EquipParamKeyMap.ContainsKey(genieProject.Key.ToString()))
                    {
                        newCluster.EquipParameterData.EquipParamKeyMap.Add(genieProject.Key.ToString(), new List<EquipmentParameters>());
                    }

                    newCluster.EquipParameterData.EquipParamKeyMap[genieProject.Key.ToString()].Add(equipmentParameter);
                    // Drops the facet key from the old cluster once its list is empty, so later
                    // ContainsKey checks treat the facet as absent there.
                    RemoveGenieFacetFromClusterMap(genieProject, existingCluster);
                }
            }
            else if (existingCluster == null && newCluster != null &&
                        newCluster.EquipParameterData.EquipParamKeyMap.ContainsKey(genieProject.Key.ToString()))
            {
                EquipmentParameters equipmentParameter = GetEquipmentParameter(genieProject, equipmentInfo, newCluster);
                if (equipmentParameter != null)
                {
                    newCluster.EquipParameterData.EquipParamKeyMap[genieProject.Key.ToString()].Remove(equipmentParameter);
                    RemoveGenieFacetFromClusterMap(genieProject, newCluster);
                }
            }
        }

        /// <summary>
        /// This will remove genie facet from ClusterMap if EquipmentParameters are empty.
        /// </summary>
        /// <param name="genieProject">Represents Genie Project.</param>
        /// <param name="cluster">Represent cluster.</param>
        private static void RemoveGenieFacetFromClusterMap(ProjectFacet genieProject, Cluster cluster)
        {
            // The facet key must be present in the map, because the indexer throws when it is
            // missing. Both callers check for the key before calling.
            if (!cluster.EquipParameterData.EquipParamKeyMap[genieProject.Key.ToString()].Any())
            {
                cluster.EquipParameterData.EquipParamKeyMap.Remove(genieProject.Key.ToString());
            }
        }

        /// <summary>
        /// This will return the Equipment Parameter.
        /// </summary>
        /// <param name="genieProject">Represents Genie Project.</param>
        /// <param name="equipmentInfo">Represent equipment Info.</param>
        /// <param name="cluster">Represent cluster.</param>
        /// <returns>Returns equipment parameter.</returns>
        private static EquipmentParameters GetEquipmentParameter(ProjectFacet genieProject, EquipmentParameters equipmentInfo, Cluster cluster)
        {
            var equipParameter = cluster.EquipParameterData.EquipParamKeyMap[genieProject.Key.ToString()];
            // Name matching here is case sensitive and ordinal, unlike the case-insensitive name
            // checks elsewhere in this class.
            return equipParameter.FirstOrDefault(x => x.ElementKey == equipmentInfo.ElementKey && x.Name.Equals(equipmentInfo.Name));
        }

        /// <summary>
        /// This method will return empty dictionary value if cluster is null else will return cluster.EquipParameterData.EquipParamKeyMap.
        /// </summary>
        /// <param name="cluster">Represents cluster.</param>
        /// <returns>Returns dictionaty.</returns>
        public static IDictionary<string, List<EquipmentParameters>> GetEquipParamDictionary(Cluster cluster)
        {
            // A null cluster gives a new empty dictionary, so callers can query it without null
            // checks, but changes made to it are not kept.
            if (cluster == null)
            {
                return new Dictionary<string, List<EquipmentParameters>>();
            }

            return cluster.EquipParameterData.EquipParamKeyMap;
        }

        /// <summary>
        /// This util method checks whether the parameter name is unique in 
        /// System Parameters of the PE project. Returns the status of 
        /// validation whether it is passed or failed.
        /// </summary>
        /// <param name="validationResult">Used in the validation of data.</param>
        /// <param name="element">Represent ParticipantElement.</param>
        /// <param name="projectFacet">Represent Project.</param>
        /// <param name="cluster">Represent Cluster.</param>
        /// <param name="elementData">Represent elementData.</param>
        /// <param name="nameParam">Represent current parameters.</param>
        /// <returns>Returns true or false.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private static bool ValidateParameterName(ValidationResult validationResult, ParticipantElement element, ProjectFacet projectFacet, Cluster cluster, ElementData elementData, string nameParam)
        {
            IDictionary<string, List<EquipmentParameters>> cldEquipParams = GetEquipParamDictionary(cluster);
            string key = projectFacet.Key.ToString();
            if (cldEquipParams.ContainsKey(key))
            {
                var equipmentList = cldEquipParams[key];

                // Checks for the duplicate name.
                EquipmentParameters equipmentParameter = equipmentList.FirstOrDefault(x => x.Name.Equals(nameParam, StringComparison.OrdinalIgnoreCase) && x.ElementKey != elementData.Key);
                if (equipmentParameter != null)
                {
                    string errorMsg = string.Format(CultureInfo.InvariantCulture, "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}', Value: '{4}' is not unique. \n It is conflicting with Name field of '{0}', FacetName: '{1}', ElementName: '{5}'.", projectFacet.Parent.Identifier, element.Parent.Identifier, element.Identifier, "Name", nameParam, (equipmentParameter).ParameterIdentifier);

                    validationResult.AddErrorMessage(errorMsg);
                    // Returns true when validation fails, and adds exactly one message even if
                    // several elements share the name.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This method will be use to get data from DBF table and compare the document elements values against the data in the dBF table.
        /// </summary>
        /// <param name="updateTable">represents update Table.</param>
        /// <param name="equipName">represents Equipment Name.</param>
        /// <param name="cluster">represents cluster.</param>
        /// <param name="equipmentParameterName">represents Equipment Parameter Name.</param>
        /// <param name="isDefaultCluster">represents whether its default Cluster</param>
        /// <returns>return IDictionary.</returns>  
        public static IDictionary<string, string> GetRecordFromUpdateTable(UpdateTable updateTable, string equipName, Cluster cluster, string equipmentParameterName, bool isDefaultCluster)
        {
            IDictionary<string, string> recordInfo = null;

            // group the update records by using EQUIP parameter
            var updatetableByEquipNameList = updateTable.UpdateRecords.GroupBy(@record => @record["EQUIP"])
                                            .Where(x => x.Key.Equals(equipName, StringComparison.OrdinalIgnoreCase));

            foreach (var recordList in updatetableByEquipNameList)
            {
                var updatedTableByEquipParameterNameList = recordList.Where(@record => @record["NAME"].Equals(equipmentParameterName, StringComparison.OrdinalIgnoreCase));

                recordInfo = updatedTableByEquipParameterNameList.FirstOrDefault(@record => @record.ContainsKey("CLUSTER") && @record["CLUSTER"].Equals(cluster.Identifier, StringComparison.OrdinalIgnoreCase));
                // Stops at the first equipment group that gives a non-empty record. A later group
                // can overwrite a null result from an earlier one.
                if (recordInfo != null && recordInfo.Any())
                {
                    break;
                }
            }

            // Returns null when no record matches the equipment, name and current cluster
            // identifier. The isDefaultCluster argument does not affect matching.
            return recordInfo;
        }

        /// <summary>
        /// This method will be use to get data from DBF table and compare the document elements values against the data in the dBF table.
        /// </summary>
        /// <param name="equipName">represents Equipment Name.</param>
        /// <param name="cluster">represents cluster.</param>
        /// <param name="equipmentParameterName">represents Equipment Parameter Name.</param>
        /// <returns>return IDictionary.</returns>
        public static IDictionary<string, string> GetRecordFromDbfFile(string equipName, Cluster cluster, string equipmentParameterName)
        {
            IDictionary<string, string> recordInfo = null;

            // group the update records by using EQUIP parameter
            var updatetableByEquipNameList = cluster.EquipmentParameterFromDbf.GroupBy(@record => @record["EQUIP"])
                                             .Where(x => x.Key.Equals(equipName, StringComparison.OrdinalIgnoreCase));

            foreach (var recordList in updatetableByEquipNameList)
            {
                var updatetableByEquipParameterNameList = recordList.Where(@record => @record["NAME"].Equals(equipmentParameterName, StringComparison.OrdinalIgnoreCase));

                // Matches on the current cluster identifier, not the old name, so after a rename
                // the stored records filed under the old name are not found here.
                recordInfo = updatetableByEquipParameterNameList.FirstOrDefault(@record => @record.ContainsKey("CLUSTER") && @record["CLUSTER"].Equals(cluster.Identifier, StringComparison.OrdinalIgnoreCase));

                if (recordInfo != null && recordInfo.Any())
                {
                    break;
                }
            }

            return recordInfo;
        }

        /// <summary>
        /// Method will be use to get dbf data.
        /// </summary>
        /// <param name="table">Updated table information.</param>
        /// <param name="equipmentName">represents Equipment Name.</param>
        /// <param name="cluster">represents cluster.</param>
        /// <param name="equipmentParameterName">represents Equipment Parameter Name.</param>
        /// <param name="isDefaultCluster">represents whether its default Cluster</param>
        /// <returns>Represents Dbf Data</returns>
        public static IDictionary<string, string> GetDataFromTableOrDbfFile(UpdateTable table, string equipmentName, Cluster cluster, string equipmentParameterName, bool isDefaultCluster)
        {
            IsFromUpdateTable = false;
            // Resets the flag first, so that a caller reading it after this call never sees the
            // value left by an earlier lookup. The flag is static, which means overlapping calls
            // share it and a caller may read the value set by another call.
            var getRecordFromUpdateTable = Task.Run(() => GetRecordFromUpdateTable(table, equipmentName, cluster, equipmentParameterName, isDefaultCluster));
            var getRecordFromBdfFile = Task.Run(() => GetRecordFromDbfFile(equipmentName, cluster, equipmentParameterName));
            // Both lookups run in parallel and both must finish before either result is used. A
            // pending update takes priority over the stored table file, so the table file result
            // is used only when no update record matched.
            Task.WaitAll(getRecordFromUpdateTable, getRecordFromBdfFile);
            if (getRecordFromUpdateTable.Result != null)
            {
                IsFromUpdateTable = true;
                return getRecordFromUpdateTable.Result;
            }
            else
            {
                IsFromUpdateTable = false;
                return getRecordFromBdfFile.Result;
            }
        }

        /// <summary>
        /// This method will handle moved facets.
        /// </summary>
        /// <param name="facet">Represents facet.</param>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="elementData">Represents elementData.</param>
        /// <param name="updateTable">Represents updateTable.</param>
        /// <param name="isEquipmentParameterGroup">Represents if Equipment parameter group is generating.</param>
        public static void HandleMovedFacets(SupervisionProjectFacet facet, Cluster cluster, ElementData elementData, UpdateTable updateTable, bool isEquipmentParameterGroup)
        {
            if (facet.GenerationState == GenerationState.Moved && facet is DataProjectFacet)
            {
                // For a moved data facet, the previous cluster is the one holding a tag whose key
                // equals the facet's previous container id. If no cluster holds that tag, the
                // result is null and the delete call does nothing, because the dictionary it gets
                // is empty.
                var previousCluster = cluster.Parent.Clusters.Select(allCluster =>
                    allCluster.Tags.FirstOrDefault(container => container.Key == facet.PreviousContainerId)).Where(
                        previousContainer => previousContainer != null).Select(previousContainer => previousContainer.Parent).FirstOrDefault();

                VerifyAndDeleteEquipmentParameter(facet, elementData, previousCluster, updateTable, isEquipmentParameterGroup);
            }
            else if (facet is GenieProjectFacet && CheckIfClusterMovedForGenie(cluster, facet))
            {
                // For a genie facet, the cluster key stored on the facet names the cluster it was
                // in before the move.
                var previousCluster = cluster.Parent.Clusters.FirstOrDefault(x => x.Key == (facet as GenieProjectFacet).ClusterKey);
                VerifyAndDeleteEquipmentParameter(facet, elementData, previousCluster, updateTable, isEquipmentParameterGroup);
            }
        }

        /// <summary>
        /// This will check if cluster is moved for genie.
        /// </summary>
        /// <param name="cluster">Represents cluster.</param>
        /// <param name="facet">Represents facet.</param>
        /// <returns>Returns if cluster is moved for genie.</returns>
        public static bool CheckIfClusterMovedForGenie(Cluster cluster, SupervisionProjectFacet facet)
        {
            // A newly added genie facet is never treated as moved, even when its stored cluster
            // key differs from the current cluster's key.
            return facet is GenieProjectFacet && cluster != null && (facet as GenieProjectFacet).ClusterKey != cluster.Key && facet.GenerationState != GenerationState.Added;
        }
        #endregion
    }
}
