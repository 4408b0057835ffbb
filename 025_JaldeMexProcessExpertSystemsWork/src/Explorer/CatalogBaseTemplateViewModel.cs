using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// A template node that can be checked. It is checked when the user checks it, or when at least
    /// one of its references is checked.
    /// </summary>
    public class CatalogBaseTemplateViewModel : CatalogItemViewModel
    {
        /// <summary>
        /// additional attribute to differentiate templates with same Name and Revision
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// Reads the shared flag from the base class, but writes go through this class's
        /// CheckByUser so that references follow along.
        /// </summary>
        public override bool IsChecked
        {
            get => IsInternalChecked;
            set => CheckByUser(value);
        }

        private readonly ObservableCollection<CatalogBaseTemplateViewModel> dependencies = new ObservableCollection<CatalogBaseTemplateViewModel>();

        private readonly ObservableCollection<CatalogReferenceViewModel> references = new ObservableCollection<CatalogReferenceViewModel>();

        /// <summary>
        /// This is the templates that are used directly by this template in the form of reference (like Collector/Machine references)
        /// </summary>
        public ObservableCollection<CatalogBaseTemplateViewModel> Dependencies => dependencies;
        public ObservableCollection<CatalogReferenceViewModel> References => references;

        /// <summary>
        /// Templates that list this template among their dependencies; AddDependency fills it.
        /// </summary>
        public List<CatalogBaseTemplateViewModel> Owners { get; private set; }

        public CatalogBaseTemplateViewModel(CatalogViewModel viewModel) : base(viewModel)
        {
            Owners = new List<CatalogBaseTemplateViewModel>();
        }

        /// <summary>
        /// A change made directly on the template, with no reference sender, sets all of its
        /// references to the template's state. A change that comes from a reference leaves the
        /// other references as they are.
        /// </summary>
        void OnCheckChange(CatalogReferenceViewModel sender)
        {
            if (sender == null)
            {
                foreach (var reference in References)
                {
                    reference.CheckByLogic(IsChecked);
                }
            }
        }

        /// <summary>
        /// When checked, it keeps any references already checked and checks them all only if none
        /// is checked yet; when unchecked, it clears every reference.
        /// </summary>
        void UpdateReferencesCheckState()
        {
            if (IsChecked)
            {
                if (References.Any(r => r.IsChecked)) return;

                foreach (var reference in References)
                {
                    reference.CheckByLogic(true);
                }
            }
            else
            {
                foreach (var reference in References)
                {
                    reference.CheckByLogic(false);
                }
            }
        }

        public void SetClassName(string name)
        {
            ClassName = name;
        }

        public void AddDependency(CatalogBaseTemplateViewModel dependency)
        {
            // Dependencies without a name to show are skipped, and so they never receive this
            // template as an owner.
            if (string.IsNullOrWhiteSpace(dependency.NameToShow)) return;

            Dependencies.Add(dependency);
            dependency.Owners.Add(this);
        }

        public void AddReference(CatalogReferenceViewModel reference)
        {
            References.Add(reference);
        }

        /// <summary>
        /// The template stays checked for as long as at least one reference is checked, and it
        /// unchecks when the last reference is unchecked.
        /// </summary>
        public void OnReferenceCheckChange(CatalogReferenceViewModel reference)
        {
            CheckByUser(References.Any(r => r.IsChecked), reference);
        }

        public override void CheckByUser(bool value, params object[] args)
        {
            if (IsInternalChecked == value) return;

            IsInternalChecked = value;
            RaiseViewModelPropertyChanged(nameof(IsChecked));
            // Passes the reference that caused the change, if any, so OnCheckChange does not check
            // every reference again.
            OnCheckChange(args?.OfType<CatalogReferenceViewModel>().FirstOrDefault());
        }
    }
}
