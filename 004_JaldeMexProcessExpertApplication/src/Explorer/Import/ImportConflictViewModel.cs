/*
 * Shows a list of conflicting import items, lets bulk commands set the action on every item, and
 * records the user's confirmation. The constructor stores the item collection and works out once
 * whether any item allows updating; that result drives IsUpdateAllEnabled. Each command is created
 * on first access and then reused. The bulk commands assign each item's Conflict, and
 * ConflictItemViewModel's setter then re-derives that item's SelectedAction.
 */
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    public class ImportConflictViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
    {
        #region Private Fields

        private RelayCommand okayCommand;
        private RelayCommand skipAllCommand;
        private RelayCommand updateAllCommand;
        private RelayCommand createAllCommand;
        private bool confirmation;
        private bool isUpdateAllEnabled;

        #endregion End of Private Fields

        /// <summary>
        /// Confirmation flag
        /// </summary>
        public bool Confirmation
        {
            get
            {
                return confirmation;
            }
            set
            {
                if (confirmation != value)
                {
                    confirmation = value;
                    // The event is raised only when the value changes, so a second OK click while
                    // Confirmation is already true raises nothing.
                    RaiseViewModelPropertyChanged(() => Confirmation);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsUpdateAllEnabled
        {
            get
            {
                return isUpdateAllEnabled;
            }
            set
            {
                if (isUpdateAllEnabled != value)
                {
                    isUpdateAllEnabled = value;
                    RaiseViewModelPropertyChanged("IsUpdateAllEnabled");
                }
            }
        }

        public ObservableCollection<ConflictItemViewModel> ConflictingInstances { get; private set; }
        
 

        public RelayCommand OkCommand
        {
            get
            {
                // The null-coalescing assignment builds the command once, so every read returns
                // the same RelayCommand instance.
                return okayCommand = okayCommand ?? new RelayCommand(OkButtonClicked);
            }
        }

        public RelayCommand SkipAllCommand
        {
            get
            {
                return skipAllCommand = skipAllCommand ?? new RelayCommand(SkipAllClicked);
            }
        }

        public RelayCommand UpdateAllCommand
        {
            get
            {
                return updateAllCommand = updateAllCommand ?? new RelayCommand(UpdateAllClicked);
            }
        }

        public RelayCommand CreateAllCommand
        {
            get
            {
                return createAllCommand = createAllCommand ?? new RelayCommand(CreateAllClicked);
            }
        }

        /// <summary>
        /// Initializes a new instance of the ImportConflictViewModel class.
        /// </summary>
        public ImportConflictViewModel(FeedbackRequestContext feedbackRequestContext,
            ObservableCollection<ConflictItemViewModel> conflictingInstances)
            : base(feedbackRequestContext)
        {
            ConflictingInstances = conflictingInstances;
            // IsUpdateAllEnabled is derived from the items as they are now; nothing else in this
            // class calls UpdateButtonStates.
            UpdateButtonStates();
        }

        private void UpdateButtonStates()
        {
            // An empty collection gives false, so Update All is disabled. A null collection would
            // make Any throw ArgumentNullException.
            IsUpdateAllEnabled = ConflictingInstances.Any(x => x.EnableUpdate);
        }

        private void OkButtonClicked()
        {
            Confirmation = true;
        }

        private void SkipAllClicked()
        {
            foreach (var conflict in ConflictingInstances)
            {
                // The Conflict setter on ConflictItemViewModel calls SetAction, so each item's
                // SelectedAction becomes "Skip" and it raises its own change event.
                conflict.Conflict = ConflictItemAction.Skip;
            }
        }

        private void UpdateAllClicked()
        {
            // Items whose EnableUpdate is false are left with their current action. Setting Update
            // on them would not change SelectedAction anyway, because SetAction checks
            // EnableUpdate.
            foreach (var conflict in ConflictingInstances.Where(x => x.EnableUpdate))
            {
                conflict.Conflict = ConflictItemAction.Update;
            }
        }

        private void CreateAllClicked()
        {
            {
                foreach (var conflict in ConflictingInstances)
                {
                    conflict.Conflict = ConflictItemAction.Create;
                }
            }
        }


        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always returns the same help key, and CanHandle accepts any item.
            return new HelpContext("AE.ImportDialog", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
