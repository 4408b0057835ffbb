/*
 * Base view model for every catalog entry, holding display data, check and optional state,
 * selection, and the catalog view model it belongs to. The effective check is derived from
 * IsOptional and the user's IsInternalChecked, so a required item reads as checked whatever the
 * user chose. Subclasses supply selection handling and XML export and refine how checks propagate;
 * the file also defines the status values shown for items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class CatalogItemViewModel : InteractiveViewModelBase, IDesignedObject
    {
        private readonly CatalogViewModel export;
        private bool isSelected;
        private bool enabled;

        protected abstract void OnSelectionChange();

        public abstract XElement ToCatalogElement();

        public string Id { get; set; }
        public TemplatizationContext Context
        {
            get
            {
                // The frame must implement IContextProvider and carry a TemplatizationContext,
                // otherwise the casts throw.
                return (TemplatizationContext)((IContextProvider)Frame).ContextInfo;
            }
        }

        /// <summary>
        /// The user's own choice, kept apart from the effective IsChecked.
        /// </summary>
        internal bool IsInternalChecked { get; set; }

        public virtual string StateMessage { get; set; }
        public virtual string NameToShow { get; set; }
        public virtual string Type { get; set; }
        public virtual string Version { get; set; }
        public virtual string TemplateState { get; set; }
        public virtual string Description { get; set; }
        public virtual string Signature { get; set; }
        internal bool Exist { get; set; }
        internal bool HasConflict { get; set; }
        public Dictionary<string, string> Attributes { get; set; }

        public CatalogViewModel Export
        {
            get { return export; }
        }

        #region IDesignedObject members
        public virtual bool IsGroup
        {
            get { return false; }
        }
        public bool ActiveState
        {
            // True only when the owning catalog view model is an ImportViewModel.
            get { return Export is ImportViewModel; }
        }
        public virtual bool IsChecked
        {
            get
            {
                // Required items are always checked; optional ones follow IsInternalChecked.
                return (!isOptional || IsInternalChecked);
            }

            set
            {
                CheckByUser(value); 
                Export.CheckByUser();
            }
        }

        public bool IsOptional { get
        {
            return isOptional;
        } set
        {
            // Assigns and notifies without comparing, so every set raises IsOptional and IsEnabled
            // even when the value is unchanged.
            isOptional = value;
            RaiseViewModelPropertyChanged("IsOptional");
            RaiseViewModelPropertyChanged("IsEnabled");
        } }
        [RaisePropertyChanged]
        public virtual bool IsEnabled {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    RaiseViewModelPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                // Notifies and calls OnSelectionChange on every set, including when the value does
                // not change.
                isSelected = value;
                RaiseViewModelPropertyChanged("IsSelected");
                OnSelectionChange();
            }
        }

        public virtual CatalogItemStatus Status { get; set; }
        public virtual GraphicDesign GraphicDesign { get; set; }
        public CatalogContentViewModel PrivateContent { get; set; }
        public List<CatalogContentViewModel> SharedContents { get { return sharedContents; } }
        #endregion

        /// <summary>
        /// Items start optional, so nothing is checked until the user or a hook decides.
        /// </summary>
        private bool isOptional = true;
        private readonly List<CatalogContentViewModel> sharedContents = new List<CatalogContentViewModel>();

        /// <summary>
        /// export must not be null, since its Frame is read before anything else.
        /// </summary>
        protected CatalogItemViewModel(CatalogViewModel export) : base(null, export.Frame)
        {
            Attributes = new Dictionary<string, string>();
            this.export = export;
        }

        internal virtual void CheckByUser(bool value, params object[] args)
        {
            // Nothing happens when the stored choice already matches, so no notification is
            // raised.
            if (IsInternalChecked == value)
            {
                return;
            }

            IsInternalChecked = value;
            RaiseViewModelPropertyChanged("IsChecked");
            OnCheckedChange();
        }

        /// <summary>
        /// Overridden by items whose state is set by other items; here it does nothing.
        /// </summary>
        internal virtual void CheckByLogic(bool value)
        {
        }
        
        protected virtual void OnCheckedChange()
        {
        }

        /// <summary>
        /// Notifies IsChecked without changing any state, for when IsOptional or another input of
        /// IsChecked has changed.
        /// </summary>
        internal void RefreshCheck()
        {
            RaiseViewModelPropertyChanged("IsChecked");
        }
    }

    /// <summary>
    /// Default and New share Ok's value, Different shares Conflict's and Update shares Exist's, so
    /// these names cannot be told apart at run time.
    /// </summary>
    public enum CatalogItemStatus
    {
        Ok,
        Exist,
        Conflict,
        ExistTemplate,
        Default = Ok,
        Different = Conflict,
        Missing,
        Update = Exist,
        New = Ok
    }
}
