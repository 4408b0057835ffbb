/*
 * Backs a modal catalog dialog. It holds the dialog handle and the busy indicators passed in,
 * along with the bindable text, selection and view-mode flags that a view reads. SwitchView,
 * ChangeToTree, ChangeToList and SwitchConflicts switch between the tree, list and conflict modes.
 * Each of them also raises the two computed column-visibility properties and calls UpdateCommands,
 * so command states follow the mode. LoadCatalog lets the base class load the catalog and then
 * resets the dialog to the tree view with details and conflicts hidden. Closing goes through
 * CloseDialog, which reports a MessageBoxResult to the dialog when one is present.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TopologyWorkArea.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogDialogViewModel : CatalogViewModel
    {
        private object itemsType;
        private bool isFilteird;
        private string lockMessage;
        private string actionDescription;
        private string emptyTreeListMessage;
        private CatalogEquipmentViewModel selecteddevice;
        private string dialogDescription;
        private string errorMessage;
        private string passwordWarningMessage;
        private bool isButtonEnabled;
        /// <summary>
        /// Both layout flags start true. SwitchView, ChangeToTree, ChangeToList and LoadCatalog
        /// each leave exactly one of them true.
        /// </summary>
        private bool isTreeView = true;
        private bool isListView = true;
        private bool isConflictview;
        private bool showDetails;

        [RaisePropertyChanged]
        public object ItemsType
        {
            get => itemsType;
            private set
            {
                // Most setters in this class compare before assigning, so assigning the current
                // value raises no PropertyChanged. IsTreeView and IsListView have no such check
                // and raise on every assignment.
                if (itemsType != value)
                {
                    itemsType = value;
                    RaiseViewModelPropertyChanged(() => ItemsType);
                }
            }
        }

        /// <summary>
        /// Set once by the constructor. Both CloseDialog overloads do nothing when it is null.
        /// </summary>
        public ModalDialogWithFeedback Dialog { get; private set; }

        [RaisePropertyChanged]
        public bool ShowOnlySelected
        {
            get => isFilteird;
            set
            {
                if (isFilteird != value)
                {
                    isFilteird = value;
                    RaiseViewModelPropertyChanged(() => ShowOnlySelected);
                }
            }
        }

        [RaisePropertyChanged]
        public string LockMessage
        {
            get => lockMessage;
            set
            {
                if (lockMessage != value)
                {
                    lockMessage = value;
                    RaiseViewModelPropertyChanged(() => LockMessage);
                }
            }
        }

        [RaisePropertyChanged]
        public string ActionDescription
        {
            get => actionDescription;
            set
            {
                if (actionDescription != value)
                {
                    actionDescription = value;
                    RaiseViewModelPropertyChanged(() => ActionDescription);
                }
            }
        }

        [RaisePropertyChanged]
        public string EmptyTreeListMessage
        {
            get { return emptyTreeListMessage; }
            set
            {
                if (emptyTreeListMessage != value)
                {
                    emptyTreeListMessage = value;
                    RaiseViewModelPropertyChanged(() => EmptyTreeListMessage);
                }
            }
        }

        public bool ErrorState { get; set; }

        [RaisePropertyChanged]
        public CatalogEquipmentViewModel SelectedEquipment
        {
            get => selecteddevice;
            set
            {
                if (selecteddevice != value)
                {
                    selecteddevice = value;
                    RaiseViewModelPropertyChanged(() => SelectedEquipment);
                }
            }
        }

        [RaisePropertyChanged]
        public string DialogDescription
        {
            get => dialogDescription;
            set
            {
                if (dialogDescription != value)
                {
                    dialogDescription = value;
                    RaiseViewModelPropertyChanged(() => DialogDescription);
                }
            }
        }

        [RaisePropertyChanged]
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaiseViewModelPropertyChanged(() => ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Gets or sets the export password warning message.
        /// </summary>
        [RaisePropertyChanged]
        public string ExportPasswordWarningMessage
        {
            get => passwordWarningMessage;
            set
            {
                if (passwordWarningMessage != value)
                {
                    passwordWarningMessage = value;
                    RaiseViewModelPropertyChanged(() => ExportPasswordWarningMessage);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsButtonEnabled
        {
            get => isButtonEnabled;
            set
            {
                if (isButtonEnabled != value)
                {
                    isButtonEnabled = value;
                    RaiseViewModelPropertyChanged(() => IsButtonEnabled);
                }
            }
        }

        /// <summary>
        /// Holds the list reference that was passed to the constructor, as given.
        /// </summary>
        public List<IBusyIndicator> AllTargetBusyItems { get; private set; }

        public bool IsTreeView
        {
            get => isTreeView;
            set
            {
                isTreeView = value;
                RaiseViewModelPropertyChanged(() => IsTreeView);
            }
        }

        public bool IsListView
        { 
            get => isListView;
            set
            {
                isListView = value;
                RaiseViewModelPropertyChanged(() => IsListView);
            }
        }

        public bool IsColumnsVisible
        {
            get
            {
                // Computed rather than stored: true only when this instance is an
                // ImportDevicesViewModel and conflict view is off. The IsConflictView setter
                // notifies only for itself, so any code that changes conflict view must raise this
                // property and IsPathColumnVisible explicitly.
                return this is ImportDevicesViewModel && !IsConflictView;
            }
        }

        public bool IsPathColumnVisible
        {
            get
            {
                // Always the inverse of IsColumnsVisible, so only one of the two column sets is
                // visible at a time. For any dialog that is not an ImportDevicesViewModel, the
                // path column is always the visible one.
                return !IsColumnsVisible;
            }
        }
   
        [RaisePropertyChanged]
        public override bool IsConflictView
        {
            get => isConflictview;
            set
            {
                if (isConflictview != value)
                {
                    isConflictview = value;
                    RaiseViewModelPropertyChanged(() => IsConflictView);
                }
            }
        }

        [RaisePropertyChanged]
        public bool ShowDetails
        {
            get => showDetails;
            set
            {
                if (showDetails != value)
                {
                    showDetails = value;
                    RaiseViewModelPropertyChanged(() => ShowDetails);
                }
            }
        }

        /// <summary>
        /// The dialog and the busy indicator list are stored as given. The lock message starts as
        /// the loading text and the button starts enabled. ItemsType receives the Type object for
        /// CatalogHierarchyViewModel, not an instance of it.
        /// </summary>
        public CatalogDialogViewModel(IEnumerable<Entity> sender, IViewFrame frame, ModalDialogWithFeedback dialog, List<IBusyIndicator> targetBusyItems)
            : base(sender, frame)
        {
            AllTargetBusyItems = targetBusyItems;
            LockMessage = TopologyTextResources.LoadingPleaseWait;
            Dialog = dialog;
            IsButtonEnabled = true;

            ItemsType = typeof(CatalogHierarchyViewModel);
        }

        protected override void Cancel(object args)
        {
            // Cancelling is gated on Dialog.CanUserClose. When that is false, the request is
            // ignored and the dialog stays open.
            if (Dialog.CanUserClose)
            {
                CloseDialog();
            }
        }

        public void SwitchDetails()
        {
            ShowDetails = !ShowDetails;
            // Commands are recomputed after the toggle, so their state reflects the new
            // ShowDetails value.
            UpdateCommands();
        }

        public void SwitchConflicts()
        {
            IsConflictView = !IsConflictView;
            
            // The column properties are raised after the flip because they are derived from
            // IsConflictView.
            RaiseViewModelPropertyChanged(() => IsColumnsVisible);
            RaiseViewModelPropertyChanged(() => IsPathColumnVisible);
            
            UpdateCommands();

            // IsLock is cleared last, after the mode, the column visibility and the commands all
            // reflect the new state.
            IsLock = false;
        }

        public void SwitchView()
        {
            // The choice depends only on IsTreeView. For example, right after construction both
            // flags are true, so the first call switches to the list layout.
            if (IsTreeView)
            {
                ChangeToList();
            }
            else
            {
                ChangeToTree();
            }
               
        }

        public void ChangeToTree()
        {
            // Every layout change also leaves conflict view, and the dependent column properties
            // are raised before the layout flags change.
            IsConflictView = false;
            RaiseViewModelPropertyChanged(() => IsColumnsVisible);
            RaiseViewModelPropertyChanged(() => IsPathColumnVisible);
            IsListView = false;
            IsTreeView = true;
            UpdateCommands();
        }

        public void ChangeToList()
        {
            IsConflictView = false;
            RaiseViewModelPropertyChanged(() => IsColumnsVisible);
            RaiseViewModelPropertyChanged(() => IsPathColumnVisible);
            IsTreeView = false;
            IsListView = true;
            UpdateCommands();
        }

        protected override void LoadCatalog(XElement catalog, object[] args)
        {
            // The base load runs first. Afterwards the dialog always returns to the tree layout
            // with conflict view and details off, whatever state it was in before the load.
            base.LoadCatalog(catalog, args);
            IsConflictView = false;
            IsListView = false;
            IsTreeView = true;
            ShowDetails = false;
        }

        protected void CloseDialog()
        {
            if (Dialog != null)
            {
                // Reports a cancellation, the same as calling
                // CloseDialog(MessageBoxResult.Cancel).
                Dialog.Invoked(MessageBoxResult.Cancel);
            }
        }

        protected void CloseDialog(MessageBoxResult result)
        {
            if (Dialog != null)
            {
                // Hands the caller's result to the dialog unchanged.
                Dialog.Invoked(result);
            }
        }
    }
}
