/*
 * Backs a modal dialog that offers a list of tag strings to choose from and reports OK to its host
 * when the add command runs. The constructor copies the given tags into an observable list.
 * Selecting an item switches IsOkEnabled on or off. AddTagCommand forwards OK through the dialog
 * feedback object. Contextual help requests are accepted for any item and always answered with the
 * same fixed help context.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class AddTagsDialogViewModel: ObservableViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Feedback channel to the hosting dialog; when it is null, AddTag does nothing.
        /// </summary>
        readonly IModalDialogFeedback dialog;
        RelayCommand addTagCommand;

        string selectedItem;

        [RaisePropertyChanged]
        public ObservableCollection<string> SupportedTagsList { get { return _supportedTagsList; } set { if (_supportedTagsList != value) { _supportedTagsList = value; RaiseViewModelPropertyChanged("SupportedTagsList"); } } }

        [RaisePropertyChanged]
        public bool Close { get { return _close; } set { if (_close != value) { _close = value; RaiseViewModelPropertyChanged("Close"); } } }
        

        [RaisePropertyChanged]
        public bool IsOkEnabled { get { return _canAddTag; } set { if (_canAddTag != value) { _canAddTag = value; RaiseViewModelPropertyChanged("IsOkEnabled"); } } }
        /// <summary>
        /// Any non-null selection, even an empty string, enables OK, and setting null disables it.
        /// The change is raised on every set, even when the value does not change.
        /// </summary>
        public string SelectedItem { get { return selectedItem; } set { selectedItem = value; IsOkEnabled = selectedItem != null; RaiseViewModelPropertyChanged("SelectedItem"); } }  

        bool _canAddTag;
        bool _close;        
        ObservableCollection<string> _supportedTagsList;

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public ICommand AddTagCommand => addTagCommand ?? (addTagCommand = new RelayCommand(AddTag));

        public AddTagsDialogViewModel(List<string> supportedTags, IModalDialogFeedback dialog)
        {
            this.dialog = dialog;
            this.SupportedTagsList = new ObservableCollection<string>();
            // supportedTags must not be null; its order is kept in the list.
            supportedTags.ForEach((item) => {
                this.SupportedTagsList.Add(item);
          });
           
        }

        void AddTag()
        {
            dialog?.Invoked(MessageBoxResult.OK);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
             return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.WizardDataFacetAddTagsDialog", false, "");
        }
    }
}
