/*
 * A tree node that groups external-reference items under one category name, with an expansion flag
 * and a child list filled through AddItem.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.ObjectModels;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences
{
    public class ExternalReferenceCategoryViewModel : ExternalReferencesItemViewModel
    {
        #region IsExpanded
        private bool _IsExpanded;
        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value does
        /// not change.
        /// </summary>
        public bool IsExpanded { get { return _IsExpanded; } set { _IsExpanded = value; this.RaiseViewModelPropertyChanged("IsExpanded"); } } 
        #endregion

        #region Items

        [RaisePropertyChanged]
        public ObservableCollection<ExternalReferencesItemViewModel> Items
        {
            get { return _Items; }
            // Private, so the list is only replaced here; the notification fires only when a
            // different instance is assigned.
            private set
            {
                if (_Items != value)
                {
                    _Items = value;
                    this.RaiseViewModelPropertyChanged("Items");
                }
            }
        }
        private ObservableCollection<ExternalReferencesItemViewModel> _Items;

        #endregion 
        #region Con(Des)tructor

        public ExternalReferenceCategoryViewModel(IViewFrame frame)
            : base(frame)
        {
            // The project's own ObservableCollection type is stored, and it must be assignable to
            // the System.Collections.ObjectModel type the property declares.
            Items = new JaldeMex.ProcessExpert.Collections.ObservableCollection<ExternalReferencesItemViewModel>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Appends without a duplicate check, so the same item added twice appears twice.
        /// </summary>
        public void AddItem(ExternalReferencesItemViewModel item)
        {
            Items.Add(item);
        }

        #endregion

    }
}
