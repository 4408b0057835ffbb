/*
 * Cleans node names for the equipment hierarchy and drives the building of the equipment folder
 * map for project facets. GetEquipmentNameAfterRules skips leading characters that are not
 * letters, digits or underscores. It then keeps only letters, digits, underscores and backslashes,
 * up to a maximum length. The public BuildEquipmentFolderMap loads the cluster's equipment data
 * when it is missing and stops if the cluster has no instance folders. Otherwise it hands each
 * selected facet to EquipmentElementGenerator through the private overload. The constructor starts
 * DeletedRecords and ProcessedFacets as empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    public class EquipmentHierarchyGenerator
    {
        private const string UnderscoreOperator = "_";
        private const string EquipmentTableName = "equip";
        private const string Area = "AREA";
        private const int EquipmentHierarchyMaxIndex = 99;
        public IList<string> DeletedRecords { get; private set; }
        public IList<ProjectFacet> ProcessedFacets { get; private set; }
        public EquipmentHierarchyGenerator()
        {
            this.DeletedRecords = new List<string>();
            this.ProcessedFacets = new List<ProjectFacet>();
        }

        /// <summary>
        /// This function removes the special characters from instance/folder name and returns the valid instance/folder name
        /// </summary>
        /// <param name="nodeName">Single instance</param>
        /// <param name="maxNodeLength">Max allowed length</param>
        /// <param name="separator">Instance separator used</param>
        /// <returns></returns>
        public string GetEquipmentNameAfterRules(KeyValuePair<string, string> nodeName, int maxNodeLength, string separator)
        {
            string displayNodeName = string.Empty;
            displayNodeName = nodeName.Value;

            // Counts the leading characters that are neither letter, digit nor underscore; for
            // "--Pump1" this is 2, so copying starts at 'P'.
            int indexOfFirstCharacter = (displayNodeName.TakeWhile(ch => (!(char.IsLetterOrDigit(ch)) && ch != '_'))).Count();

            // When no usable character exists, an underscore is prefixed and copying starts there;
            // "##" becomes "_##" and yields "_", and an empty string also yields "_".
            if (indexOfFirstCharacter == displayNodeName.Length)
            {
                displayNodeName = "_" + displayNodeName;
                indexOfFirstCharacter = 0;
            }

            StringBuilder folderNamewithAfterRules = new System.Text.StringBuilder(displayNodeName.Length - indexOfFirstCharacter);
            // The first usable character is appended before the length check, so the result always
            // has at least one character, even when maxNodeLength is zero.
            folderNamewithAfterRules.Append(displayNodeName[indexOfFirstCharacter]);

            // Stops once the builder reaches maxNodeLength; "--Pump-1A" with a maximum of 4 gives
            // "P", "Pu", "Pum", "Pump" and then ends.
            for (int i = indexOfFirstCharacter + 1; i < displayNodeName.Length && folderNamewithAfterRules.Length < maxNodeLength; i++)
            {
                if ((char.IsLetterOrDigit(displayNodeName[i])) || displayNodeName[i] == UnderscoreOperator.ToCharArray()[0] || displayNodeName[i].Equals('\\'))
                {
                    folderNamewithAfterRules.Append(displayNodeName[i]);
                }
            }

            displayNodeName = folderNamewithAfterRules.ToString();

            return displayNodeName;
        }

        /// <summary>
        /// This function resposible to iterate all the generated supervision facets and build the equipment hierarchy node map
        /// </summary>
        /// <param name="updates"></param>
        /// <param name="cluster"></param>
        /// <param name="projectFacets"></param>
        /// <param name="isCallFromPage"></param>
        public void BuildEquipmentFolderMap(VjcBulkUpdate updates, Cluster cluster, IEnumerable<ProjectFacet> projectFacets, bool isCallFromPage = false, bool isCallFromImport = false)
        {
            // Facets are processed this way when any of them can generate or has an assignment to
            // delete, or on import; otherwise only page calls go on.
            if (projectFacets.Any(f => f.CanGenerate() || f.IsAssignmentToBeDeleted()) || isCallFromImport)
            {
                // Equipment data is loaded only when the cluster has none yet, with a notification
                // before and after the load.
                if (cluster != null && cluster.EquipHierarchyData == null)
                {
                    NotificationHelper.SendNotification("Save", string.Empty, @"Loading the Cluster Data");
                    updates.LoadEquipData(cluster);
                    NotificationHelper.SendNotification("Save", string.Empty, @"Loading the Cluster Data completed");
                }

                // An empty instance folder map ends the call before any facet is processed.
                if (cluster != null && cluster.EquipHierarchyData.InstanceFolderMap.Count == 0)
                {
                    return;
                }

                foreach (ProjectFacet projectFacet in projectFacets)
                {
                    // Facets that were never generated are skipped on this path.
                    if (projectFacet.GenerationState != GenerationState.NotGenerated)
                    {
                        //Equipment HierarchyMap for Supervision Facet
                        BuildEquipmentFolderMap(projectFacet, updates, cluster, isCallFromImport);
                    }
                }
            }
            else
            {
                // On a page call with nothing to generate, every facet is passed on, including
                // non-generated ones, and cluster data is not loaded first.
                if (isCallFromPage)
                {
                    foreach (ProjectFacet projectFacet in projectFacets)
                    {
                        //Equipment Hierarchy Map for Non-Generated Supervision Facet 
                        BuildEquipmentFolderMap(projectFacet, updates, cluster);
                    }
                }
            }
        }

        private void BuildEquipmentFolderMap(ProjectFacet dataProjectFacet, VjcBulkUpdate updates, Cluster cluster, bool isCallFromImport = false)
        {
            // The facet is passed as SupervisionProjectFacet through an as-cast.
            EquipmentElementGenerator.BuildEquipmentFolderMap(cluster, dataProjectFacet as SupervisionProjectFacet, updates, isCallFromImport);
        }
    }
}
