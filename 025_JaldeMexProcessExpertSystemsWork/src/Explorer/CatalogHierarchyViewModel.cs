/*
 * Base for nodes in the catalog tree, adding an expand state, a full path and a link to the parent
 * folder, with change notifications raised only when a value really changes. UpdateOuterHierarchy
 * lets any node ask its parent folder to recompute its check state, and GetCheckValue gives that
 * parent a nullable reading that folders override with their three-state value.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public abstract class CatalogHierarchyViewModel : CatalogItemViewModel
    {
        private bool isExpanded;
        private string fullPath;

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value) return;
                isExpanded = value;
                RaiseViewModelPropertyChanged(nameof(IsExpanded));
            }
        }

        [RaisePropertyChanged]
        public string FullPath
        {
            get => fullPath;
            set
            {
                if (fullPath == value) return;

                fullPath = value;
                RaiseViewModelPropertyChanged(nameof(FullPath));
            }
        }

        public CatalogFolderViewModel Parent { get; set; }

        protected CatalogHierarchyViewModel(CatalogViewModel viewModel) : base(viewModel)
        {
        }

        public void UpdateOuterHierarchy()
        {
            // Top-level nodes have no parent, so the climb stops here.
            if (Parent == null) return;
            Parent.UpdateOuterHierarchyCheck();
        }
        public virtual bool? GetCheckValue()
        {
            return IsChecked;
        }
    }
}
