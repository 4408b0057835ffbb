using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Holds the folder of each instance, and a folder map per key of each instance.
    /// </summary>
    [Serializable]
    public class EquipHierarchyData
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipHierarchyData"/> class.
        /// </summary>
        public EquipHierarchyData()
        {
            // Both maps start empty so callers can add to them without checking for null.
            this.InstanceKeyFolderMap = new Dictionary<string, Dictionary<string, string>>();
            this.InstanceFolderMap = new Dictionary<string, string>();
        }

        #endregion

        #region public properties
        /// <summary>
        /// Gets the instance key folder map.
        /// </summary>
        public IDictionary<string, Dictionary<string, string>> InstanceKeyFolderMap { get; private set; }

        /// <summary>
        /// Gets the instance folder map.
        /// </summary>
        public IDictionary<string, string> InstanceFolderMap { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Replaces the instance folder map.
        /// </summary>
        /// <param name="folderMap">The folderMap.</param>
        public void UpdateFolderMap(IDictionary<string, string> folderMap)
        {
            // The given map is kept by reference, not copied, so later changes made by the caller
            // show up here; null is accepted as is.
            this.InstanceFolderMap = folderMap;
        }

        #endregion
    }

    /// <summary>
    /// Groups the equipment parameters under a key; one key can hold several entries.
    /// </summary>
    [Serializable]
    public class EquipmentParameterData
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipmentParameterData"/> class.
        /// </summary>
        public EquipmentParameterData()
        {
            // Starts empty so entries can be added at once.
            this.EquipParamKeyMap = new Dictionary<string, List<EquipmentParameters>>();
        }

        #endregion

        #region public properties
        /// <summary>
        /// Gets the equip param key map.
        /// </summary>
        public IDictionary<string, List<EquipmentParameters>> EquipParamKeyMap { get; private set; }
        #endregion
    }

    /// <summary>
    /// One equipment parameter bound to an element and a cluster.
    /// </summary>
    [Serializable]
    public class EquipmentParameters
    {
        public long ElementKey { get; set; }

        public string Name { get; set; }

        public string ClusterName { get; set; }

        public long ClusterKey { get; set; }

        public bool IsDefaultCluster { get; set; }

        public string EquipmentName { get; set; }

        public string ParameterIdentifier { get; set; }

        public string EquipmentParameterKey { get; set; }

        /// <summary>
        /// Only the equipment and cluster names change; ClusterKey and IsDefaultCluster are left as
        /// they are.
        /// </summary>
        public void UpdateEquipmentParameter(string equipName, string clusterName)
        {
            this.ClusterName = clusterName;
            this.EquipmentName = equipName;
        }
    }
}
