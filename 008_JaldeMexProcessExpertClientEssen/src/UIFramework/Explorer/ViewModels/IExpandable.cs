/*
 * Expansion state for a hierarchical item, with whole-hierarchy expand and collapse and a flag for
 * disabling expand-all.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    public interface IExpandable
    {
        bool HasItems { get; set; }
        bool IsExpanded { get; set; }
        void ExpandAllHierarchyItems();
        void CollapseAllHierarchyItems();
        bool DisableExpandAll { get; set; }
    }
}
