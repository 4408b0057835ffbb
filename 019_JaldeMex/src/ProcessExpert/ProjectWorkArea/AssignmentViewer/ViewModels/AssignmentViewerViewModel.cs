using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Windows;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels
{
    /// <summary>
    /// The view-model class for Assignment Clash Window related classes.
    /// </summary>
    public class AssignmentViewerViewModel : ViewModelBase, IContextualHelpProvider, IIsBusy 
    {
        #region Private Data.
        private bool isLoadInProgress;
        private bool selectAllCheckBoxChecked;
        private AssignmentViewerContainerViewModel selectedContainerViewModel;
        private List<AssignmentViewerContainerViewModel> selectedContainerViewModelList;
        private bool isExpanded;
        private string okButtonTooltip;
        private bool isBusy;
        private bool okButtonEnable;
        #endregion

        #region Public Data
        /// <summary>
        /// Gets or sets the ContainersList
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public ObservableCollection<AssignmentViewerContainerViewModel> ContainersList { get; protected set; }

        /// <summary>
        /// Gets or sets the IsConfirmed.
        /// </summary>
        public bool IsConfirmed { get; set; }
        public bool HasOnlyFacets { get; set; }
        /// <summary>
        /// Gets or sets the event handler for OK Command.
        /// </summary>
        public RelayCommand OkCommand { get; set; }

        /// <summary>
        /// Gets or sets the event handler for Cancel Command.
        /// </summary>
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Gets or sets the event handler for expand and collapse Command.
        /// </summary>
        public ICommand ExpandCollapseAllPreviewMouseDownCommand { get; set; }

        /// <summary>
        /// Gets or sets the Assignment clash window title.
        /// </summary>
        public string Title { get; set; }


        /// <summary>
        /// Gets or sets the flag for all containers to select or deselect.
        /// </summary>
        public bool SelectAllCheckBoxChecked
        {
            get
            {
                return this.selectAllCheckBoxChecked;
            }

            set
            {
                this.selectAllCheckBoxChecked = value;
                this.RaiseViewModelPropertyChanged("SelectAllCheckBoxChecked");

                this.UpdateContainerCheckedState();
            }
        }
        /// <summary>
        /// Gets or sets the viewmodel object of the container to which the corresponding row is selected on the window
        /// </summary>
        public AssignmentViewerContainerViewModel SelectedContainerViewModel
        {
            get
            {
                return this.selectedContainerViewModel;
            }

            set
            {
                this.selectedContainerViewModel = value;
                this.RaiseViewModelPropertyChanged("SelectedContainerViewModel");
            }
        }
        /// <summary>
        /// Gets or sets a list of viewmodel objects of the containers to which the corresponding rows are selected on the window
        /// </summary>
        public List<AssignmentViewerContainerViewModel> SelectedContainerViewModelList
        {
            get
            {
                return this.selectedContainerViewModelList;
            }

            set
            {
                this.selectedContainerViewModelList = value;
                this.RaiseViewModelPropertyChanged("SelectedContainerViewModelList");
            }
        }

        /// <summary>
        /// Gets or sets a List of container information.
        /// </summary>
        public List<ContainerInformation> ContainerInformationList { get; set; }
        /// <summary>
        /// Gets or sets the ContainersPaneViewModel.
        /// </summary>
        public ContainersPaneViewModel ContainersPaneViewModel { get; set; }

        /// <summary>
        /// Gets or sets a flag whether to close dialogbox.
        /// </summary>
        public bool CloseDialog { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Tooltip when OK button is disabled.
        /// </summary>
        [RaisePropertyChanged]
        public string OkButtonTooltip
        {
            get
            {
                return this.okButtonTooltip;
            }

            set
            {
                if (this.okButtonTooltip == value)
                {
                    return;
                }

                this.okButtonTooltip = value;
                this.RaiseViewModelPropertyChanged("OkButtonTooltip");
            }
        }

        [RaisePropertyChanged]
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                if (this.isBusy != value)
                {
                    this.isBusy = value;
                    this.RaiseViewModelPropertyChanged("IsBusy");
                }
            }
        }
        #endregion

        #region Constructor.

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentViewerViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public AssignmentViewerViewModel(object model, IViewFrame frame, ContainersPaneViewModel containersPaneViewModel, List<ContainerInformation> containers) : base(model, frame)
        {
            IsBusy = true;
            this.ContainersList = new JaldeMex.ProcessExpert.Collections.ObservableCollection<AssignmentViewerContainerViewModel>();
            this.SelectedContainerViewModelList = new List<AssignmentViewerContainerViewModel>();
            this.ContainerInformationList = new List<ContainerInformation>();
            this.Title = string.Empty;
            this.OkCommand = new RelayCommand(ExecuteOkCommand);
            this.CancelCommand = new RelayCommand(ExecuteCancelCommand);
            this.IsConfirmed = false;
            this.OkButtonEnable = true;
            this.isLoadInProgress = true;
            this.ExpandCollapseAllPreviewMouseDownCommand = new RelayCommand<MouseEventArgs>(this.ExpandCollapseAllPreviewMouseDownEvent);
        }


        [RaisePropertyChanged]
        public bool OkButtonEnable
        {
            get
            {
                return okButtonEnable;
            }
            set
            {
                if (this.okButtonEnable != value)
                {
                    this.okButtonEnable = value;
                    this.RaiseViewModelPropertyChanged("OkButtonEnable");
                }
            }
        }

        public void EnableDisableOkButtton()
        {
            // Skipped until FillContainerList clears the load flag, so rows raising changes during
            // construction do not flip the button.
            if (isLoadInProgress)
            {
                return;
            }

            OkButtonTooltip = string.Empty;
            // OK is disabled when any checked row is in error or blank, or when nothing is checked
            // at all; unchecked invalid rows do not block it.
            if (this.ContainersList.Any(x => (x.IsInErrorMode || x.IsBlankContainer) && x.ContainerCheckBoxChecked == true) ||
                this.ContainersList.Any(item => item.ContainerCheckBoxChecked) == false)
            {
                OkButtonEnable = false;
                OkButtonTooltip = GetOkButtonErrorToolTip();
            }
            else
            {
                OkButtonEnable = true;
            }
        }

        private void ExpandCollapseAllPreviewMouseDownEvent(MouseEventArgs args)
        {
            // While any row is in error mode the expand or collapse click is marked handled, so
            // the tree cannot be toggled.
            if (this.ContainersList.Any(x => x.IsInErrorMode))
            {
                args.Handled = true;
                return;
            }
        }
        protected virtual string GetOkButtonErrorToolTip()
        {
            return ProjectTextResources.ContainersInvalidDisabledOKTooltip;
        }
        #endregion

        #region Private Methods and Event handlers

        /// <summary>
        /// Executes the OK command.
        /// </summary>
        private void ExecuteOkCommand()
        {
            // Appends to the existing list, so executing OK twice would add the same containers
            // again; blank rows are excluded even if checked.
            this.SelectedContainerViewModelList.AddRange(this.ContainersList.Where(x => x.ContainerCheckBoxChecked == true && !x.IsBlankContainer));
            PrepareContainerInformation(this.SelectedContainerViewModelList);
            IsConfirmed = true;
            if (IsConfirmed == true)
            {
                ExecuteAssignment(this.ContainerInformationList);
            }
        }
        /// <summary>
        /// Prepare the container information format the selected containers.
        /// </summary>
        /// <param name="selectedContainerViewModelList">Selected container viewmodel list.</param>
        internal void PrepareContainerInformation(List<AssignmentViewerContainerViewModel> selectedContainerViewModelList)
        {
            foreach (AssignmentViewerContainerViewModel item in selectedContainerViewModelList)
            {
                ContainerInformation containerInformation = new ContainerInformation
                {
                    Identifier = item.Identifier,
                    SelectedPathType = item.SelectedPathType,
                    ContainerState = item.ContainerState,
                    TargetFacetKeys = new List<long>(),
                    HasOnlyFacets = this.HasOnlyFacets
                };
                // Existing containers keep their original base path type instead of any selection
                // made in the combo box.
                if (item.ContainerState == ContainerState.Existing)
                {
                    containerInformation.SelectedPathType = item.BasePathType;
                }

                foreach (InstanceFacetViewModel facetViewModel in item.FacetViewModelList)
                {
                    // Each facet view model's Model is cast to InstanceFacet; a different model
                    // type would throw here.
                    containerInformation.TargetFacetKeys.Add(((InstanceFacet)facetViewModel.Model).Key);
                }

                this.ContainerInformationList.Add(containerInformation);

            }
        }

        public virtual void ExecuteAssignment(List<ContainerInformation> containerInformationList)
        {

        }
        /// <summary>
        /// Executes the cancel command.
        /// </summary>
        private void ExecuteCancelCommand()
        {
            // Cancel clears the list to null, so ExecuteOkCommand must not run after cancel
            // without reassigning it.
            this.ContainerInformationList = null;
            this.IsConfirmed = false;
            this.CloseDialog = true;
        }

        /// <summary>
        /// Updates the container checked state for each eligible container.
        /// </summary>
        private void UpdateContainerCheckedState()
        {
            if (this.ContainersList.Count > 0)
            {
                if (this.SelectAllCheckBoxChecked == true)
                {
                    // Select all checks only rows that are neither in error nor blank; each
                    // assignment also triggers the OK button recalculation.
                    this.ContainersList.ToList().ForEach(x => x.ContainerCheckBoxChecked = (x.IsInErrorMode || x.IsBlankContainer) ? false : true);
                }
                else
                {
                    this.ContainersList.ToList().ForEach(x => x.ContainerCheckBoxChecked = false);
                }
            }
        }


        #endregion
        #region IContextualHelpProvider methods
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.AssignmentViewerWindow");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Ends the loading phase; derived classes are expected to fill rows and then call this so
        /// the OK state is computed once with all rows present.
        /// </summary>
        public virtual void FillContainerList()
        {
            isLoadInProgress = false;
            EnableDisableOkButtton();
            IsBusy = false;
        }
    }
}
