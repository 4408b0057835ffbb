/*
 * Adds tree position to a catalog item: expansion state, a slash-separated full path, and a parent
 * folder that is told whenever this item's check or optional state changes.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class CatalogHierarchyViewModel : CatalogItemViewModel
    {
        private bool isExpanded;
        /// <summary>
        /// Empty until the parent folder sets it in AddItem.
        /// </summary>
        private string fullPath = string.Empty;

        #region Constructors
        protected CatalogHierarchyViewModel(CatalogViewModel export) : base(export)
        {
        }
        #endregion

        #region Properties
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        public string FullPath
        {
            get
            {
                return fullPath;
            }

            set
            {
                fullPath = value;
                RaiseViewModelPropertyChanged("FullPath");
            }
        }

        public CatalogFolderViewModel Parent { get; internal set; }
        #endregion
        
        #region CatalogHierarchyViewModel members
        /// <summary>
        /// Recalculates the parent's tri-state check and then its optional state; a root item does
        /// nothing. The parent in turn notifies its own parent when its state changes.
        /// </summary>
        protected void UpdateOuterHierarchy()
        {
            if (Parent == null)
            {
                return;
            }

            Parent.UpdateOuterHierarchyCheck();
            Parent.UpdateOptionalState();
        }

        /// <summary>
        /// Folders override this to return their tri-state value; other items return their plain
        /// IsChecked.
        /// </summary>
        public virtual bool? GetCheckValue()
        {
            return IsChecked;
        }
        #endregion
    }
}
