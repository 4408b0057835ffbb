/*
 * Base for catalog tree rows: it holds the owning CatalogViewModel, display strings, conflict and
 * validation lists, and default flags that subclasses override. Checking here is a plain flag set
 * through CheckByUser, which notifies and then calls the OnCheckedChange hook;
 * CatalogHierarchyViewModel replaces it with tri-state tree logic. Selecting a row notifies and
 * then passes null to the catalog's Select. The Has... properties shown default to false, so a row
 * is unblocked unless a subclass reports otherwise.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ReferencedServices.Topology.Contract;
using JaldeMex.ProcessExpert.ReferencedServices.Topology.Contract.Entities;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public abstract class CatalogItemViewModel : 
        InteractiveViewModelBase, IDesignedObject
    {
        private readonly CatalogViewModel catalogViewModel;
        private bool isSelected;

        public abstract bool? IsChecked { get; set; }
        public abstract XElement ToCatalogElement();

        public string Id { get; set; }

        /// <summary>
        /// Backing flag for the base CheckByUser; nothing here ties it to the abstract IsChecked,
        /// which subclasses implement.
        /// </summary>
        internal bool IsInternalChecked { get; set; }

        public virtual string StateMessage { get; set; }
        public virtual string NameToShow { get; set; }
        public virtual string Action { get; set; }
        public virtual string IPAddress { get; set; }
        public virtual string FullPath { get; set; }
        public virtual string Rename { get; set; }
        public virtual string Template { get; set; }
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Ok to suppress, it describes the catalog type")]
        public virtual string Type { get; set; }
        public virtual string Version { get; set; }
        public virtual string Description { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
        public virtual List<CatalogEquipmentViewModel> Dependencies { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
        public virtual List<CatalogEquipmentViewModel> LinkedItems { get; set; }

        public CatalogViewModel CatalogViewModel => catalogViewModel;

        public virtual bool IsGroup => false;

        /// <summary>
        /// True only when the owning catalog is an import or device-import view.
        /// </summary>
        public bool ActiveState => CatalogViewModel is ImportViewModel || CatalogViewModel is ImportDevicesViewModel;

        public bool IsOptional
        {
            get => isOptional;
            // Also raises IsEnabled so bindings re-read it whenever optionality changes.
            set
            {
                isOptional = value;
                RaiseViewModelPropertyChanged("IsOptional");
                RaiseViewModelPropertyChanged("IsEnabled");
            }
        }

        [RaisePropertyChanged]
        public virtual bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // Notifies only on a real change; the backing field starts false.
                if (isEnabled != value)
                {
                    isEnabled = value;
                    RaiseViewModelPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            // Notifies on every assignment, even a repeat, then runs the selection hook.
            set 
            {
                isSelected = value;
                RaiseViewModelPropertyChanged("IsSelected");
                OnSelectionChange();
            }
        }

        public virtual CatalogItemStatus Status { get; set; }

        public virtual List<CatalogItemIpConflict> IpConflicts { get; set; }
        public virtual List<CatalogItemTemplateConflict> TemplateConflicts { get; set; }

        /// <summary>
        /// CatalogHierarchyViewModel.CheckByUser refuses to change rows for which a subclass
        /// reports template conflicts, invalid names or invalid actions.
        /// </summary>
        public virtual bool HasIpConflicts => false;

        public virtual bool HasTemplateConflicts => false;

        public virtual List<CatalogItemInvalidName> InvalidNames { get; set; }

        public virtual bool HasInvalidNames =>  false;

        public virtual List<CatalogItemInvalidName> InvalidActions { get; set; }
        
        public virtual bool HasInvalidActions => false;

        public virtual CatalogItemConflict Conflict { get; set; }

        public virtual bool HasDependenciesUnchecked { get; set; }

        /// <summary>
        /// Rows start optional.
        /// </summary>
        private bool isOptional = true;
        private bool isEnabled;

        /// <summary>
        /// catalogViewModel must be non-null, because its Frame is read for the base constructor
        /// before the field is set.
        /// </summary>
        protected CatalogItemViewModel(CatalogViewModel catalogViewModel) : base(null, catalogViewModel.Frame)
        {
            this.catalogViewModel = catalogViewModel;
        }

        /// <summary>
        /// Repeats of the current value are ignored; a change notifies IsChecked and then calls
        /// OnCheckedChange. The extra args aren't used here.
        /// </summary>
        internal virtual void CheckByUser(bool value, params object[] args)
        {
            if (IsInternalChecked == value)
            {
                return;
            }

            IsInternalChecked = value;
            RaiseViewModelPropertyChanged("IsChecked");
            OnCheckedChange();
        }

        /// <summary>
        /// Empty hook; the tree class adds a CheckByLogic taking a nullable value, which overloads
        /// rather than overrides this one.
        /// </summary>
        internal virtual void CheckByLogic(bool value)
        {
        }

        protected virtual void OnCheckedChange()
        {
        }

        /// <summary>
        /// Deselecting does nothing; only a newly selected row calls the catalog's Select.
        /// </summary>
        protected void OnSelectionChange()
        {
            if (IsSelected)
                CatalogViewModel.Select(null);
        }

        public virtual GraphicDesign GraphicDesign { get; set; }
    }
}
