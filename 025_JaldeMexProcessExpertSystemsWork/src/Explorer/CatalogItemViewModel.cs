/*
 * Base view model for every catalog entry, holding its identity, display strings and a checked
 * flag. IsInternalChecked is the stored flag; the IsChecked setter goes through CheckByUser, which
 * ignores a repeated value, raises the change and then calls the OnCheckedChange hook. Subclasses
 * override CheckByUser for user-driven changes and CheckByLogic for states pushed by other nodes,
 * which does nothing here.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public abstract class CatalogItemViewModel : InteractiveViewModelBase, IDesignedObject
    {
        public bool IsRoot { get; set; }
        public string Id { get; set; }

        internal bool IsInternalChecked { get; set; }

        public virtual string NameToShow { get; set; }
        public virtual string Type { get; set; }
        public virtual string Version { get; set; }
        public virtual string TemplateState { get; set; }
        public virtual string Description { get; set; }
        public virtual string Used { get; set; }
        public virtual bool IsGroup => false;

        public virtual bool IsChecked
        {
            get => IsInternalChecked;
            set => CheckByUser(value);
        }

        private readonly List<CatalogContentViewModel> sharedContents = new List<CatalogContentViewModel>();

        public virtual GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// The catalog view model must not be null, since its Frame is read and passed to the base.
        /// </summary>
        public CatalogItemViewModel(CatalogViewModel viewModel) : base(null, viewModel.Frame)
        {
        }

        public virtual void CheckByUser(bool value, params object[] args)
        {
            if (IsInternalChecked == value) return;

            IsInternalChecked = value;
            RaiseViewModelPropertyChanged(nameof(IsChecked));
            OnCheckedChange();
        }

        public virtual void CheckByLogic(bool value)
        {
        }

        public virtual void OnCheckedChange()
        {

        }

        /// <summary>
        /// Raises the IsChecked notification without changing any state, so bound views re-read the
        /// current value.
        /// </summary>
        public void RefreshCheck()
        {
            RaiseViewModelPropertyChanged(nameof(IsChecked));
        }
    }

}
