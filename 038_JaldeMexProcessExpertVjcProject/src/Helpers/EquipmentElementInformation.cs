/*
 * Serializable record of one equipment element: entity key and name, the generated equipment name,
 * its original folder hierarchy, the generation type, the area and the owning cluster.
 * CheckUserIntention reads OriginalFolderHierarchy and EquipName from these records to find an
 * existing match.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using System;
    using System.Globalization;

    [Serializable]
    public class EquipmentElementInformation
    {
        public long EntityKey { get; set; }

        public string Name { get; set; }

        public string EquipName { get; set; }

        public string OriginalFolderHierarchy { get; set; }

        public EquipmentGenerationType EquipmentGenerationType { get; set; }

        public string Area { get; set; }

        public EquipmentElementInformation(long entityKey, string name)
        {
            EntityKey = entityKey;
            Name = name;
        }

        public EquipmentElementInformation()
        {
        }

        public long ClusterKey { get; set; }

        public string ClusterName { get; set; }

        /// <summary>
        /// Computed on each read, so it follows later changes. For example, cluster "C1" and name
        /// "Area.Pump" give "C1_Area.Pump".
        /// </summary>
        public string EquipmentKey
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", ClusterName, EquipName);
            }
        }

        public bool IsDefaultCluster { get; set; }

        /// <summary>
        /// Overwrites every naming field at once and copies the key and identifier from cluster,
        /// which must not be null.
        /// </summary>
        public void UpdateEquipmentElementInformation(string equipmentName, string originalFolderHierarchy, EquipmentGenerationType equipmentGenerationType, string area, Cluster cluster, bool isDefaultCluster)
        {
            EquipName = equipmentName;
            OriginalFolderHierarchy = originalFolderHierarchy;
            EquipmentGenerationType = equipmentGenerationType;
            Area = area;
            ClusterKey = cluster.Key;
            ClusterName = cluster.Identifier;
            IsDefaultCluster = isDefaultCluster;
        }
    }
}
