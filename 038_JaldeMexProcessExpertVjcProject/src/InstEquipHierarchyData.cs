using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Groups the item parameters under an equipment key; one key can hold several entries.
    /// </summary>
    [Serializable]
    public class EquipItemData
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EquipItemData"/> class.
        /// </summary>
        public EquipItemData()
        {
            // Starts empty so entries can be added at once.
            EquipKeyItemMap = new Dictionary<string, List<EquipItemParameters>>();
        }

        #endregion

        #region public properties
        /// <summary>
        /// Gets the equipment key item map.
        /// </summary>
        public IDictionary<string, List<EquipItemParameters>> EquipKeyItemMap { get; private set; }

        #endregion

    }

    /// <summary>
    /// Links a tag and an item to the facet that owns them.
    /// </summary>
    [Serializable]
    public class EquipItemParameters
    {
        public long FacetKey { get; set; }
        
        public string TagName { get; set; }

        public string ItemName { get; set; }

        public string FacetName { get; set; }
    }

}
