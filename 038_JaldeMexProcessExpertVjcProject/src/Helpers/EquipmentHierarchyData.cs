/*
 * Mutable holder for an equipment name, its folder hierarchy and two string maps. The constructor
 * creates no collections, so MapInformation and RecordInformation stay null until assigned.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    public class EquipmentHierarchyData
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public Dictionary<string, string> MapInformation { get; set; }

        public string EquipmentName { get; set; }

        public string FolderHierarchy { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public Dictionary<string, string> RecordInformation { get; set; }

        public EquipmentHierarchyData()
        {
        }
    }
}
