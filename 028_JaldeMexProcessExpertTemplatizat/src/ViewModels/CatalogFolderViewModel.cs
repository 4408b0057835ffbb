/*
 * Represents a folder in the catalog tree whose check box has three states: true, false, or null
 * when its items are mixed. A user check is pushed down to the items through UpdateInnerHierarchy,
 * and the folder's own state is then derived back from them. A change in a child flows upward
 * through UpdateOuterHierarchyCheck, and IsChecking keeps those upward recalculations from running
 * while the push-down is in progress. A folder is optional only while all its items are optional,
 * and only checked or mixed items are written on export.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CatalogFolderViewModel : CatalogHierarchyViewModel, IGraphCollectable
    {
        /// <summary>
        /// Starts unchecked; null means some items are checked and some are not.
        /// </summary>
        private bool? isGroupChecked = false;
        
        private readonly ObservableCollection<CatalogHierarchyViewModel> items = new ObservableCollection<CatalogHierarchyViewModel>();
        /// <summary>
        /// One design object shared by all folders and returned by GraphicDesign.
        /// </summary>
        private static readonly GraphicDesign FolderDesing = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");
        
        #region Constructors
        public CatalogFolderViewModel(CatalogViewModel export) : base(export)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set while UpdateInnerHierarchy pushes a check to the items, so their upward
        /// notifications do not recalculate this folder halfway through.
        /// </summary>
        protected bool IsChecking { get; set; }
        public bool? IsChecked
        {
            get
            {
                return isGroupChecked;
            }

            set
            {
                // A null coming from the view is treated as unchecked.
                CheckByUser(value.GetValueOrDefault()); 
                Export.CheckByUser();
            }
        }

        public override string Type
        {
            get { return string.Empty; }
        }

        public override string Version
        {
            get { return string.Empty; }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override bool IsGroup
        {
            get { return true; }
        }
        public ObservableCollection<CatalogHierarchyViewModel> Items
        {
            get { return items; }
        }
        public override GraphicDesign GraphicDesign
        {
            get { return FolderDesing; }
        }

        public override bool IsEnabled
        {
            get { return IsOptional; }
        }
        #endregion
        
        #region CatalogItemViewModel members
        protected override void OnSelectionChange()
        {
            if (IsSelected)
            {
                // Folders carry no template, so null is passed to Export.Select.
                Export.Select(null);
            }
        }
        #endregion
        
        #region CatalogFolderViewModel members
        public virtual void UpdateOptionalState()
        {
            // isNewOptionalState is true when some item is required, so the folder becomes
            // optional only if every item is optional, and an empty folder counts as optional. If
            // IsOptional already matches, nothing propagates; otherwise the parent is
            // re-evaluated.
            bool isNewOptionalState = Items.Any(i => !i.IsOptional);

            if (IsOptional && !isNewOptionalState || (!IsOptional && isNewOptionalState))
            {
                return;
            }

            IsOptional = !isNewOptionalState;
            if (Parent != null)
            {
                Parent.UpdateOptionalState();
            }
        }

        internal override void CheckByUser(bool value, params object[] args)
        {
            // A mixed (null) folder never equals a bool, so clicking it always applies the value.
            if (isGroupChecked == value)
            {
                return;
            }

            Export.RegistryObsoleteItem(this);
            // The result can differ from the value: unchecking a folder that holds a required item
            // leaves that item checked, so the folder becomes null.
            isGroupChecked = UpdateInnerHierarchy(value);

            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Sets the state computed from the items without pushing it back down to them.
        /// </summary>
        internal void CheckByLogic(bool? value)
        {
            if (isGroupChecked == value)
            {
                return;
            }

            isGroupChecked = value;
            Export.RegistryObsoleteItem(this);

            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged("IsChecked");
        }

        public void UpdateOuterHierarchyCheck()
        {
            if (IsChecking)
            {
                return;
            }

            // Example: three items with two true and one false give null, all three true give
            // true, and no true and no null give false, which is also the result for an empty
            // folder.
            var checkedItems = Items.Where(i => i.GetCheckValue() == true).ToList();
            var nullablesItems = Items.Where(i => !i.GetCheckValue().HasValue).ToList();

            bool? newCheckState;
            if (!checkedItems.Any() && !nullablesItems.Any())
            {
                newCheckState = false;
            }
            else if (checkedItems.Count == items.Count)
            {
                newCheckState = true;
            }
            else
            {
                newCheckState = null;
            }

            if (IsChecked != newCheckState)
            {
                // CheckByLogic already notifies the parent through UpdateOuterHierarchy, so the
                // explicit call below recomputes the same children again.
                CheckByLogic(newCheckState);
                if (Parent != null)
                {
                    Parent.UpdateOuterHierarchyCheck();
                }
            }
        }
       

        protected virtual bool? UpdateInnerHierarchy(bool? value)
        {
            // An empty folder keeps the requested state.
            if (Items.Count == 0)
            {
                return value;
            }

            IsChecking = true;
            foreach (var item in Items)
            {
                // Each item gets a plain bool; null becomes false.
                item.CheckByUser(value != null && value == true);
            }
            IsChecking = false;

            if (Items.All(c => c.GetCheckValue() == true))
            {
                return true;
            }

            if (Items.All(c => c.GetCheckValue() == false))
            {
                return false;
            }

            return null;
        }
        
        public void UpdateEnabled()
        {
            // Raises IsEnabled on this folder and on each folder above it.
            RaiseViewModelPropertyChanged("IsEnabled");
            if (Parent != null)
            {
                Parent.UpdateEnabled();
            }
        }

        public void AddItem(CatalogHierarchyViewModel sender)
        {
            sender.Parent = this;
            // The path is built once from the folder's current FullPath: a folder at "/A" gives
            // item "B" the path "/A/B", and items added before the folder itself is placed keep
            // the shorter path.
            sender.FullPath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", FullPath, sender.NameToShow);
            Items.Add(sender);
        }

        public override bool? GetCheckValue()
        {
            return IsChecked;
        }

        public IEnumerable<T> Collect<T>()
        {
            return Items.Collect<T>();
        }
        #endregion

        #region Export functions
        public override XElement ToCatalogElement()
        {
            XElement baseTemplate = new XElement("Folder");
            baseTemplate.Add(new XElement("Identifier", NameToShow));

            if (Items.Count > 0)
            {
                XElement children = new XElement("Children");
                // Mixed folders are exported, and their own export filters out their unchecked
                // items; Children is left out when no item qualified.
                foreach (CatalogHierarchyViewModel item in Items.Where(i => i.GetCheckValue() != false))
                {
                    children.Add(item.ToCatalogElement());
                }

                if (children.HasElements)
                {
                    baseTemplate.Add(children);
                }
            }

            return baseTemplate;
        }
        #endregion
    }
}
