using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// ViewModel class for ShowTrimmedIdentifiersDialog.
    /// </summary>
    public class ShowTrimmedIdentifiersDialogViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Field for Close.
        /// </summary>
        private bool close;

        /// <summary>
        /// Field for TrimmedIdentifiersCollection.
        /// </summary>
        private ObservableCollection<TrimmedIdentifierViewModel> trimmedIdentifiersCollection;

        #region Properties

        /// <summary>
        /// Gets or sets Close.
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return close;
            }

            set
            {
                if (close != value)
                {
                    close = value;
                    RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets TrimmedIdentifiersCollection.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<TrimmedIdentifierViewModel> TrimmedIdentifiersCollection
        {
            get
            {
                return trimmedIdentifiersCollection;
            }

            private set
            {
                if (trimmedIdentifiersCollection != value)
                {
                    trimmedIdentifiersCollection = value;
                    RaiseViewModelPropertyChanged("TrimmedIdentifiersCollection");
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowTrimmedIdentifiersDialogViewModel" /> class.
        /// </summary>
        /// <param name="modifiedValuePairs">List of modified identifiers.</param>
        public ShowTrimmedIdentifiersDialogViewModel(Dictionary<string, WizardConfigureElementVariableViewModel> modifiedValuePairs)
        {
            // The collection is created first, so a null dictionary gives an empty list instead of
            // a null binding.
            TrimmedIdentifiersCollection = new ObservableCollection<TrimmedIdentifierViewModel>();

            if (modifiedValuePairs != null)
            {
                foreach (var pair in modifiedValuePairs)
                {
                    // One row per entry: the key is the shortened identifier, and the value gives
                    // the variable name, its default generated identifier and its pin path joined
                    // with backslashes.
                    TrimmedIdentifierViewModel trimmedIdentifierViewModel = new TrimmedIdentifierViewModel()
                    {
                        VariableName = pair.Value.Name,
                        DefaultGeneratedIdentifier = pair.Value.DefaultGeneratedConnectionIdentifier,
                        VariablePath = pair.Value.GetCalculatedPinName(pair.Value, "\\", string.Empty),
                        ModifiedIdentifier = pair.Key
                    };

                    TrimmedIdentifiersCollection.Add(trimmedIdentifierViewModel);
                }
            }
        }

        /// <summary>
        /// Implements the method to evaluate if help request can be processed.
        /// </summary>
        /// <param name="item">The item for which the help request is received.</param>
        /// <param name="invokeContext">The context containing the elements from which the help request is received.</param>
        /// <returns>True if help can be shown from current item. False otherwise.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Implements the interface method to fetch the help context details.
        /// </summary>
        /// <param name="item">The item for which the help request is received.</param>
        /// <param name="invokeContext">The context containing the elements from which the help request is received.</param>
        /// <returns>The help context of the selected item.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.WizardModifiedElementIdentifiersDialog", false);
        }
    }
}
